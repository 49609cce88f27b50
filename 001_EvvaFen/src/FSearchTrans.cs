/*
 * Searches one recon group's transactions by text and shows the matches under that group's own
 * column names. The group ID is read once, when the form is built, so a later change of the
 * selected group does not affect this form. A search asks CTransactionStore for matches and keeps
 * only the rows whose ReconGroupID is this group's. The result is then bound, and the binding
 * triggers the column setup that hides, orders, renames and formats the columns.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvvaFen.Storage;

namespace EvvaFen
{
    /// <summary>
    /// Searches the transactions of the selected recon group (AppSetting.intSelectedReconGroup):
    /// open, reconciled and moved to history, by a text found in their reference, text, notes or
    /// extra fields (the fields CTransactionStore searches). The columns are named as the group's
    /// column settings name them.
    /// </summary>
    public partial class FSearchTrans : Form
    {
        /// <summary>
        /// The position in this array becomes the column's display position. Columns not listed
        /// here are hidden.
        /// </summary>
        private static readonly string[] shownColumns = { "Account", "Date1", "Ref", "Text", "Amount", "Notes", "ReconID" };

        private readonly int reconGroupID;
        private readonly Panel panelTop = new Panel();
        private readonly Label labelSearch = new Label();
        private readonly TextBox textBoxSearch = new TextBox();
        private readonly Button buttonSearch = new Button();
        private readonly DataGridView dataGridViewResult = new DataGridView();
        private readonly Panel panelBottom = new Panel();
        private readonly Label labelCount = new Label();
        private readonly Button buttonClose = new Button();

        public FSearchTrans()
        {
            reconGroupID = AppSetting.intSelectedReconGroup;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Text = AppSetting.resourceManager.GetString("FSearchTrans_Text");
            ClientSize = new Size(900, 500);
            MinimumSize = new Size(500, 300);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = AppSetting.fontStandard;

            labelSearch.Name = "labelSearch";
            labelSearch.Text = AppSetting.resourceManager.GetString("FSearchTrans_labelSearch");
            labelSearch.Location = new Point(10, 12);
            labelSearch.AutoSize = true;
            textBoxSearch.Name = "textBoxSearch";
            textBoxSearch.Location = new Point(120, 9);
            textBoxSearch.Size = new Size(300, 20);
            buttonSearch.Name = "buttonSearch";
            buttonSearch.Text = AppSetting.resourceManager.GetString("FSearchTrans_buttonSearch");
            buttonSearch.Location = new Point(430, 7);
            buttonSearch.Size = new Size(90, 25);
            buttonSearch.Click += new EventHandler(buttonSearch_Click);
            panelTop.Dock = DockStyle.Top;
            panelTop.Height = 40;
            panelTop.Controls.Add(labelSearch);
            panelTop.Controls.Add(textBoxSearch);
            panelTop.Controls.Add(buttonSearch);

            dataGridViewResult.Name = "dataGridViewResult";
            dataGridViewResult.Dock = DockStyle.Fill;
            dataGridViewResult.ReadOnly = true;
            dataGridViewResult.AllowUserToAddRows = false;
            dataGridViewResult.AllowUserToDeleteRows = false;
            dataGridViewResult.RowHeadersVisible = false;
            dataGridViewResult.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            CAppFunctions.DataGridViewStandard(dataGridViewResult, true);
            dataGridViewResult.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(dataGridViewResult_DataBindingComplete);

            labelCount.Name = "labelCount";
            labelCount.Location = new Point(10, 12);
            labelCount.AutoSize = true;
            buttonClose.Name = "buttonClose";
            buttonClose.Text = AppSetting.resourceManager.GetString("FSearchTrans_buttonClose");
            buttonClose.Dock = DockStyle.Right;
            buttonClose.Size = new Size(90, 25);
            buttonClose.DialogResult = DialogResult.Cancel;
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Height = 40;
            panelBottom.Padding = new Padding(7);
            panelBottom.Controls.Add(labelCount);
            panelBottom.Controls.Add(buttonClose);

            Controls.Add(dataGridViewResult);
            Controls.Add(panelTop);
            Controls.Add(panelBottom);
            AcceptButton = buttonSearch;
            CancelButton = buttonClose;
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            // Blank or whitespace-only text does nothing, and the previous result and count stay
            // on screen.
            if (textBoxSearch.Text.Trim() == "")
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            DataTable found = new CTransactionStore().GetPersonalData(textBoxSearch.Text.Trim(), true, true);
            // Clone copies the columns but no rows, so ImportRow adds the kept rows with the same
            // schema.
            DataTable result = found.Clone();
            foreach (DataRow row in found.Rows)
            {
                if (Convert.ToInt32(row["ReconGroupID"]) == reconGroupID)
                {
                    result.ImportRow(row);
                }
            }

            dataGridViewResult.DataSource = result;
            labelCount.Text = AppSetting.resourceManager.GetString("FSearchTrans_labelCount") + " " + result.Rows.Count;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Shows the searched group's columns under its own column names; an empty Recon ID is an
        /// open transaction.
        /// </summary>
        private void dataGridViewResult_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Read on every binding, so each search uses the group's current column names.
            CColumnSettings[] columnSettings = CReconcileGrid.GetColumnSettings(reconGroupID);
            foreach (DataGridViewColumn column in dataGridViewResult.Columns)
            {
                column.Visible = shownColumns.Contains(column.DataPropertyName);
                if (!column.Visible)
                {
                    // Mono shares the fill width among hidden columns too.
                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                }
                else
                {
                    // For example, Amount is fifth in shownColumns and gets DisplayIndex 4.
                    column.DisplayIndex = Array.IndexOf(shownColumns, column.DataPropertyName);
                }

                // Columns without a setting keep their data name as the header.
                CColumnSettings setting = columnSettings.FirstOrDefault(c => c.ColumnName == column.DataPropertyName);
                if (setting != null)
                {
                    column.HeaderText = setting.GridColumnName;
                }

                if (column.DataPropertyName == "Amount")
                {
                    // N2 shows 1234.5 as 1,234.50 in a culture using those separators, with the
                    // amount right-aligned.
                    column.DefaultCellStyle.Format = "N2";
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }

                if (column.DataPropertyName == "Date1")
                {
                    // The short date pattern of the current culture.
                    column.DefaultCellStyle.Format = "d";
                }
            }
        }
    }
}
