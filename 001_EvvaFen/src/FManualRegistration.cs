using MiteVio;
using EvvaFen.BusinessLogic.AuditLogHelper;
using EvvaFen.BusinessLogic.Import;
using EvvaFen.BusinessLogic.Login;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace EvvaFen
{
  /// <summary>
  /// Keeps its working state in three DataTables and a few flags. Each database call opens its own
  /// connection from AppSetting.strConnectionString, so no connection stays open between calls.
  /// </summary>
  public class FManualRegistration : Form
  {
    /// <summary>
    /// One row per account of the group, in query order. The first eight columns come from the
    /// database, and SumRegistered, NewBalance and Rows are filled by CalculateNewBalance. Row i of
    /// this table is row i of dataGridView1, and strAccountList[i] is its Account text; code moves
    /// between all three using the same index.
    /// </summary>
    private DataTable dtAccountBalance;
    /// <summary>
    /// The rows being entered, one per transaction to save. Row i here is row i of dataGridView2,
    /// because that grid is bound without sorting and without its own new-row placeholder, so the
    /// handlers index this table with grid row indexes directly.
    /// </summary>
    private DataTable dtTransactions;
    /// <summary>
    /// Settings of the selected group with ColumnName, GridColumnName and ShowColumn. They decide
    /// which optional transaction columns are added to the grid, what their headers say, and which
    /// values are sent on insert. The table is empty if its query failed.
    /// </summary>
    private DataTable dtColumnsSettings;
    /// <summary>
    /// Read once from AppSetting when the form is created, so both queries use the group that was
    /// selected at that moment.
    /// </summary>
    private int intReconGroupID;
    /// <summary>
    /// Account texts in the order of dtAccountBalance. They are the item list of the account combo
    /// column, and the first one seeds the first row whenever the table is reseeded.
    /// </summary>
    private string[] strAccountList;
    /// <summary>
    /// True from the start of Load until the transaction grid is built and seeded. While it is set,
    /// CalculateNewBalance returns at once, so events raised while columns are being added do not
    /// run the totals against a half-built grid.
    /// </summary>
    private bool boolStartUp;
    /// <summary>
    /// Set while selected rows are being removed, so the CellEndEdit and CurrentCellChanged
    /// handlers that fire as rows disappear return without refreshing or recalculating in the
    /// middle of the removal.
    /// </summary>
    private bool boolDeleteRow;
    /// <summary>
    /// Amount passed in by the caller to prefill the first row. Zero means no prefill, and in that
    /// case the second amount is ignored as well.
    /// </summary>
    private decimal decDeviationAmount;
    /// <summary>
    /// Written to Amount2 of the first row only when both it and decDeviationAmount are nonzero.
    /// </summary>
    private decimal decDeviationAmount2;
    private IContainer components;
    private DataGridView dataGridView1;
    private GroupBox groupBox1;
    private Button button2;
    private Button button1;
    private DataGridView dataGridView2;
    private ErrorProvider errorProvider1;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem copyToolStripMenuItem;
    private ToolStripMenuItem pasteToolStripMenuItem;
    private ToolStripMenuItem deleteToolStripMenuItem;
    private DataGridViewTextBoxColumn Account;
    private DataGridViewTextBoxColumn Balance;
    private DataGridViewTextBoxColumn SumRegistered;
    private DataGridViewTextBoxColumn NewBalance;
    private SplitContainer splitContainer1;
    private ToolStrip toolStrip1;
    private ToolStripLabel toolStripLabel1;
    private ToolStripLabel toolStripLabel2;
    private ToolStripLabel toolStripLabel3;
    private ToolStripLabel toolStripLabel4;

    /// <summary>
    /// Only stores the two prefill amounts and the group. All loading waits for the Load event, so
    /// nothing here touches the database.
    /// </summary>
    public FManualRegistration(decimal dDeviationAmount, decimal dDeviationAmount2)
    {
      this.InitializeComponent();
      this.decDeviationAmount = dDeviationAmount;
      this.decDeviationAmount2 = dDeviationAmount2;
      this.intReconGroupID = AppSetting.intSelectedReconGroup;
    }

    /// <summary>
    /// The order of steps matters. The account list must exist before the combo column and the
    /// first row use it. The settings must be loaded before any column is created, because headers
    /// and visibility come from them. Startup ends only after the first row is seeded, and the
    /// deviation prefill runs last, once the totals can be computed.
    /// </summary>
    private void FManualRegistration_Load(object sender, EventArgs e)
    {
      this.dataGridView2.DoubleBuffered(true);
      this.boolStartUp = true;
      this.boolDeleteRow = false;
      // LoadAccountBalance fills the first eight columns positionally with Rows.Add, so the order
      // of these Add calls must match the argument order there.
      this.dtAccountBalance = new DataTable();
      this.dtAccountBalance.Columns.Add("EntityID", typeof (int));
      this.dtAccountBalance.Columns.Add("EntityName", typeof (string));
      this.dtAccountBalance.Columns.Add("ReconGroupID", typeof (int));
      this.dtAccountBalance.Columns.Add("ReconGroupName", typeof (string));
      this.dtAccountBalance.Columns.Add("AccountID", typeof (int));
      this.dtAccountBalance.Columns.Add("Account", typeof (string));
      this.dtAccountBalance.Columns.Add("Balance", typeof (Decimal));
      this.dtAccountBalance.Columns.Add("AccountType", typeof (int));
      this.dtAccountBalance.Columns.Add("NewBalance", typeof (Decimal));
      this.dtAccountBalance.Columns.Add("SumRegistered", typeof (Decimal));
      this.dtAccountBalance.Columns.Add("Rows", typeof (int));
      // Rows added with only eight values take the column defaults for the rest. This default
      // makes Rows start at 0, while SumRegistered and NewBalance stay DBNull until
      // CalculateNewBalance writes them.
      this.dtAccountBalance.Columns["Rows"].DefaultValue = 0;
      // With automatic columns off, only the four designer columns appear, and each is mapped by
      // DataPropertyName to the table column of the same name.
      this.dataGridView1.AutoGenerateColumns = false;
      this.dataGridView1.Columns["Account"].DataPropertyName = "Account";
      this.dataGridView1.Columns["Balance"].DataPropertyName = "Balance";
      this.dataGridView1.Columns["Balance"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
      this.dataGridView1.Columns["NewBalance"].DataPropertyName = "NewBalance";
      this.dataGridView1.Columns["SumRegistered"].DataPropertyName = "SumRegistered";
      // Bound after the columns are mapped: Mono's DataGridView does not bind a column whose
      // DataPropertyName is set once the grid is bound, and the sums written to its cells never
      // reached the table (the audit entry then failed on them).
      this.dataGridView1.DataSource = this.dtAccountBalance;
      // Created empty here. LoadColumnsSettings fills it through a data adapter, which creates the
      // columns from the query on the first fill.
      this.dtColumnsSettings = new DataTable();
      // Loads the accounts first, so strAccountList exists before the combo column below takes it
      // as its item list.
      this.LoadAccountBalance();
      // Must run before any GetGridColumnName or CheckShowColumn call below. If it fails, every
      // optional column is left out and every header is an empty string.
      this.LoadColumnsSettings();
      // These names are matched by name in the grid's DataPropertyName values, in
      // ColumnsSettings.ColumnName, and in InsertRegisteredTransactions, so renaming one means
      // renaming it in all of those places.
      this.dtTransactions = new DataTable();
      this.dtTransactions.Columns.Add("AccountNo", typeof (string));
      this.dtTransactions.Columns.Add("Period", typeof (string));
      this.dtTransactions.Columns.Add("Date1", typeof (DateTime));
      this.dtTransactions.Columns.Add("Date2", typeof (DateTime));
      this.dtTransactions.Columns.Add("RefType", typeof (string));
      this.dtTransactions.Columns.Add("Ref", typeof (string));
      this.dtTransactions.Columns.Add("Amount", typeof (Decimal));
      this.dtTransactions.Columns.Add("Amount2", typeof (Decimal));
      this.dtTransactions.Columns.Add("Text", typeof (string));
      this.dtTransactions.Columns.Add("Notes", typeof (string));
      this.dtTransactions.Columns.Add("Extra1", typeof (string));
      this.dtTransactions.Columns.Add("Extra2", typeof (string));
      this.dtTransactions.Columns.Add("Extra3", typeof (string));
      this.dtTransactions.Columns.Add("Extra4", typeof (string));
      this.dtTransactions.Columns.Add("Extra5", typeof (string));
      this.dtTransactions.Columns.Add("Extra6", typeof (string));
      this.dtTransactions.Columns.Add("Extra7", typeof (string));
      this.dtTransactions.Columns.Add("Extra8", typeof (string));
      this.dtTransactions.Columns.Add("Extra9", typeof (string));
      this.dtTransactions.Columns.Add("Extra10", typeof (string));
      this.dtTransactions.Columns.Add("Extra11", typeof (string));
      this.dtTransactions.Columns.Add("Extra12", typeof (string));
      this.dtTransactions.Columns.Add("Extra13", typeof (string));
      this.dtTransactions.Columns.Add("Extra14", typeof (string));
      this.dtTransactions.Columns.Add("Extra15", typeof (string));
      this.dtTransactions.Columns.Add("Extra16", typeof (string));
      this.dtTransactions.Columns.Add("Extra17", typeof (string));
      this.dtTransactions.Columns.Add("Extra18", typeof (string));
      this.dtTransactions.Columns.Add("Extra19", typeof (string));
      this.dtTransactions.Columns.Add("Extra20", typeof (string));
      this.dtTransactions.Columns.Add("Extra21", typeof (string));
      this.dtTransactions.Columns.Add("Extra22", typeof (string));
      this.dtTransactions.Columns.Add("Extra23", typeof (string));
      this.dtTransactions.Columns.Add("Extra24", typeof (string));
      this.dtTransactions.Columns.Add("Extra25", typeof (string));
      this.dtTransactions.Columns.Add("Extra26", typeof (string));
      this.dtTransactions.Columns.Add("Extra27", typeof (string));
      this.dtTransactions.Columns.Add("Extra28", typeof (string));
      this.dtTransactions.Columns.Add("Extra29", typeof (string));
      this.dtTransactions.Columns.Add("Extra30", typeof (string));
      // Bound before any column exists. The columns added next attach to table fields only through
      // DataPropertyName.
      this.dataGridView2.AutoGenerateColumns = false;
      this.dataGridView2.DataSource = this.dtTransactions;
      // The account column is always present and is named, because CellValueChanged and
      // CalculateNewBalance look up its cells by Name. Its items are the account texts, so a value
      // that is not in the list cannot be shown and goes to the DataError handler.
      DataGridViewComboBoxColumn viewComboBoxColumn = new DataGridViewComboBoxColumn();
      viewComboBoxColumn.DataPropertyName = "AccountNo";
      viewComboBoxColumn.Name = "AccountNo";
      viewComboBoxColumn.HeaderText = this.GetGridColumnName("Account");
      viewComboBoxColumn.FlatStyle = FlatStyle.Flat;
      viewComboBoxColumn.DataSource = this.strAccountList;
      viewComboBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      viewComboBoxColumn.Width = 100;
      this.dataGridView2.Columns.Add((DataGridViewColumn) viewComboBoxColumn);
      DataGridViewTextBoxColumn viewTextBoxColumn1 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn1.DataPropertyName = "Period";
      viewTextBoxColumn1.HeaderText = this.GetGridColumnName("Period");
      // A hidden optional column is configured but never added to the grid. The grid therefore
      // holds only shown columns, in the order of these blocks. Paste maps clipboard fields to
      // these grid positions, while the data column in dtTransactions exists either way.
      if (!this.CheckShowColumn("Period"))
      {
        viewTextBoxColumn1.Visible = false;
      }
      else
      {
        viewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn1.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn1);
      }
      // Format "d" shows dates in the current culture's short date pattern, which is the same
      // pattern CellValidating requires with ParseExact.
      DataGridViewCellStyle gridViewCellStyle1 = new DataGridViewCellStyle();
      gridViewCellStyle1.Format = string.Format ("d");
      // Date1 is always added and named, since CellValueChanged and CalculateNewBalance set error
      // text on Cells["Date1"].
      DataGridViewTextBoxColumn viewTextBoxColumn2 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn2.DefaultCellStyle = gridViewCellStyle1;
      viewTextBoxColumn2.DataPropertyName = "Date1";
      viewTextBoxColumn2.Name = "Date1";
      viewTextBoxColumn2.HeaderText = this.GetGridColumnName("Date1");
      viewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
      viewTextBoxColumn2.Width = 100;
      this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn2);
      DataGridViewCellStyle gridViewCellStyle2 = new DataGridViewCellStyle();
      gridViewCellStyle2.Format = string.Format ("d");
      // Date2 is optional. When it is shown it may be left blank, and a blank Date2 is saved as
      // Date1.
      DataGridViewTextBoxColumn viewTextBoxColumn3 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn3.DefaultCellStyle = gridViewCellStyle2;
      viewTextBoxColumn3.DataPropertyName = "Date2";
      viewTextBoxColumn3.HeaderText = this.GetGridColumnName("Date2");
      if (!this.CheckShowColumn("Date2"))
      {
        viewTextBoxColumn3.Visible = false;
      }
      else
      {
        viewTextBoxColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn3.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn3);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn4 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn4.DataPropertyName = "RefType";
      viewTextBoxColumn4.HeaderText = this.GetGridColumnName("RefType");
      if (!this.CheckShowColumn("RefType"))
      {
        viewTextBoxColumn4.Visible = false;
      }
      else
      {
        viewTextBoxColumn4.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn4.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn4);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn5 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn5.DataPropertyName = "Ref";
      viewTextBoxColumn5.HeaderText = this.GetGridColumnName("Ref");
      if (!this.CheckShowColumn("Ref"))
      {
        viewTextBoxColumn5.Visible = false;
      }
      else
      {
        viewTextBoxColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn5.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn5);
      }
      // Amount is always added and named, because CellPainting and CalculateNewBalance reach its
      // cells by that name. N2 shows two decimals.
      DataGridViewTextBoxColumn viewTextBoxColumn6 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn6.DataPropertyName = "Amount";
      viewTextBoxColumn6.Name = "Amount";
      viewTextBoxColumn6.HeaderText = this.GetGridColumnName("Amount");
      viewTextBoxColumn6.DefaultCellStyle.Format = "N2";
      viewTextBoxColumn6.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
      viewTextBoxColumn6.SortMode = DataGridViewColumnSortMode.NotSortable;
      viewTextBoxColumn6.Width = 100;
      this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn6);
      // Amount2 is added only when shown, which is why every handler that touches Cells["Amount2"]
      // checks CheckShowColumn("Amount2") first.
      DataGridViewTextBoxColumn viewTextBoxColumn7 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn7.DataPropertyName = "Amount2";
      viewTextBoxColumn7.Name = "Amount2";
      viewTextBoxColumn7.HeaderText = this.GetGridColumnName("Amount2");
      if (!this.CheckShowColumn("Amount2"))
      {
        viewTextBoxColumn7.Visible = false;
      }
      else
      {
        viewTextBoxColumn7.DefaultCellStyle.Format = "N2";
        viewTextBoxColumn7.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        viewTextBoxColumn7.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn7.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn7);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn8 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn8.DataPropertyName = "Text";
      viewTextBoxColumn8.HeaderText = this.GetGridColumnName("Text");
      if (!this.CheckShowColumn("Text"))
      {
        viewTextBoxColumn8.Visible = false;
      }
      else
      {
        viewTextBoxColumn8.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn8.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn8);
      }
      // The thirty Extra columns all follow this pattern: the header comes from the settings, the
      // column is added only when shown, and the values are plain text with no validation.
      DataGridViewTextBoxColumn viewTextBoxColumn9 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn9.DataPropertyName = "Extra1";
      viewTextBoxColumn9.HeaderText = this.GetGridColumnName("Extra1");
      if (!this.CheckShowColumn("Extra1"))
      {
        viewTextBoxColumn9.Visible = false;
      }
      else
      {
        viewTextBoxColumn9.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn9.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn9);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn10 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn10.DataPropertyName = "Extra2";
      viewTextBoxColumn10.HeaderText = this.GetGridColumnName("Extra2");
      if (!this.CheckShowColumn("Extra2"))
      {
        viewTextBoxColumn10.Visible = false;
      }
      else
      {
        viewTextBoxColumn10.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn10.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn10);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn11 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn11.DataPropertyName = "Extra3";
      viewTextBoxColumn11.HeaderText = this.GetGridColumnName("Extra3");
      if (!this.CheckShowColumn("Extra3"))
      {
        viewTextBoxColumn11.Visible = false;
      }
      else
      {
        viewTextBoxColumn11.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn11.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn11);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn12 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn12.DataPropertyName = "Extra4";
      viewTextBoxColumn12.HeaderText = this.GetGridColumnName("Extra4");
      if (!this.CheckShowColumn("Extra4"))
      {
        viewTextBoxColumn12.Visible = false;
      }
      else
      {
        viewTextBoxColumn12.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn12.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn12);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn13 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn13.DataPropertyName = "Extra5";
      viewTextBoxColumn13.HeaderText = this.GetGridColumnName("Extra5");
      if (!this.CheckShowColumn("Extra5"))
      {
        viewTextBoxColumn13.Visible = false;
      }
      else
      {
        viewTextBoxColumn13.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn13.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn13);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn14 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn14.DataPropertyName = "Extra6";
      viewTextBoxColumn14.HeaderText = this.GetGridColumnName("Extra6");
      if (!this.CheckShowColumn("Extra6"))
      {
        viewTextBoxColumn14.Visible = false;
      }
      else
      {
        viewTextBoxColumn14.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn14.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn14);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn15 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn15.DataPropertyName = "Extra7";
      viewTextBoxColumn15.HeaderText = this.GetGridColumnName("Extra7");
      if (!this.CheckShowColumn("Extra7"))
      {
        viewTextBoxColumn15.Visible = false;
      }
      else
      {
        viewTextBoxColumn15.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn15.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn15);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn16 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn16.DataPropertyName = "Extra8";
      viewTextBoxColumn16.HeaderText = this.GetGridColumnName("Extra8");
      if (!this.CheckShowColumn("Extra8"))
      {
        viewTextBoxColumn16.Visible = false;
      }
      else
      {
        viewTextBoxColumn16.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn16.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn16);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn17 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn17.DataPropertyName = "Extra9";
      viewTextBoxColumn17.HeaderText = this.GetGridColumnName("Extra9");
      if (!this.CheckShowColumn("Extra9"))
      {
        viewTextBoxColumn17.Visible = false;
      }
      else
      {
        viewTextBoxColumn17.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn17.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn17);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn18 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn18.DataPropertyName = "Extra10";
      viewTextBoxColumn18.HeaderText = this.GetGridColumnName("Extra10");
      if (!this.CheckShowColumn("Extra10"))
      {
        viewTextBoxColumn18.Visible = false;
      }
      else
      {
        viewTextBoxColumn18.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn18.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn18);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn19 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn19.DataPropertyName = "Extra11";
      viewTextBoxColumn19.HeaderText = this.GetGridColumnName("Extra11");
      if (!this.CheckShowColumn("Extra11"))
      {
        viewTextBoxColumn19.Visible = false;
      }
      else
      {
        viewTextBoxColumn19.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn19.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn19);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn20 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn20.DataPropertyName = "Extra12";
      viewTextBoxColumn20.HeaderText = this.GetGridColumnName("Extra12");
      if (!this.CheckShowColumn("Extra12"))
      {
        viewTextBoxColumn20.Visible = false;
      }
      else
      {
        viewTextBoxColumn20.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn20.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn20);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn21 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn21.DataPropertyName = "Extra13";
      viewTextBoxColumn21.HeaderText = this.GetGridColumnName("Extra13");
      if (!this.CheckShowColumn("Extra13"))
      {
        viewTextBoxColumn21.Visible = false;
      }
      else
      {
        viewTextBoxColumn21.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn21.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn21);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn22 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn22.DataPropertyName = "Extra14";
      viewTextBoxColumn22.HeaderText = this.GetGridColumnName("Extra14");
      if (!this.CheckShowColumn("Extra14"))
      {
        viewTextBoxColumn22.Visible = false;
      }
      else
      {
        viewTextBoxColumn22.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn22.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn22);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn23 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn23.DataPropertyName = "Extra15";
      viewTextBoxColumn23.HeaderText = this.GetGridColumnName("Extra15");
      if (!this.CheckShowColumn("Extra15"))
      {
        viewTextBoxColumn23.Visible = false;
      }
      else
      {
        viewTextBoxColumn23.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn23.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn23);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn24 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn24.DataPropertyName = "Extra16";
      viewTextBoxColumn24.HeaderText = this.GetGridColumnName("Extra16");
      if (!this.CheckShowColumn("Extra16"))
      {
        viewTextBoxColumn24.Visible = false;
      }
      else
      {
        viewTextBoxColumn24.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn24.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn24);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn25 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn25.DataPropertyName = "Extra17";
      viewTextBoxColumn25.HeaderText = this.GetGridColumnName("Extra17");
      if (!this.CheckShowColumn("Extra17"))
      {
        viewTextBoxColumn25.Visible = false;
      }
      else
      {
        viewTextBoxColumn25.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn25.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn25);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn26 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn26.DataPropertyName = "Extra18";
      viewTextBoxColumn26.HeaderText = this.GetGridColumnName("Extra18");
      if (!this.CheckShowColumn("Extra18"))
      {
        viewTextBoxColumn26.Visible = false;
      }
      else
      {
        viewTextBoxColumn26.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn26.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn26);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn27 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn27.DataPropertyName = "Extra19";
      viewTextBoxColumn27.HeaderText = this.GetGridColumnName("Extra19");
      if (!this.CheckShowColumn("Extra19"))
      {
        viewTextBoxColumn27.Visible = false;
      }
      else
      {
        viewTextBoxColumn27.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn27.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn27);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn28 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn28.DataPropertyName = "Extra20";
      viewTextBoxColumn28.HeaderText = this.GetGridColumnName("Extra20");
      if (!this.CheckShowColumn("Extra20"))
      {
        viewTextBoxColumn28.Visible = false;
      }
      else
      {
        viewTextBoxColumn28.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn28.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn28);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn29 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn29.DataPropertyName = "Extra21";
      viewTextBoxColumn29.HeaderText = this.GetGridColumnName("Extra21");
      if (!this.CheckShowColumn("Extra21"))
      {
        viewTextBoxColumn29.Visible = false;
      }
      else
      {
        viewTextBoxColumn29.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn29.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn29);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn30 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn30.DataPropertyName = "Extra22";
      viewTextBoxColumn30.HeaderText = this.GetGridColumnName("Extra22");
      if (!this.CheckShowColumn("Extra22"))
      {
        viewTextBoxColumn30.Visible = false;
      }
      else
      {
        viewTextBoxColumn30.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn30.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn30);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn31 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn31.DataPropertyName = "Extra23";
      viewTextBoxColumn31.HeaderText = this.GetGridColumnName("Extra23");
      if (!this.CheckShowColumn("Extra23"))
      {
        viewTextBoxColumn31.Visible = false;
      }
      else
      {
        viewTextBoxColumn31.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn31.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn31);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn32 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn32.DataPropertyName = "Extra24";
      viewTextBoxColumn32.HeaderText = this.GetGridColumnName("Extra24");
      if (!this.CheckShowColumn("Extra24"))
      {
        viewTextBoxColumn32.Visible = false;
      }
      else
      {
        viewTextBoxColumn32.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn32.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn32);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn33 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn33.DataPropertyName = "Extra25";
      viewTextBoxColumn33.HeaderText = this.GetGridColumnName("Extra25");
      if (!this.CheckShowColumn("Extra25"))
      {
        viewTextBoxColumn33.Visible = false;
      }
      else
      {
        viewTextBoxColumn33.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn33.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn33);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn34 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn34.DataPropertyName = "Extra26";
      viewTextBoxColumn34.HeaderText = this.GetGridColumnName("Extra26");
      if (!this.CheckShowColumn("Extra26"))
      {
        viewTextBoxColumn34.Visible = false;
      }
      else
      {
        viewTextBoxColumn34.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn34.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn34);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn35 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn35.DataPropertyName = "Extra27";
      viewTextBoxColumn35.HeaderText = this.GetGridColumnName("Extra27");
      if (!this.CheckShowColumn("Extra27"))
      {
        viewTextBoxColumn35.Visible = false;
      }
      else
      {
        viewTextBoxColumn35.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn35.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn35);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn36 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn36.DataPropertyName = "Extra28";
      viewTextBoxColumn36.HeaderText = this.GetGridColumnName("Extra28");
      if (!this.CheckShowColumn("Extra28"))
      {
        viewTextBoxColumn36.Visible = false;
      }
      else
      {
        viewTextBoxColumn36.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn36.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn36);
      }
      DataGridViewTextBoxColumn viewTextBoxColumn37 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn37.DataPropertyName = "Extra29";
      viewTextBoxColumn37.HeaderText = this.GetGridColumnName("Extra29");
      if (!this.CheckShowColumn("Extra29"))
      {
        viewTextBoxColumn37.Visible = false;
      }
      else
      {
        viewTextBoxColumn37.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn37.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn37);
      }
      // The last optional column. The order of these Add calls is the left-to-right order that
      // pasted tab-separated fields follow.
      DataGridViewTextBoxColumn viewTextBoxColumn38 = new DataGridViewTextBoxColumn();
      viewTextBoxColumn38.DataPropertyName = "Extra30";
      viewTextBoxColumn38.HeaderText = this.GetGridColumnName("Extra30");
      if (!this.CheckShowColumn("Extra30"))
      {
        viewTextBoxColumn38.Visible = false;
      }
      else
      {
        viewTextBoxColumn38.SortMode = DataGridViewColumnSortMode.NotSortable;
        viewTextBoxColumn38.Width = 100;
        this.dataGridView2.Columns.Add((DataGridViewColumn) viewTextBoxColumn38);
      }
      // Reloads the accounts now that the transaction grid exists. The Clear at the start of
      // LoadAccountBalance keeps the rows from doubling, and the read-only colouring of
      // dataGridView1 cells is applied again.
      this.LoadAccountBalance();
      // Zero defaults make new rows hold 0 instead of DBNull, so CheckNewRow, CellPainting and
      // CalculateNewBalance can convert Amount and Amount2 without a null check. Defaults only
      // affect rows added afterwards, so they are set before the first row is added.
      this.dtTransactions.Columns["Amount"].DefaultValue = Decimal.Zero;
      this.dtTransactions.Columns["Amount2"].DefaultValue = Decimal.Zero;
      this.dataGridView2.ShowCellErrors = true;
      this.dataGridView2.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
      // Seeds the first row with the first account. The form therefore needs at least one account
      // loaded, because strAccountList[0] is read here.
      this.dtTransactions.Rows.Add(new object[1]
      {
        this.strAccountList[0]
      });
      // Date1 defaults to today. Date2 is set only when its column is shown, so a hidden Date2
      // stays DBNull and is later saved as Date1.
      this.dtTransactions.Rows[0]["Date1"] = DateTime.Today;
      if (this.CheckShowColumn("Date2"))
        this.dtTransactions.Rows[0]["Date2"] = DateTime.Today;
      // Ending startup here lets the first calculation fill the sums. Its errors are swallowed so
      // that a failed calculation does not stop the form from opening.
      this.boolStartUp = false;
      try
      {
        this.CalculateNewBalance();
      }
      catch
      {
      }
      this.SetupLang();
      this.SetupForm();
      // With a nonzero deviation, the seeded first row takes the deviation amounts, today's dates
      // and a fixed Ref text, and an empty row is appended after it. The account of the first row
      // stays the first account set above.
      if (this.decDeviationAmount == 0M)
        return;
      this.dtTransactions.Rows.Add();
      this.dtTransactions.Rows[0]["Amount"] = this.decDeviationAmount;
      if (this.decDeviationAmount2 != 0M)
        this.dtTransactions.Rows[0]["Amount2"] = this.decDeviationAmount2;
      this.dtTransactions.Rows[0]["Date1"] = DateTime.Today;
      this.dtTransactions.Rows[0]["Date2"] = DateTime.Today;
      this.dtTransactions.Rows[0]["Ref"] = "Manually registered deviation";
      this.CalculateNewBalance();
    }

    /// <summary>
    /// Applies the shared grid styling, then the standard font. The loop reaches only controls one
    /// level inside the form's direct children, which here means the contents of groupBox1. Tool
    /// strip labels are not controls, so they are set one by one.
    /// </summary>
    private void SetupForm()
    {
      CAppFunctions.DataGridViewStandard(this.dataGridView1, true);
      CAppFunctions.DataGridViewStandard(this.dataGridView2, true);
      foreach (Control control in this.Controls)
      {
        if (control.HasChildren)
        {
          foreach (Control control1 in control.Controls)
            control1.Font = AppSetting.fontStandard;
        }
      }
      this.toolStripLabel1.Font = AppSetting.fontStandard;
      this.toolStripLabel2.Font = AppSetting.fontStandard;
      this.toolStripLabel3.Font = AppSetting.fontStandard;
      this.toolStripLabel4.Font = AppSetting.fontStandard;
      this.button1.Font = AppSetting.fontStandard;
      this.button2.Font = AppSetting.fontStandard;
    }

    /// <summary>
    /// Fills dtAccountBalance and then rebuilds strAccountList. Because dataGridView1 is bound,
    /// each Rows.Add creates the grid row with the same index at once, and the loop styles that
    /// row's four cells through the same counter. On an error it shows the message and returns
    /// before the list is rebuilt, so strAccountList keeps its previous value, which is null on the
    /// first call.
    /// </summary>
    private void LoadAccountBalance()
    {
      this.dtAccountBalance.Clear();
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection connection = new SqlConnection(AppSetting.strConnectionString);
        connection.Open();
        SqlCommand sqlCommand = connection.CreateCommand();
        // Joins each account to its group and the group's entity, and keeps only the accounts of
        // the selected group and entity, both passed as parameters.
        sqlCommand.CommandText = "SELECT \r\n  Entities.EntityID AS 'EntityID',\r\n  Entities.EntityName AS 'EntityName',\r\n  ReconGroups.ReconGroupID AS 'ReconGroupID',\r\n  ReconGroups.ReconGroupName AS 'ReconGroupName',\r\n  Accounts.AccountID AS 'AccountID',\r\n  Accounts.Account AS 'Account',\r\n  Accounts.Balance AS 'Balance',\r\n  Accounts.AccountType AS 'AccountType'\r\nFROM dbo.Accounts INNER JOIN \r\n  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN \r\n  Entities ON ReconGroups.EntityID = Entities.EntityID\r\nWHERE\r\n  ReconGroups.ReconGroupID = @ReconGroupID AND \r\n  Entities.EntityID = @EntityID";
        sqlCommand.Parameters.AddWithValue("@ReconGroupID", this.intReconGroupID);
        sqlCommand.Parameters.AddWithValue("@EntityID", AppSetting.intSelectedEntity);
        sqlCommand.CommandType = CommandType.Text;
        SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
        int index = 0;
        while (sqlDataReader.Read())
        {
          this.dtAccountBalance.Rows.Add(sqlDataReader["EntityID"], sqlDataReader["EntityName"], sqlDataReader["ReconGroupID"], sqlDataReader["ReconGroupName"], sqlDataReader["AccountID"], sqlDataReader["Account"], sqlDataReader["Balance"], sqlDataReader["AccountType"]);
          Color color = new Color();
          // AccountType 1 and 2 pick the two account colours. Any other type leaves the default
          // empty Color.
          if (Convert.ToInt32(sqlDataReader["AccountType"]) == 1)
            color = AppSetting.colorNotBank;
          if (Convert.ToInt32(sqlDataReader["AccountType"]) == 2)
            color = AppSetting.colorBank;
          this.EnableDisableCellNoValueReset(this.dataGridView1.Rows[index].Cells["Account"], false, color);
          this.EnableDisableCellNoValueReset(this.dataGridView1.Rows[index].Cells["Balance"], false, color);
          this.EnableDisableCellNoValueReset(this.dataGridView1.Rows[index].Cells["SumRegistered"], false, color);
          this.EnableDisableCellNoValueReset(this.dataGridView1.Rows[index].Cells["NewBalance"], false, color);
          ++index;
        }
        sqlDataReader.Close();
        connection.Close();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error LoadAccountBalance", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }
      // Rebuilt after the read in table order, so strAccountList[i] names the account in row i.
      this.strAccountList = new string[this.dtAccountBalance.Rows.Count];
      for (int index = 0; index < this.dtAccountBalance.Rows.Count; ++index)
        this.strAccountList[index] = this.dtAccountBalance.Rows[index]["Account"].ToString();
    }

    /// <summary>
    /// Sets a cell's read-only state and colour without changing its value. A disabled cell takes
    /// the given colour in both normal and selected states and keeps control-text fore colour, so
    /// selecting it does not change its look. Enabling restores the column's default back colour.
    /// Every call shown passes false.
    /// </summary>
    private void EnableDisableCellNoValueReset(DataGridViewCell dc, bool enabled, Color color)
    {
      dc.ReadOnly = !enabled;
      if (enabled)
      {
        dc.Style.BackColor = dc.OwningColumn.DefaultCellStyle.BackColor;
      }
      else
      {
        dc.Style.BackColor = color;
        dc.Style.SelectionBackColor = color;
        dc.Style.SelectionForeColor = SystemColors.ControlText;
      }
    }

    /// <summary>
    /// Reads the settings of the group's ColumnsSettings record. If the query fails the table stays
    /// empty, so every CheckShowColumn call returns false and GetGridColumnName returns "" for
    /// every name.
    /// </summary>
    private void LoadColumnsSettings()
    {
      this.dtColumnsSettings.Clear();
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection connection = new SqlConnection(AppSetting.strConnectionString);
        connection.Open();
        SqlCommand selectCommand = connection.CreateCommand();
        selectCommand.CommandText = "SELECT \r\n  ColumnsSettings.GridColumnName AS 'GridColumnName',\r\n  ColumnsSettings.ShowColumn AS 'ShowColumn',\r\n ColumnsSettings.ColumnName AS 'ColumnName'\r\nFROM dbo.ReconGroups INNER JOIN\r\n  dbo.ColumnsSettings ON ReconGroups.ColumnsSettingsID = ColumnsSettings.ColumnsSettingsID\r\nWHERE\r\n  ReconGroups.ReconGroupID = @ReconGroupID";
        selectCommand.Parameters.AddWithValue("@ReconGroupID", this.intReconGroupID);
        selectCommand.CommandType = CommandType.Text;
        SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(selectCommand);
        sqlDataAdapter.Fill(this.dtColumnsSettings);
        connection.Close();
        sqlDataAdapter.Dispose();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error LoadColumnsSettings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Returns true when any settings row for the name has ShowColumn true, and false when no row
    /// matches. It scans the whole table on every call, and it is called for every painted cell and
    /// for every parameter of every inserted row.
    /// </summary>
    private bool CheckShowColumn(string strColumnName)
    {
      bool flag = false;
      foreach (DataRow row in this.dtColumnsSettings.Rows)
      {
        if (row["ColumnName"].ToString() == strColumnName && Convert.ToBoolean(row["ShowColumn"]))
          flag = true;
      }
      return flag;
    }

    /// <summary>
    /// Returns the header text of the matching settings row. If several rows match, the last one
    /// wins. With no match the result is "".
    /// </summary>
    private string GetGridColumnName(string strColumnName)
    {
      string str = "";
      foreach (DataRow row in this.dtColumnsSettings.Rows)
      {
        if (row["ColumnName"].ToString() == strColumnName)
          str = row["GridColumnName"].ToString();
      }
      return str;
    }

    /// <summary>
    /// Colours an edited Amount or Amount2 cell by its sign. The column is judged from the current
    /// cell, while the value comes from the event's cell. An empty or non-numeric value makes
    /// Convert.ToDecimal throw, which is caught and shown. Afterwards the grid is refreshed and
    /// focused, and the error icon set by CellValidating is cleared.
    /// </summary>
    private void dataGridView2_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      if (this.boolDeleteRow)
        return;
      try
      {
        int rowIndex = this.dataGridView2.CurrentCell.RowIndex;
        int columnIndex = this.dataGridView2.CurrentCell.ColumnIndex;
        // Runs only while the grid has focus, so colouring happens only for edits the user commits
        // inside the grid.
        if (this.dataGridView2.Focused && this.dataGridView2.Columns[columnIndex].DataPropertyName == "Amount")
        {
          if (Convert.ToDecimal(this.dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value) >= 0M)
            this.dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = AppSetting.colorPositiveNumerics;
          else
            this.dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = AppSetting.colorNegativeNumerics;
        }
        if (this.CheckShowColumn("Amount2") && this.dataGridView2.Focused && this.dataGridView2.Columns[columnIndex].DataPropertyName == "Amount2")
        {
          if (Convert.ToDecimal(this.dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value) >= 0M)
            this.dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = AppSetting.colorPositiveNumerics;
          else
            this.dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = AppSetting.colorNegativeNumerics;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error");
      }
      this.dataGridView2.Refresh();
      this.dataGridView2.Select();
      this.errorProvider1.Clear();
    }

    /// <summary>
    /// Runs for every cell paint and works out the row's look again each time. The row's back
    /// colour comes from the type of the account whose text matches AccountNo, and the Amount and
    /// Amount2 fore colours come from their signs. For example, a row on an AccountType 2 account
    /// with Amount -40 is painted with colorBank and the negative number colour. It reads
    /// dtTransactions by grid row index.
    /// </summary>
    private void dataGridView2_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
      // Row -1 is the column header row, which has no data row behind it.
      if (e.RowIndex < 0)
        return;
      for (int index = 0; index < this.dtAccountBalance.Rows.Count; ++index)
      {
        if (this.dtAccountBalance.Rows[index]["Account"].ToString() == this.dtTransactions.Rows[e.RowIndex]["AccountNo"].ToString())
        {
          if (Convert.ToInt32(this.dtAccountBalance.Rows[index]["AccountType"]) == 1)
            this.dataGridView2.Rows[e.RowIndex].DefaultCellStyle.BackColor = AppSetting.colorNotBank;
          if (Convert.ToInt32(this.dtAccountBalance.Rows[index]["AccountType"]) == 2)
            this.dataGridView2.Rows[e.RowIndex].DefaultCellStyle.BackColor = AppSetting.colorBank;
        }
      }
      if (Convert.ToDecimal(this.dtTransactions.Rows[e.RowIndex]["Amount"]) >= 0M)
        this.dataGridView2.Rows[e.RowIndex].Cells["Amount"].Style.ForeColor = AppSetting.colorPositiveNumerics;
      else
        this.dataGridView2.Rows[e.RowIndex].Cells["Amount"].Style.ForeColor = AppSetting.colorNegativeNumerics;
      // Amount2 cells exist only when that column was added, so the lookup below would fail
      // without this check.
      if (!this.CheckShowColumn("Amount2"))
        return;
      if (Convert.ToDecimal(this.dtTransactions.Rows[e.RowIndex]["Amount2"]) >= 0M)
        this.dataGridView2.Rows[e.RowIndex].Cells["Amount2"].Style.ForeColor = AppSetting.colorPositiveNumerics;
      else
        this.dataGridView2.Rows[e.RowIndex].Cells["Amount2"].Style.ForeColor = AppSetting.colorNegativeNumerics;
    }

    /// <summary>
    /// Keeps the editor open by setting e.Cancel until the text converts. Amount and Amount2 need
    /// text that decimal.TryParse accepts in the current culture, so an empty value or text such as
    /// "abc" is refused with an error icon beside the editor. Date1 must match the culture's short
    /// date pattern exactly, so it cannot be left blank. Date2 may be blank, but otherwise it must
    /// match the same pattern.
    /// </summary>
    private void dataGridView2_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      if (this.dataGridView2.Columns[e.ColumnIndex].DataPropertyName == "Amount")
      {
        decimal result;
        Control editingControl = this.dataGridView2.EditingControl;
        if (!this.dataGridView2.Rows[e.RowIndex].IsNewRow && !decimal.TryParse(e.FormattedValue.ToString(), out result))
        {
          e.Cancel = true;
          this.errorProvider1.SetError(editingControl, AppSetting.resourceManager.GetString("FManualRegistration_NumericValueRequired"));
          this.errorProvider1.SetIconAlignment(editingControl, ErrorIconAlignment.MiddleLeft);
          // Negative padding moves the icon 20 pixels inward, so it sits over the left edge of the
          // editing control instead of outside it.
          this.errorProvider1.SetIconPadding(editingControl, -20);
        }
      }
      if (this.dataGridView2.Columns[e.ColumnIndex].DataPropertyName == "Amount2")
      {
        decimal result;
        Control editingControl = this.dataGridView2.EditingControl;
        if (!this.dataGridView2.Rows[e.RowIndex].IsNewRow && !decimal.TryParse(e.FormattedValue.ToString(), out result))
        {
          e.Cancel = true;
          this.errorProvider1.SetError(editingControl, AppSetting.resourceManager.GetString("FManualRegistration_NumericValueRequired"));
          this.errorProvider1.SetIconAlignment(editingControl, ErrorIconAlignment.MiddleLeft);
          this.errorProvider1.SetIconPadding(editingControl, -20);
        }
      }
      if (this.dataGridView2.Columns[e.ColumnIndex].DataPropertyName == "Date1")
      {
        this.dataGridView2.CurrentCell.ErrorText = "";
        if (!this.dataGridView2.Rows[e.RowIndex].IsNewRow)
        {
          Control editingControl = this.dataGridView2.EditingControl;
          try
          {
            DateTime.ParseExact(e.FormattedValue.ToString(), "d", CultureInfo.CurrentCulture);
          }
          catch
          {
            e.Cancel = true;
          }
        }
      }
      if (!(this.dataGridView2.Columns[e.ColumnIndex].DataPropertyName == "Date2") || !this.dataGridView2.Columns[e.ColumnIndex].Visible)
        return;
      this.dataGridView2.CurrentCell.ErrorText = "";
      // A blank Date2 is accepted here, and saving later uses Date1 in its place.
      if (this.dataGridView2.Rows[e.RowIndex].IsNewRow || e.FormattedValue.ToString() == "")
        return;
      try
      {
        DateTime.ParseExact(e.FormattedValue.ToString(), "d", CultureInfo.CurrentCulture);
      }
      catch
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Updates the "Value required" marks on the account and Date1 cells when their values change.
    /// Row -1 is the header. The check reads the table value, so a cleared cell stays marked until
    /// a value is entered.
    /// </summary>
    private void dataGridView2_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex == -1)
        return;
      if (this.dataGridView2.Columns[e.ColumnIndex].Name == "AccountNo")
      {
        if (this.dtTransactions.Rows[e.RowIndex]["AccountNo"] == DBNull.Value)
          this.dataGridView2.Rows[e.RowIndex].Cells["AccountNo"].ErrorText = "Value required";
        else
          this.dataGridView2.Rows[e.RowIndex].Cells["AccountNo"].ErrorText = "";
      }
      if (this.dataGridView2.Columns[e.ColumnIndex].Name != "Date1")
        return;
      if (this.dtTransactions.Rows[e.RowIndex]["Date1"] == DBNull.Value)
        this.dataGridView2.Rows[e.RowIndex].Cells["Date1"].ErrorText = "Value required";
      else
        this.dataGridView2.Rows[e.RowIndex].Cells["Date1"].ErrorText = "";
    }

    /// <summary>
    /// Every move of the current cell recalculates the totals and may append an entry row. Errors
    /// from the calculation are swallowed so navigation keeps working. The handler is skipped
    /// entirely while rows are being deleted.
    /// </summary>
    private void dataGridView2_CurrentCellChanged(object sender, EventArgs e)
    {
      if (this.boolDeleteRow)
        return;
      this.dataGridView2.Refresh();
      this.dataGridView2.Select();
      try
      {
        this.CalculateNewBalance();
      }
      catch
      {
      }
      this.CheckNewRow();
    }

    /// <summary>
    /// Keeps an entry row at the bottom. A row is appended only when the last row has both an
    /// account and a nonzero Amount. For example, if the last row has account A and amount 100, a
    /// new row with Amount 0 is added; on the next call the new last row's Amount is 0, so nothing
    /// more is added.
    /// </summary>
    private void CheckNewRow()
    {
      if (Convert.ToDecimal(this.dtTransactions.Rows[this.dtTransactions.Rows.Count - 1]["Amount"]) == 0M || this.dtTransactions.Rows[this.dtTransactions.Rows.Count - 1]["AccountNo"] == DBNull.Value)
        return;
      this.dtTransactions.Rows.Add();
    }

    /// <summary>
    /// Cancelling suppresses the grid's default error dialog for values that cannot be shown or
    /// stored, such as an account text that is not in the combo list.
    /// </summary>
    private void dataGridView2_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      e.Cancel = true;
    }

    /// <summary>
    /// Delete removes the selected rows from the table by grid index, with boolDeleteRow set so the
    /// handlers fired by the removal return early; errors during removal are ignored. Ctrl+V
    /// pastes. Afterwards an empty table is reseeded with one row on the first account, and the
    /// totals are recalculated on every key press.
    /// </summary>
    private void dataGridView2_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        try
        {
          foreach (DataGridViewRow selectedRow in this.dataGridView2.SelectedRows)
          {
            this.boolDeleteRow = true;
            this.dtTransactions.Rows.RemoveAt(selectedRow.Index);
          }
        }
        catch
        {
        }
        this.dataGridView2.Refresh();
        this.boolDeleteRow = false;
      }
      if (e.Control && e.KeyCode == Keys.V)
        this.PasteClipboard();
      if (this.dtTransactions.Rows.Count == 0)
        this.dtTransactions.Rows.Add(new object[1]
        {
          this.strAccountList[0]
        });
      this.CalculateNewBalance();
    }

    /// <summary>
    /// When the user enters the last row and it has no account yet, its account, RefType, Ref,
    /// Date1 and Date2 are copied from the row above, so consecutive entries repeat those fields.
    /// Amount, Amount2, Text and the extras are not copied. This reads the row above, so it needs
    /// the last row not to be the first one.
    /// </summary>
    private void dataGridView2_RowEnter(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex != this.dtTransactions.Rows.Count - 1 || !(this.dtTransactions.Rows[e.RowIndex]["AccountNo"] == DBNull.Value))
        return;
      this.dtTransactions.Rows[e.RowIndex]["AccountNo"] = this.dtTransactions.Rows[e.RowIndex - 1]["AccountNo"];
      this.dtTransactions.Rows[e.RowIndex]["RefType"] = this.dtTransactions.Rows[e.RowIndex - 1]["RefType"];
      this.dtTransactions.Rows[e.RowIndex]["Ref"] = this.dtTransactions.Rows[e.RowIndex - 1]["Ref"];
      this.dtTransactions.Rows[e.RowIndex]["Date1"] = this.dtTransactions.Rows[e.RowIndex - 1]["Date1"];
      this.dtTransactions.Rows[e.RowIndex]["Date2"] = this.dtTransactions.Rows[e.RowIndex - 1]["Date2"];
    }

    /// <summary>
    /// Pastes tab-separated text starting at the current cell. Lines split on '\n' become rows from
    /// the current row down, and table rows are added as needed. Fields fill grid columns from the
    /// current column rightward and stop at the last column, so any further fields are dropped.
    /// Because hidden columns were never added, fields land only on shown columns. A conversion
    /// error stops the paste at that field and shows a message; rows pasted before it stay.
    /// </summary>
    private void PasteClipboard()
    {
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        string[] strLines = Clipboard.GetText().Split('\n');
        int intRow = this.dataGridView2.CurrentCell.RowIndex;
        int intFirstColumn = this.dataGridView2.CurrentCell.ColumnIndex;
        int intPastedRows = 0;
        this.toolStripLabel2.Text = "";
        this.toolStripLabel3.Text = "";
        this.toolStripLabel4.Text = "";
        foreach (string strLine in strLines)
        {
          // Empty pieces are skipped. A clipboard ending in a newline yields one final empty
          // piece.
          if (strLine != "")
          {
            if (intRow > this.dtTransactions.Rows.Count - 1)
            {
              this.dtTransactions.Rows.Add();
              this.dataGridView2.Refresh();
            }
            string[] strFields = strLine.Split('\t');
            int intColumn = intFirstColumn;
            for (int intField = 0; intField < strFields.Length && intColumn <= this.dataGridView2.Columns.Count - 1; ++intColumn, ++intField)
            {
              string strField = strFields[intField];
              decimal result = 0M;
              string dataPropertyName = this.dataGridView2.Columns[intColumn].DataPropertyName;
              if (dataPropertyName == "Amount")
              {
                // Spaces are removed before conversion so that grouped numbers convert. For
                // example, "1 234,50" becomes "1234,50", which Convert.ToDecimal reads in the
                // current culture, giving 1234.50 where the comma is the decimal separator.
                result = Convert.ToDecimal(strFields[intField].Replace(" ", ""));
                this.dtTransactions.Rows[intRow][dataPropertyName] = result;
              }
              else if (dataPropertyName == "Amount2")
              {
                result = Convert.ToDecimal(strFields[intField].Replace(" ", ""));
                this.dtTransactions.Rows[intRow][dataPropertyName] = result;
              }
              else if (dataPropertyName == "Date1" || dataPropertyName == "Date2")
              {
                // Dates use the current culture's general parsing, which is looser than the exact
                // short-date pattern that CellValidating requires for typed dates.
                DateTime dateTime = DateTime.Parse(strField, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);
                this.dtTransactions.Rows[intRow][dataPropertyName] = dateTime;
              }
              else
                this.dtTransactions.Rows[intRow][dataPropertyName] = strField.TrimEnd('\r', '\n');
            }
            ++intRow;
            ++intPastedRows;
            // Shows how many rows have been pasted so far, and DoEvents lets the label repaint
            // during a long paste.
            this.toolStripLabel1.Text = AppSetting.resourceManager.GetString("FManualRegistration_Paste") + ": " + intPastedRows.ToString();
            Application.DoEvents();
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error Paste", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      // Recalculates once after the paste, and CheckNewRow appends an entry row if the last pasted
      // row is complete. This also rewrites the labels that were cleared at the start.
      try
      {
        this.CalculateNewBalance();
      }
      catch
      {
      }
      this.CheckNewRow();
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Copies the grid selection in the grid's own clipboard format. GetClipboardContent returns
    /// null when nothing is selected, and the clipboard is then left unchanged.
    /// </summary>
    private void copyToolStripMenuItem_Click(object sender, EventArgs e)
    {
      DataObject clipboardContent = this.dataGridView2.GetClipboardContent();
      if (clipboardContent == null)
        return;
      Clipboard.SetDataObject(clipboardContent);
    }

    private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.PasteClipboard();
    }

    /// <summary>
    /// Does the same removal as the Delete key: boolDeleteRow guards the removal, an emptied table
    /// is reseeded with the first account, and the totals are recalculated.
    /// </summary>
    private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        foreach (DataGridViewRow selectedRow in this.dataGridView2.SelectedRows)
        {
          this.boolDeleteRow = true;
          this.dtTransactions.Rows.RemoveAt(selectedRow.Index);
        }
      }
      catch
      {
      }
      this.dataGridView2.Refresh();
      this.boolDeleteRow = false;
      if (this.dtTransactions.Rows.Count == 0)
        this.dtTransactions.Rows.Add(new object[1]
        {
          this.strAccountList[0]
        });
      this.CalculateNewBalance();
    }

    /// <summary>
    /// Recomputes everything from the current rows. For each account it sums Amount over the rows
    /// whose account text equals it; Amount2 plays no part. For example, account A with balance
    /// 1000 and rows A 200, A -50 and B 30 gets SumRegistered 150 and NewBalance 1150. The values
    /// are written into dataGridView1 cells, and the grid's binding carries them into the table's
    /// SumRegistered and NewBalance, which the audit entry reads later.
    /// </summary>
    private void CalculateNewBalance()
    {
      if (this.boolStartUp)
        return;
      Decimal decSumAmount = 0M;
      Decimal decSumAmount2 = 0M;
      string str = "";
      for (int index1 = 0; index1 < this.dtAccountBalance.Rows.Count; ++index1)
      {
        str = this.dtAccountBalance.Rows[index1]["Account"].ToString();
        Decimal decSumRegistered = 0M;
        for (int index2 = 0; index2 < this.dtTransactions.Rows.Count; ++index2)
        {
          if (this.dtTransactions.Rows[index2]["AccountNo"] != DBNull.Value && str == this.dtTransactions.Rows[index2]["AccountNo"].ToString())
            decSumRegistered += Convert.ToDecimal(this.dtTransactions.Rows[index2]["Amount"]);
        }
        // Grid row index1 is table row index1, so the sum lands on the account it was computed
        // for.
        this.dataGridView1.Rows[index1].Cells["SumRegistered"].Value = decSumRegistered;
        this.dataGridView1.Rows[index1].Cells["NewBalance"].Value = decSumRegistered + Convert.ToDecimal(this.dtAccountBalance.Rows[index1]["Balance"]);
        if (Convert.ToDecimal(this.dataGridView1.Rows[index1].Cells["Balance"].Value) >= 0M)
          this.dataGridView1.Rows[index1].Cells["Balance"].Style.ForeColor = AppSetting.colorPositiveNumerics;
        else
          this.dataGridView1.Rows[index1].Cells["Balance"].Style.ForeColor = AppSetting.colorNegativeNumerics;
        if (Convert.ToDecimal(this.dataGridView1.Rows[index1].Cells["SumRegistered"].Value) >= 0M)
          this.dataGridView1.Rows[index1].Cells["SumRegistered"].Style.ForeColor = AppSetting.colorPositiveNumerics;
        else
          this.dataGridView1.Rows[index1].Cells["SumRegistered"].Style.ForeColor = AppSetting.colorNegativeNumerics;
        if (Convert.ToDecimal(this.dataGridView1.Rows[index1].Cells["NewBalance"].Value) >= 0M)
          this.dataGridView1.Rows[index1].Cells["NewBalance"].Style.ForeColor = AppSetting.colorPositiveNumerics;
        else
          this.dataGridView1.Rows[index1].Cells["NewBalance"].Style.ForeColor = AppSetting.colorNegativeNumerics;
      }
      // Rows is reset and then counted again. For each account it counts the rows that have an
      // account, a Date1 and a nonzero Amount. For example, A rows of 200 and -50, both dated,
      // plus a row of 0 give Rows 2.
      foreach (DataRow row in this.dtAccountBalance.Rows)
        row["Rows"] = 0;
      // OK is enabled first, then disabled below by any row that has an amount but lacks an
      // account or Date1. This also undoes the disabling done in CellBeginEdit.
      this.button1.Enabled = true;
      int intRowsWithAmount = 0;
      for (int index = 0; index < this.dtTransactions.Rows.Count; ++index)
      {
        // The footer totals include Amount and Amount2 only from rows that have both an account
        // and a Date1.
        if (this.dtTransactions.Rows[index]["AccountNo"] != DBNull.Value && this.dtTransactions.Rows[index]["Date1"] != DBNull.Value)
        {
          decSumAmount += Convert.ToDecimal(this.dtTransactions.Rows[index]["Amount"]);
          decSumAmount2 += Convert.ToDecimal(this.dtTransactions.Rows[index]["Amount2"]);
          foreach (DataRow row in this.dtAccountBalance.Rows)
          {
            if (this.dtTransactions.Rows[index]["Amount"] != DBNull.Value && row["Account"].ToString() == this.dtTransactions.Rows[index]["AccountNo"].ToString() && Convert.ToDecimal(this.dtTransactions.Rows[index]["Amount"]) != 0M)
              row["Rows"] = Convert.ToInt32(row["Rows"]) + 1;
          }
        }
        // Counts every row with a nonzero Amount, complete or not, for the footer. For example,
        // three rows with amounts, one of them without Date1, show "(3)", mark that row's Date1
        // and leave OK disabled.
        if (Convert.ToDecimal(this.dtTransactions.Rows[index]["Amount"]) != 0M)
        {
          ++intRowsWithAmount;
          if (this.dtTransactions.Rows[index]["AccountNo"] == DBNull.Value)
          {
            this.dataGridView2.Rows[index].Cells["AccountNo"].ErrorText = "Value required";
            this.button1.Enabled = false;
          }
          else
            this.dataGridView2.Rows[index].Cells["AccountNo"].ErrorText = "";
          if (this.dtTransactions.Rows[index]["Date1"] == DBNull.Value)
          {
            this.dataGridView2.Rows[index].Cells["Date1"].ErrorText = "Value required";
            this.button1.Enabled = false;
          }
          else
            this.dataGridView2.Rows[index].Cells["Date1"].ErrorText = "";
        }
      }
      if (decSumAmount >= 0M)
        this.toolStripLabel2.ForeColor = AppSetting.colorPositiveNumerics;
      else
        this.toolStripLabel2.ForeColor = AppSetting.colorNegativeNumerics;
      if (decSumAmount2 >= 0M)
        this.toolStripLabel3.ForeColor = AppSetting.colorPositiveNumerics;
      else
        this.toolStripLabel3.ForeColor = AppSetting.colorNegativeNumerics;
      // The Amount2 total and the column names are shown only when Amount2 is shown; otherwise the
      // third label is cleared.
      this.toolStripLabel1.Text = AppSetting.resourceManager.GetString("FManualRegistration_toolStripLabel1");
      this.toolStripLabel2.Text = decSumAmount.ToString("N2", CultureInfo.CurrentCulture);
      this.toolStripLabel4.Text = "(" + intRowsWithAmount.ToString() + ")";
      if (this.CheckShowColumn("Amount2"))
      {
        this.toolStripLabel2.Text = this.toolStripLabel2.Text + " (" + this.GetGridColumnName("Amount") + ")";
        this.toolStripLabel3.Text = decSumAmount2.ToString("N2", CultureInfo.CurrentCulture) + " (" + this.GetGridColumnName("Amount2") + ")";
      }
      else
        this.toolStripLabel3.Text = "";
    }

    /// <summary>
    /// Shows a wait cursor and starts the checks that lead to the save.
    /// </summary>
    private void button1_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      this.CheckAndInsert();
    }

    /// <summary>
    /// Three gates come before saving. Each account must get an empty result from
    /// CImport.CheckUserNameUpdateTypeMinus; a non-empty result stops with a message containing it.
    /// The balances re-read from the database must still equal those shown. The totals must compute
    /// without an exception. The form closes only after a successful save.
    /// </summary>
    private void CheckAndInsert()
    {
      for (int index = 0; index < this.dtAccountBalance.Rows.Count; ++index)
      {
        string str = CImport.CheckUserNameUpdateTypeMinus(Convert.ToInt32(this.dtAccountBalance.Rows[index]["AccountID"]));
        if (str != "")
        {
          MessageBox.Show(AppSetting.resourceManager.GetString("FManualRegistration_MB_Text1_CheckAndInsert1") + str + AppSetting.resourceManager.GetString("FManualRegistration_MB_Text2_CheckAndInsert1"), AppSetting.resourceManager.GetString("FManualRegistration_MB_Header_CheckAndInsert1"));
          return;
        }
      }
      // The copy keeps the balances as shown. Reloading replaces dtAccountBalance, and the
      // comparison by row index expects the same accounts in the same order. Any difference stops
      // the save with a message, and the new balances are already on screen.
      DataTable table = this.dtAccountBalance.Copy();
      this.LoadAccountBalance();
      this.CalculateNewBalance();
      for (int index = 0; index < this.dtAccountBalance.Rows.Count; ++index)
      {
        if (Convert.ToDecimal(this.dtAccountBalance.Rows[index]["Balance"]) != Convert.ToDecimal(table.Rows[index]["Balance"]))
        {
          MessageBox.Show(AppSetting.resourceManager.GetString("FManualRegistration_MB_Text2_CheckAndInsert2"), AppSetting.resourceManager.GetString("FManualRegistration_MB_Header_CheckAndInsert2"));
          return;
        }
      }
      try
      {
        // The final calculation writes SumRegistered, NewBalance and Rows into the freshly
        // reloaded table that the audit entry reads.
        this.CalculateNewBalance();
      }
      catch
      {
        MessageBox.Show("Errors in the calculation of the balance!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }
      // A failed save is reported through its message box, and the dialog stays open with the
      // rows entered.
      if (!this.InsertRegisteredTransactions())
        return;
      Cursor.Current = Cursors.Default;
      this.Close();
    }

    /// <summary>
    /// Closes without saving; nothing has been written to the database at this point.
    /// </summary>
    private void button2_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// OK stays disabled while a cell is being edited, and CalculateNewBalance enables it again
    /// once the current cell changes, so a save cannot start on an uncommitted edit.
    /// </summary>
    private void dataGridView2_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
      this.button1.Enabled = false;
    }

    /// <summary>
    /// Creates one update header, inserts every complete row under it, accepts the update, and
    /// writes the audit entry. A failed header stops everything before any row is written. Returns
    /// whether the rows were saved.
    /// </summary>
    private bool InsertRegisteredTransactions()
    {
      // The header row is created on its own connection outside the transaction below, so it
      // remains in UpdateTrans even if the rows are rolled back.
      int iUpdateID = this.CreateUpdateID();
      if (iUpdateID == -1)
        return false;
      bool saved = false;
      SqlTransaction transaction = null;
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection connection1 = new SqlConnection(AppSetting.strConnectionString);
        connection1.Open();
        transaction = connection1.BeginTransaction();
        // A row is saved only when its account text is not empty, its Amount is nonzero and its
        // Date1 is set. Other rows are skipped without notice, so the trailing entry row with
        // Amount 0 is never saved.
        for (int index1 = 0; index1 < this.dtTransactions.Rows.Count; ++index1)
        {
          bool flag = true;
          if (this.dtTransactions.Rows[index1]["AccountNo"].ToString() == "")
            flag = false;
          if (Convert.ToDecimal(this.dtTransactions.Rows[index1]["Amount"].ToString().Replace(" ", "")) == 0M)
            flag = false;
          if (this.dtTransactions.Rows[index1]["Date1"].ToString() == "")
            flag = false;
          if (flag)
          {
            // A new command is built for each row on the shared connection and transaction, so
            // parameters never carry over from one row to the next.
            string scriptTransactions = this.CreateInsertScriptTransactions();
            SqlCommand sqlCommand = new SqlCommand(scriptTransactions, connection1, transaction);
            sqlCommand.CommandTimeout = 3600;
            sqlCommand.CommandText = scriptTransactions;
            int intAccountID = -1;
            // AccountID is found by matching the account text. If several accounts match, the last
            // one wins, and with no match the value stays -1.
            for (int index2 = 0; index2 < this.dtAccountBalance.Rows.Count; ++index2)
            {
              if (this.dtTransactions.Rows[index1]["AccountNo"].ToString() == this.dtAccountBalance.Rows[index2]["Account"].ToString())
                intAccountID = Convert.ToInt32(this.dtAccountBalance.Rows[index2]["AccountID"]);
            }
            sqlCommand.Parameters.AddWithValue("@UpdateID", iUpdateID);
            sqlCommand.Parameters.AddWithValue("@AccountID", intAccountID);
            DateTime date = Convert.ToDateTime(this.dtTransactions.Rows[index1]["Date1"]);
            // The period comes from the Period column when it is shown and not blank; otherwise it
            // is derived from Date1. For the derived value, month 7 pads to "07" and is appended
            // to the four-digit year, giving a six-digit number.
            if (this.CheckShowColumn("Period") && this.dtTransactions.Rows[index1]["Period"].ToString().Trim() != "")
              sqlCommand.Parameters.AddWithValue("@Period", Convert.ToInt32(this.dtTransactions.Rows[index1]["Period"].ToString()));
            else
              sqlCommand.Parameters.AddWithValue("@Period", Convert.ToInt32(date.Year.ToString() + date.Month.ToString().PadLeft(2, '0')));
            sqlCommand.Parameters.AddWithValue("@Date1", Convert.ToDateTime(this.dtTransactions.Rows[index1]["Date1"]));
            // An empty Date2, including one that is hidden and never set, is saved as Date1.
            if (this.dtTransactions.Rows[index1]["Date2"] == DBNull.Value)
              sqlCommand.Parameters.AddWithValue("@Date2", Convert.ToDateTime(this.dtTransactions.Rows[index1]["Date1"]));
            else
              sqlCommand.Parameters.AddWithValue("@Date2", Convert.ToDateTime(this.dtTransactions.Rows[index1]["Date2"]));
            // Columns the group does not show are sent as NULL. Shown but blank ones are sent as
            // "", because ToString on DBNull gives an empty string.
            if (this.CheckShowColumn("RefType"))
              sqlCommand.Parameters.AddWithValue("@RefType", this.dtTransactions.Rows[index1]["RefType"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@RefType", DBNull.Value);
            if (this.CheckShowColumn("Ref"))
              sqlCommand.Parameters.AddWithValue("@Ref", this.dtTransactions.Rows[index1]["Ref"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Ref", DBNull.Value);
            // Amount goes through its current-culture string form and back. SAmount is the same
            // text with the minus sign removed, so "-125.40" gives 125.40, the absolute value.
            sqlCommand.Parameters.AddWithValue("@Amount", Convert.ToDecimal(this.dtTransactions.Rows[index1]["Amount"].ToString().Replace(" ", "")));
            sqlCommand.Parameters.AddWithValue("@SAmount", Convert.ToDecimal(this.dtTransactions.Rows[index1]["Amount"].ToString().Replace(" ", "").Replace("-", "")));
            sqlCommand.Parameters.AddWithValue("@Amount2", Convert.ToDecimal(this.dtTransactions.Rows[index1]["Amount2"].ToString().Replace(" ", "")));
            sqlCommand.Parameters.AddWithValue("@SAmount2", Convert.ToDecimal(this.dtTransactions.Rows[index1]["Amount2"].ToString().Replace(" ", "").Replace("-", "")));
            if (this.CheckShowColumn("Text"))
              sqlCommand.Parameters.AddWithValue("@Text", this.dtTransactions.Rows[index1]["Text"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Text", DBNull.Value);
            if (this.CheckShowColumn("Extra1"))
              sqlCommand.Parameters.AddWithValue("@Extra1", this.dtTransactions.Rows[index1]["Extra1"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra1", DBNull.Value);
            if (this.CheckShowColumn("Extra2"))
              sqlCommand.Parameters.AddWithValue("@Extra2", this.dtTransactions.Rows[index1]["Extra2"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra2", DBNull.Value);
            if (this.CheckShowColumn("Extra3"))
              sqlCommand.Parameters.AddWithValue("@Extra3", this.dtTransactions.Rows[index1]["Extra3"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra3", DBNull.Value);
            if (this.CheckShowColumn("Extra4"))
              sqlCommand.Parameters.AddWithValue("@Extra4", this.dtTransactions.Rows[index1]["Extra4"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra4", DBNull.Value);
            if (this.CheckShowColumn("Extra5"))
              sqlCommand.Parameters.AddWithValue("@Extra5", this.dtTransactions.Rows[index1]["Extra5"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra5", DBNull.Value);
            if (this.CheckShowColumn("Extra6"))
              sqlCommand.Parameters.AddWithValue("@Extra6", this.dtTransactions.Rows[index1]["Extra6"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra6", DBNull.Value);
            if (this.CheckShowColumn("Extra7"))
              sqlCommand.Parameters.AddWithValue("@Extra7", this.dtTransactions.Rows[index1]["Extra7"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra7", DBNull.Value);
            if (this.CheckShowColumn("Extra8"))
              sqlCommand.Parameters.AddWithValue("@Extra8", this.dtTransactions.Rows[index1]["Extra8"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra8", DBNull.Value);
            if (this.CheckShowColumn("Extra9"))
              sqlCommand.Parameters.AddWithValue("@Extra9", this.dtTransactions.Rows[index1]["Extra9"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra9", DBNull.Value);
            if (this.CheckShowColumn("Extra10"))
              sqlCommand.Parameters.AddWithValue("@Extra10", this.dtTransactions.Rows[index1]["Extra10"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra10", DBNull.Value);
            if (this.CheckShowColumn("Extra11"))
              sqlCommand.Parameters.AddWithValue("@Extra11", this.dtTransactions.Rows[index1]["Extra11"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra11", DBNull.Value);
            if (this.CheckShowColumn("Extra12"))
              sqlCommand.Parameters.AddWithValue("@Extra12", this.dtTransactions.Rows[index1]["Extra12"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra12", DBNull.Value);
            if (this.CheckShowColumn("Extra13"))
              sqlCommand.Parameters.AddWithValue("@Extra13", this.dtTransactions.Rows[index1]["Extra13"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra13", DBNull.Value);
            if (this.CheckShowColumn("Extra14"))
              sqlCommand.Parameters.AddWithValue("@Extra14", this.dtTransactions.Rows[index1]["Extra14"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra14", DBNull.Value);
            if (this.CheckShowColumn("Extra15"))
              sqlCommand.Parameters.AddWithValue("@Extra15", this.dtTransactions.Rows[index1]["Extra15"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra15", DBNull.Value);
            if (this.CheckShowColumn("Extra16"))
              sqlCommand.Parameters.AddWithValue("@Extra16", this.dtTransactions.Rows[index1]["Extra16"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra16", DBNull.Value);
            if (this.CheckShowColumn("Extra17"))
              sqlCommand.Parameters.AddWithValue("@Extra17", this.dtTransactions.Rows[index1]["Extra17"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra17", DBNull.Value);
            if (this.CheckShowColumn("Extra18"))
              sqlCommand.Parameters.AddWithValue("@Extra18", this.dtTransactions.Rows[index1]["Extra18"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra18", DBNull.Value);
            if (this.CheckShowColumn("Extra19"))
              sqlCommand.Parameters.AddWithValue("@Extra19", this.dtTransactions.Rows[index1]["Extra19"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra19", DBNull.Value);
            if (this.CheckShowColumn("Extra20"))
              sqlCommand.Parameters.AddWithValue("@Extra20", this.dtTransactions.Rows[index1]["Extra20"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra20", DBNull.Value);
            if (this.CheckShowColumn("Extra21"))
              sqlCommand.Parameters.AddWithValue("@Extra21", this.dtTransactions.Rows[index1]["Extra21"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra21", DBNull.Value);
            if (this.CheckShowColumn("Extra22"))
              sqlCommand.Parameters.AddWithValue("@Extra22", this.dtTransactions.Rows[index1]["Extra22"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra22", DBNull.Value);
            if (this.CheckShowColumn("Extra23"))
              sqlCommand.Parameters.AddWithValue("@Extra23", this.dtTransactions.Rows[index1]["Extra23"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra23", DBNull.Value);
            if (this.CheckShowColumn("Extra24"))
              sqlCommand.Parameters.AddWithValue("@Extra24", this.dtTransactions.Rows[index1]["Extra24"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra24", DBNull.Value);
            if (this.CheckShowColumn("Extra25"))
              sqlCommand.Parameters.AddWithValue("@Extra25", this.dtTransactions.Rows[index1]["Extra25"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra25", DBNull.Value);
            if (this.CheckShowColumn("Extra26"))
              sqlCommand.Parameters.AddWithValue("@Extra26", this.dtTransactions.Rows[index1]["Extra26"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra26", DBNull.Value);
            if (this.CheckShowColumn("Extra27"))
              sqlCommand.Parameters.AddWithValue("@Extra27", this.dtTransactions.Rows[index1]["Extra27"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra27", DBNull.Value);
            if (this.CheckShowColumn("Extra28"))
              sqlCommand.Parameters.AddWithValue("@Extra28", this.dtTransactions.Rows[index1]["Extra28"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra28", DBNull.Value);
            if (this.CheckShowColumn("Extra29"))
              sqlCommand.Parameters.AddWithValue("@Extra29", this.dtTransactions.Rows[index1]["Extra29"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra29", DBNull.Value);
            if (this.CheckShowColumn("Extra30"))
              sqlCommand.Parameters.AddWithValue("@Extra30", this.dtTransactions.Rows[index1]["Extra30"].ToString());
            else
              sqlCommand.Parameters.AddWithValue("@Extra30", DBNull.Value);
            // These four columns are always NULL for rows registered here.
            sqlCommand.Parameters.AddWithValue("@ReconID", DBNull.Value);
            sqlCommand.Parameters.AddWithValue("@DevID", DBNull.Value);
            sqlCommand.Parameters.AddWithValue("@Notes", DBNull.Value);
            sqlCommand.Parameters.AddWithValue("@OpUserID", DBNull.Value);
            sqlCommand.ExecuteNonQuery();
          }
        }
        // Rows are inserted one command at a time in one transaction. A failure rolls back the
        // rows written before it.
        transaction.Commit();
        saved = true;
        connection1.Close();
        // After the commit, the new update is passed to CUpdateHandler with the fixed value 4, and
        // the audit information is then built from dtAccountBalance.
        List<CAuditLogHelper.ManuelRegisteredUpdateInfo> updateInfoList = new List<CAuditLogHelper.ManuelRegisteredUpdateInfo>();
        CUpdateHandler.AcceptAllUpdateIDAndUpdateAccountBalance(new List<string>()
        {
          iUpdateID.ToString()
        }, 4);
        // The entity and group names come from the first account row. The query filtered on a
        // single entity and group, so every row holds the same values.
        updateInfoList.Add(new CAuditLogHelper.ManuelRegisteredUpdateInfo()
        {
          EntityID = AppSetting.intSelectedEntity,
          EntityName = this.dtAccountBalance.Rows[0]["EntityName"].ToString(),
          ReconGroupID = Convert.ToInt32(this.dtAccountBalance.Rows[0]["ReconGroupID"]),
          ReconGroupName = this.dtAccountBalance.Rows[0]["ReconGroupName"].ToString(),
          UpdateID = iUpdateID.ToString(),
          ManuelRegistered = new List<CAuditLogHelper.ManuelRegisteredUpdateAccountInfo>()
        });
        // Adds one entry per account, including accounts without rows, which get Sum 0 and Rows 0.
        // The balance before the update is the one reloaded in CheckAndInsert.
        foreach (DataRow row in this.dtAccountBalance.Rows)
        {
          updateInfoList[updateInfoList.Count - 1].ManuelRegistered.Add(new CAuditLogHelper.ManuelRegisteredUpdateAccountInfo()
          {
            AccountID = Convert.ToInt32(row["AccountID"]),
            Account = row["Account"].ToString(),
            BalanceBeforeUpdate = Convert.ToDecimal(row["Balance"]),
            BalanceAfterUpdate = Convert.ToDecimal(row["NewBalance"]),
            Sum = Convert.ToDecimal(row["SumRegistered"]),
            Rows = Convert.ToInt32(row["Rows"])
          });
        }
        AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.ManualRegistration, new
        {
          operationType = CAuditLogHelper.OperationTypes.ManualRegistration,
          objectivesInfo = updateInfoList
        });
      }
      catch (Exception ex)
      {
        // After Commit the transaction's Connection is null, so a failure in the acceptance or
        // audit step skips the rollback and the method still returns true, because saved is
        // already set. A failure before the commit rolls back and returns false. If
        // BeginTransaction never ran, transaction is null and nothing is rolled back.
        if (transaction?.Connection != null)
          transaction.Rollback();
        MessageBox.Show(ex.Message, "Error InsertRegisteredTransactions", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      return saved;
    }

    /// <summary>
    /// Inserts one UpdateTrans row and reads its new UpdateID through the OUTPUT clause, taking
    /// only the first row. UpdateType is the negated user ID, so user 12 gives -12. The result is
    /// -1 on any error or when no row comes back.
    /// </summary>
    private int CreateUpdateID()
    {
      int num = -1;
      string cmdText = "INSERT INTO dbo.UpdateTrans (PathInfo, UserID, UpdateType) OUTPUT inserted.UpdateID VALUES(@PathInfo, @UserID, @UpdateType)";
      try
      {
        CLoginHandler.CheckUserLogInDate();
        SqlConnection connection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand sqlCommand = new SqlCommand(cmdText, connection);
        sqlCommand.CommandTimeout = 3600;
        sqlCommand.Parameters.AddWithValue("@PathInfo", "Manual Registration");
        sqlCommand.Parameters.AddWithValue("@UserID", AppSetting.intUserID);
        sqlCommand.Parameters.AddWithValue("@UpdateType", AppSetting.intUserID * -1);
        connection.Open();
        SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
        while (sqlDataReader.Read())
        {
          num = Convert.ToInt32(sqlDataReader["UpdateID"]);
          break;
        }
        sqlDataReader.Close();
        connection.Close();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error CreateUpdateID", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        num = -1;
      }
      return num;
    }

    /// <summary>
    /// Builds the same INSERT text on every call, pairing each column with a parameter of the same
    /// name. There are 46 pairs, and InsertRegisteredTransactions supplies a value for every one of
    /// them.
    /// </summary>
    public string CreateInsertScriptTransactions()
    {
      string strColumns = "INSERT INTO dbo.Transactions (";
      string strValues = "";
      strColumns += "UpdateID";
      strValues += "@UpdateID";
      strColumns += ", AccountID";
      strValues += ", @AccountID";
      strColumns += ", Date1";
      strValues += ", @Date1";
      strColumns += ", Date2";
      strValues += ", @Date2";
      strColumns += ", Period";
      strValues += ", @Period";
      strColumns += ", RefType";
      strValues += ", @RefType";
      strColumns += ", Ref";
      strValues += ", @Ref";
      strColumns += ", Amount";
      strValues += ", @Amount";
      strColumns += ", SAmount";
      strValues += ", @SAmount";
      strColumns += ", Amount2";
      strValues += ", @Amount2";
      strColumns += ", SAmount2";
      strValues += ", @SAmount2";
      strColumns += ", Text";
      strValues += ", @Text";
      strColumns += ", Extra1";
      strValues += ", @Extra1";
      strColumns += ", Extra2";
      strValues += ", @Extra2";
      strColumns += ", Extra3";
      strValues += ", @Extra3";
      strColumns += ", Extra4";
      strValues += ", @Extra4";
      strColumns += ", Extra5";
      strValues += ", @Extra5";
      strColumns += ", Extra6";
      strValues += ", @Extra6";
      strColumns += ", Extra7";
      strValues += ", @Extra7";
      strColumns += ", Extra8";
      strValues += ", @Extra8";
      strColumns += ", Extra9";
      strValues += ", @Extra9";
      strColumns += ", Extra10";
      strValues += ", @Extra10";
      strColumns += ", Extra11";
      strValues += ", @Extra11";
      strColumns += ", Extra12";
      strValues += ", @Extra12";
      strColumns += ", Extra13";
      strValues += ", @Extra13";
      strColumns += ", Extra14";
      strValues += ", @Extra14";
      strColumns += ", Extra15";
      strValues += ", @Extra15";
      strColumns += ", Extra16";
      strValues += ", @Extra16";
      strColumns += ", Extra17";
      strValues += ", @Extra17";
      strColumns += ", Extra18";
      strValues += ", @Extra18";
      strColumns += ", Extra19";
      strValues += ", @Extra19";
      strColumns += ", Extra20";
      strValues += ", @Extra20";
      strColumns += ", Extra21";
      strValues += ", @Extra21";
      strColumns += ", Extra22";
      strValues += ", @Extra22";
      strColumns += ", Extra23";
      strValues += ", @Extra23";
      strColumns += ", Extra24";
      strValues += ", @Extra24";
      strColumns += ", Extra25";
      strValues += ", @Extra25";
      strColumns += ", Extra26";
      strValues += ", @Extra26";
      strColumns += ", Extra27";
      strValues += ", @Extra27";
      strColumns += ", Extra28";
      strValues += ", @Extra28";
      strColumns += ", Extra29";
      strValues += ", @Extra29";
      strColumns += ", Extra30";
      strValues += ", @Extra30";
      strColumns += ", ReconID";
      strValues += ", @ReconID";
      strColumns += ", DevID";
      strValues += ", @DevID";
      strColumns += ", Notes";
      strValues += ", @Notes";
      strColumns += ", OpUserID";
      strValues += ", @OpUserID";
      return strColumns + ") VALUES(" + strValues + ")";
    }

    /// <summary>
    /// Writes the given value directly into Accounts.Balance on its own connection. Errors are
    /// shown in a message box and not thrown, so the caller cannot tell whether the update
    /// happened.
    /// </summary>
    public void UpdateAccountbalance(int iAccountID, Decimal decNewBalance)
    {
      try
      {
        string cmdText = "UPDATE dbo.Accounts set Balance = @Balance where AccountID = @AccountID";
        CLoginHandler.CheckUserLogInDate();
        SqlConnection connection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand sqlCommand = new SqlCommand(cmdText, connection);
        sqlCommand.CommandTimeout = 3600;
        sqlCommand.Parameters.AddWithValue("@AccountID", iAccountID);
        sqlCommand.Parameters.AddWithValue("@Balance", decNewBalance);
        connection.Open();
        sqlCommand.ExecuteNonQuery();
        connection.Close();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error UpdateAccountbalance", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Sets localized texts for the form, the two buttons and the account grid headers. The
    /// transaction grid headers come from the column settings instead.
    /// </summary>
    private void SetupLang()
    {
      this.Text = AppSetting.resourceManager.GetString("FManualRegistration_Text");
      this.button2.Text = AppSetting.resourceManager.GetString("FManualRegistration_button2");
      this.button1.Text = AppSetting.resourceManager.GetString("FManualRegistration_button1");
      this.dataGridView1.Columns["Account"].HeaderText = AppSetting.resourceManager.GetString("FManualRegistration_DGV1_Account");
      this.dataGridView1.Columns["Balance"].HeaderText = AppSetting.resourceManager.GetString("FManualRegistration_DGV1_Balance");
      this.dataGridView1.Columns["SumRegistered"].HeaderText = AppSetting.resourceManager.GetString("FManualRegistration_DGV1_SumRegistered");
      this.dataGridView1.Columns["NewBalance"].HeaderText = AppSetting.resourceManager.GetString("FManualRegistration_DGV1_NewBalance");
    }

    /// <summary>
    /// Disposes the components created on the container, then lets the base form dispose its
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout and wires all grid, menu and button events. dataGridView2 does not let the
    /// user add rows, so the trailing entry row comes only from CheckNewRow and the reseeding after
    /// deletes. dataGridView1 is read-only.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (IContainer) new Container();
      DataGridViewCellStyle gridViewCellStyle1 = new DataGridViewCellStyle();
      DataGridViewCellStyle gridViewCellStyle2 = new DataGridViewCellStyle();
      DataGridViewCellStyle gridViewCellStyle3 = new DataGridViewCellStyle();
      ComponentResourceManager componentResourceManager = new ComponentResourceManager (typeof (FManualRegistration));
      this.dataGridView1 = new DataGridView();
      this.Account = new DataGridViewTextBoxColumn();
      this.Balance = new DataGridViewTextBoxColumn();
      this.SumRegistered = new DataGridViewTextBoxColumn();
      this.NewBalance = new DataGridViewTextBoxColumn();
      this.groupBox1 = new GroupBox();
      this.splitContainer1 = new SplitContainer();
      this.dataGridView2 = new DataGridView();
      this.contextMenuStrip1 = new ContextMenuStrip(this.components);
      this.copyToolStripMenuItem = new ToolStripMenuItem();
      this.pasteToolStripMenuItem = new ToolStripMenuItem();
      this.deleteToolStripMenuItem = new ToolStripMenuItem();
      this.toolStrip1 = new ToolStrip();
      this.toolStripLabel1 = new ToolStripLabel();
      this.toolStripLabel2 = new ToolStripLabel();
      this.toolStripLabel3 = new ToolStripLabel();
      this.button2 = new Button();
      this.button1 = new Button();
      this.errorProvider1 = new ErrorProvider(this.components);
      this.toolStripLabel4 = new ToolStripLabel();
      ((ISupportInitialize) this.dataGridView1).BeginInit();
      this.groupBox1.SuspendLayout();
      ((ISupportInitialize) this.splitContainer1).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ((ISupportInitialize) this.dataGridView2).BeginInit();
      this.contextMenuStrip1.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      ((ISupportInitialize) this.errorProvider1).BeginInit();
      this.SuspendLayout();
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AllowUserToResizeRows = false;
      this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridView1.BackgroundColor = Color.White;
      this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.Columns.AddRange((DataGridViewColumn) this.Account, (DataGridViewColumn) this.Balance, (DataGridViewColumn) this.SumRegistered, (DataGridViewColumn) this.NewBalance);
      this.dataGridView1.Location = new Point(16, 29);
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      this.dataGridView1.RowHeadersVisible = false;
      this.dataGridView1.Size = new Size(727, 156);
      this.dataGridView1.TabIndex = 0;
      this.Account.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      this.Account.FillWeight = 58.49159f;
      this.Account.Frozen = true;
      this.Account.HeaderText = "Account";
      this.Account.Name = "Account";
      this.Account.ReadOnly = true;
      this.Account.Width = 310;
      this.Balance.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      gridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleRight;
      gridViewCellStyle1.Format = "N2";
      gridViewCellStyle1.NullValue = null;
      this.Balance.DefaultCellStyle = gridViewCellStyle1;
      this.Balance.FillWeight = 28.36842f;
      this.Balance.Frozen = true;
      this.Balance.HeaderText = "Balance";
      this.Balance.Name = "Balance";
      this.Balance.ReadOnly = true;
      this.Balance.Width = 140;
      this.SumRegistered.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      gridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
      gridViewCellStyle2.Format = "N2";
      gridViewCellStyle2.NullValue = null;
      this.SumRegistered.DefaultCellStyle = gridViewCellStyle2;
      this.SumRegistered.FillWeight = 28f;
      this.SumRegistered.Frozen = true;
      this.SumRegistered.HeaderText = "Sum Registered";
      this.SumRegistered.Name = "SumRegistered";
      this.SumRegistered.ReadOnly = true;
      this.SumRegistered.Width = 140;
      gridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
      gridViewCellStyle3.Format = "N2";
      gridViewCellStyle3.NullValue = null;
      this.NewBalance.DefaultCellStyle = gridViewCellStyle3;
      this.NewBalance.FillWeight = 28.36842f;
      this.NewBalance.HeaderText = "New Balance";
      this.NewBalance.Name = "NewBalance";
      this.NewBalance.ReadOnly = true;
      this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.groupBox1.Controls.Add((Control) this.splitContainer1);
      this.groupBox1.Controls.Add((Control) this.button2);
      this.groupBox1.Controls.Add((Control) this.button1);
      this.groupBox1.Controls.Add((Control) this.dataGridView1);
      this.groupBox1.Location = new Point(12, 5);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new Size(760, 544);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.splitContainer1.FixedPanel = FixedPanel.Panel2;
      this.splitContainer1.IsSplitterFixed = true;
      this.splitContainer1.Location = new Point(16, 208);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = Orientation.Horizontal;
      this.splitContainer1.Panel1.Controls.Add((Control) this.dataGridView2);
      this.splitContainer1.Panel2.Controls.Add((Control) this.toolStrip1);
      this.splitContainer1.Size = new Size(727, 282);
      this.splitContainer1.SplitterDistance = 251;
      this.splitContainer1.TabIndex = 7;
      this.dataGridView2.AllowUserToAddRows = false;
      this.dataGridView2.AllowUserToDeleteRows = false;
      this.dataGridView2.BackgroundColor = Color.White;
      this.dataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView2.ContextMenuStrip = this.contextMenuStrip1;
      this.dataGridView2.Dock = DockStyle.Fill;
      this.dataGridView2.Location = new Point(0, 0);
      this.dataGridView2.Name = "dataGridView2";
      this.dataGridView2.RowHeadersWidth = 20;
      this.dataGridView2.Size = new Size(727, 251);
      this.dataGridView2.TabIndex = 1;
      this.dataGridView2.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dataGridView2_CellBeginEdit);
      this.dataGridView2.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView2_CellEndEdit);
      this.dataGridView2.CellPainting += new DataGridViewCellPaintingEventHandler(this.dataGridView2_CellPainting);
      this.dataGridView2.CellValidating += new DataGridViewCellValidatingEventHandler(this.dataGridView2_CellValidating);
      this.dataGridView2.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridView2_CellValueChanged);
      this.dataGridView2.CurrentCellChanged += new EventHandler(this.dataGridView2_CurrentCellChanged);
      this.dataGridView2.DataError += new DataGridViewDataErrorEventHandler(this.dataGridView2_DataError);
      this.dataGridView2.RowEnter += new DataGridViewCellEventHandler(this.dataGridView2_RowEnter);
      this.dataGridView2.KeyDown += new KeyEventHandler(this.dataGridView2_KeyDown);
      this.contextMenuStrip1.Items.AddRange(new ToolStripItem[3]
      {
        (ToolStripItem) this.copyToolStripMenuItem,
        (ToolStripItem) this.pasteToolStripMenuItem,
        (ToolStripItem) this.deleteToolStripMenuItem
      });
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new Size(108, 70);
      this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
      this.copyToolStripMenuItem.Size = new Size(107, 22);
      this.copyToolStripMenuItem.Text = "Copy";
      this.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
      this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
      this.pasteToolStripMenuItem.Size = new Size(107, 22);
      this.pasteToolStripMenuItem.Text = "Paste";
      this.pasteToolStripMenuItem.Click += new EventHandler(this.pasteToolStripMenuItem_Click);
      this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
      this.deleteToolStripMenuItem.Size = new Size(107, 22);
      this.deleteToolStripMenuItem.Text = "Delete";
      this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
      this.toolStrip1.BackColor = SystemColors.Control;
      this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new ToolStripItem[4]
      {
        (ToolStripItem) this.toolStripLabel1,
        (ToolStripItem) this.toolStripLabel2,
        (ToolStripItem) this.toolStripLabel3,
        (ToolStripItem) this.toolStripLabel4
      });
      this.toolStrip1.Location = new Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new Size(727, 25);
      this.toolStrip1.TabIndex = 0;
      this.toolStrip1.Text = "toolStrip1";
      this.toolStripLabel1.Name = "toolStripLabel1";
      this.toolStripLabel1.Size = new Size(92, 22);
      this.toolStripLabel1.Text = "Sum Registered:";
      this.toolStripLabel2.Margin = new Padding(20, 1, 0, 2);
      this.toolStripLabel2.Name = "toolStripLabel2";
      this.toolStripLabel2.Size = new Size(83, 22);
      this.toolStripLabel2.Text = "0,00 (Amount)";
      this.toolStripLabel3.Margin = new Padding(20, 1, 0, 2);
      this.toolStripLabel3.Name = "toolStripLabel3";
      this.toolStripLabel3.Size = new Size(89, 22);
      this.toolStripLabel3.Text = "0,00 (Amount2)";
      this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.button2.Location = new Point(574, 504);
      this.button2.Name = "button2";
      this.button2.Size = new Size(75, 27);
      this.button2.TabIndex = 3;
      this.button2.Text = "Cancel";
      this.button2.UseVisualStyleBackColor = true;
      this.button2.Click += new EventHandler(this.button2_Click);
      this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.button1.Location = new Point(668, 504);
      this.button1.Name = "button1";
      this.button1.Size = new Size(75, 27);
      this.button1.TabIndex = 2;
      this.button1.Text = "OK";
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Click += new EventHandler(this.button1_Click);
      this.errorProvider1.ContainerControl = (ContainerControl) this;
      this.toolStripLabel4.Margin = new Padding(20, 1, 0, 2);
      this.toolStripLabel4.Name = "toolStripLabel4";
      this.toolStripLabel4.Size = new Size(21, 22);
      this.toolStripLabel4.Text = "(1)";
      this.AutoScaleMode = AutoScaleMode.None;
      this.ClientSize = new Size(784, 562);
      this.Controls.Add((Control) this.groupBox1);
      this.Icon = (Icon) componentResourceManager.GetObject("$this.Icon");
      this.MinimumSize = new Size(800, 600);
      this.Name = "FManualRegistration";
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Manual Registration";
      this.Load += new EventHandler(this.FManualRegistration_Load);
      ((ISupportInitialize) this.dataGridView1).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.Panel2.PerformLayout();
      ((ISupportInitialize) this.splitContainer1).EndInit();
      this.splitContainer1.ResumeLayout(false);
      ((ISupportInitialize) this.dataGridView2).EndInit();
      this.contextMenuStrip1.ResumeLayout(false);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      ((ISupportInitialize) this.errorProvider1).EndInit();
      this.ResumeLayout(false);
    }
  }
}
