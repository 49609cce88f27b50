/*
 * Shows one account's transactions for one or more update IDs in a read-only grid, loaded from the
 * database when the form opens. The Load handler runs the transaction query and binds the result.
 * When FImportedTrans.boolFBrowseExcluded is set, it first appends the selected rows from
 * CImport.dtExcludedRows that match the same account and update IDs. It then reads the account's
 * column settings with a second query to set header texts and visibility. The row pre-paint
 * handler colors Amount and Amount2 by sign, and SetupLang loads the localized title and button
 * text, including on the error path.
 */
using EvvaFen.BusinessLogic.Login;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace EvvaFen
{
    public partial class FBrowseImported : Form
    {
        /// <summary>
        /// Bound as a SQL parameter in both queries, but inserted verbatim into the DataView
        /// RowFilter in LoadSelectedExluded.
        /// </summary>
        private readonly string strAccountID;
        /// <summary>
        /// A comma-separated list of update IDs, split into one SQL parameter per item for the
        /// query and inserted as-is into the RowFilter IN list.
        /// </summary>
        private readonly string strUpdateID;

        /// <summary>
        /// Only stores the IDs; every query waits for the Load event.
        /// </summary>
        public FBrowseImported(string sUpdateID, string sAccountID)
        {
            InitializeComponent();
            this.strAccountID = sAccountID;
            this.strUpdateID = sUpdateID;
        }

        private void FBrowseImported_Load(object sender, EventArgs e)
        {
            DataTable dtDetails = new DataTable();

            try
            {
                // Called before each database access in this form.
                CLoginHandler.CheckUserLogInDate();

                var sqlConnection = new SqlConnection(AppSetting.strConnectionString);
                sqlConnection.Open();

                var sqlcmd = sqlConnection.CreateCommand();

                string strSQL = @"SELECT 
  Transactions.Date1 AS 'Date1',
  Transactions.Date2 AS 'Date2',
  Transactions.Period AS 'Period',
  Transactions.RefType AS 'RefType',
  Transactions.[Ref] AS 'Ref',
  Transactions.Amount AS 'Amount',
  Transactions.Text AS 'Text',
  Transactions.Extra1 AS 'Extra1',
  Transactions.Extra2 AS 'Extra2',
  Transactions.Extra3 AS 'Extra3',
  Transactions.Extra4 AS 'Extra4',
  Transactions.Extra5 AS 'Extra5',
  Transactions.Extra6 AS 'Extra6',
  Transactions.Extra7 AS 'Extra7',
  Transactions.Extra8 AS 'Extra8',
  Transactions.Extra9 AS 'Extra9',
  Transactions.Extra10 AS 'Extra10',
  Transactions.Extra11 AS 'Extra11',
  Transactions.Extra12 AS 'Extra12',
  Transactions.Extra13 AS 'Extra13',
  Transactions.Extra14 AS 'Extra14',
  Transactions.Extra15 AS 'Extra15',
  Transactions.Extra16 AS 'Extra16',
  Transactions.Extra17 AS 'Extra17',
  Transactions.Extra18 AS 'Extra18',
  Transactions.Extra19 AS 'Extra19',
  Transactions.Extra20 AS 'Extra20',
  Transactions.Extra21 AS 'Extra21',
  Transactions.Extra22 AS 'Extra22',
  Transactions.Extra23 AS 'Extra23',
  Transactions.Extra24 AS 'Extra24',
  Transactions.Extra25 AS 'Extra25',
  Transactions.Extra26 AS 'Extra26',
  Transactions.Extra27 AS 'Extra27',
  Transactions.Extra28 AS 'Extra28',
  Transactions.Extra29 AS 'Extra29',
  Transactions.Extra30 AS 'Extra30',
  Transactions.Amount2 AS 'Amount2'
--  Transactions.SAmount2 AS 'SAmount2'
FROM dbo.Transactions
WHERE
  Transactions.UpdateID IN (@UpdateID) AND 
  Transactions.AccountID = @AccountID
";

                // The IN clause needs one parameter per ID, because a single parameter would be
                // compared as one whole string. For example, "12, 15" splits into "12" and " 15",
                // and the trimmed values are bound to @UpdateID0 and @UpdateID1. An empty string
                // still yields one parameter with an empty value.
                string[] updateIDs = strUpdateID.Split(',');
                string[] updateParams = new string[updateIDs.Length];
                for (int i = 0; i < updateIDs.Length; i++)
                {
                    updateParams[i] = "@UpdateID" + i;
                    sqlcmd.Parameters.AddWithValue(updateParams[i], updateIDs[i].Trim());
                }
                // The replace acts on every occurrence of the text @UpdateID, which the query
                // holds only in the IN clause, giving for example IN (@UpdateID0, @UpdateID1).
                strSQL = strSQL.Replace("@UpdateID", string.Join(", ", updateParams));
                sqlcmd.Parameters.AddWithValue("@AccountID", strAccountID);

                sqlcmd.CommandText = strSQL;
                sqlcmd.CommandType = CommandType.Text;

                // The connection is already open, so Fill leaves it open; it is closed explicitly
                // below.
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlcmd);
                sqlDataAdapter.Fill(dtDetails);

                sqlConnection.Close();

                sqlDataAdapter.Dispose();
            }
            catch (Exception ex)
            {
                // On failure the grid stays unbound and the column setup and SetupForm are
                // skipped; only SetupLang runs, so the title and button still get localized text.
                MessageBox.Show(ex.Message, "Error FBrowseImported_Load", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetupLang();
                return;
            }

            // Runs only after the query succeeded, so dtDetails has the columns that the
            // name-based writes in LoadSelectedExluded need.
            if (FImportedTrans.boolFBrowseExcluded)
            {
                // Appended rows are added before binding, so they show in the grid and go through
                // the same column settings and coloring as the queried rows.
                LoadSelectedExluded(dtDetails);
            }

            // Binding generates grid columns named after the query aliases, and SetupReconcileGrid
            // and the RowPrePaint handler look these columns up by name.
            dataGridView1.DataSource = dtDetails;
            dataGridView1.GridColor = System.Drawing.Color.LightGray;
            // If the settings query fails, GetColumnSettings returns an empty table, so only the
            // fixed number and date formats get applied.
            SetupReconcileGrid(dataGridView1, GetColumnSettings(strAccountID));

            SetupLang();
            SetupForm();
        }

        /// <summary>
        /// Appends one row to dtDetails for each matching selected row. Each new row copies the
        /// date, period, reference, amount and text columns plus Extra1 to Extra30; any other
        /// source columns are ignored. The source table must contain each of these columns, or the
        /// DataRow indexer throws.
        /// </summary>
        private void LoadSelectedExluded(DataTable dtDetails)
        {
            //Laddar in redan valda och sparade bokföringstransaktioner

            DataTable dt = new DataTable("Exluded");

            // The filter is set on the view shared by every user of CImport.dtExcludedRows, and
            // ISelect is compared as the string 'True'. A comma list in strUpdateID such as "12,
            // 15" is also valid inside this filter's IN list.
            CImport.dtExcludedRows.DefaultView.RowFilter = "AccountID IN (" + strAccountID + ") AND UpdateID IN (" + strUpdateID + ") AND ISelect = 'True'";
            // ToTable copies only the rows visible through the filter into a new table, so
            // clearing the filter later does not change dt, and the table created above is
            // discarded.
            dt = CImport.dtExcludedRows.DefaultView.ToTable();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows.Add() with no values appends a row of column defaults (DBNull unless a
                // default is set), which the following lines fill through the last row index.
                dtDetails.Rows.Add();
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Date1"] = dt.Rows[i]["Date1"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Date2"] = dt.Rows[i]["Date2"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Period"] = dt.Rows[i]["Period"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["RefType"] = dt.Rows[i]["RefType"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Ref"] = dt.Rows[i]["Ref"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Amount"] = dt.Rows[i]["Amount"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Amount2"] = dt.Rows[i]["Amount2"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Text"] = dt.Rows[i]["Text"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra1"] = dt.Rows[i]["Extra1"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra2"] = dt.Rows[i]["Extra2"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra3"] = dt.Rows[i]["Extra3"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra4"] = dt.Rows[i]["Extra4"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra5"] = dt.Rows[i]["Extra5"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra6"] = dt.Rows[i]["Extra6"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra7"] = dt.Rows[i]["Extra7"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra8"] = dt.Rows[i]["Extra8"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra9"] = dt.Rows[i]["Extra9"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra10"] = dt.Rows[i]["Extra10"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra11"] = dt.Rows[i]["Extra11"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra12"] = dt.Rows[i]["Extra12"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra13"] = dt.Rows[i]["Extra13"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra14"] = dt.Rows[i]["Extra14"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra15"] = dt.Rows[i]["Extra15"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra16"] = dt.Rows[i]["Extra16"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra17"] = dt.Rows[i]["Extra17"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra18"] = dt.Rows[i]["Extra18"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra19"] = dt.Rows[i]["Extra19"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra20"] = dt.Rows[i]["Extra20"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra21"] = dt.Rows[i]["Extra21"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra22"] = dt.Rows[i]["Extra22"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra23"] = dt.Rows[i]["Extra23"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra24"] = dt.Rows[i]["Extra24"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra25"] = dt.Rows[i]["Extra25"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra26"] = dt.Rows[i]["Extra26"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra27"] = dt.Rows[i]["Extra27"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra28"] = dt.Rows[i]["Extra28"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra29"] = dt.Rows[i]["Extra29"];
                dtDetails.Rows[dtDetails.Rows.Count - 1]["Extra30"] = dt.Rows[i]["Extra30"];
            }

            // Resets the shared view so other readers of CImport.dtExcludedRows see all rows
            // again.
            CImport.dtExcludedRows.DefaultView.RowFilter = "";
        }

        private void SetupForm()
        {
            CAppFunctions.DataGridViewStandard(dataGridView1, false);
            button1.Font = AppSetting.fontStandard;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Closing the form is the button's only action, and the form holds no state that needs
            // saving.
            this.Close();
        }

        /// <summary>
        /// Follows Accounts to ReconGroups to ColumnsSettings to get the account's column settings,
        /// one row per grid column, sorted by Order. On any error it shows a message and returns
        /// the table as it stands, normally empty, so the caller continues without custom headers.
        /// </summary>
        private static DataTable GetColumnSettings(string strAccountID)
        {
            DataTable dt = new DataTable();

            string strSQL = @"SELECT 
  ColumnsSettings.ColumnsSettingsID AS 'ColumnsSettingsID',
  ColumnsSettings.ColumnsSettingsName AS 'ColumnsSettingsName',
  ColumnsSettings.ColumnName AS 'ColumnName',
  ColumnsSettings.GridColumnName AS 'GridColumnName',
  ColumnsSettings.ShowColumn AS 'ShowColumn',
  ColumnsSettings.IsEditable AS 'IsEditable',
  ColumnsSettings.IsFiltered AS 'IsFiltered',
  ColumnsSettings.FilterSettings AS 'FilterSettings',
  ColumnsSettings.[Order] AS 'Order'
FROM dbo.ReconGroups INNER JOIN
  dbo.ColumnsSettings ON ReconGroups.ColumnsSettingsID = ColumnsSettings.ColumnsSettingsID INNER JOIN
  dbo.Accounts ON ReconGroups.ReconGroupID = Accounts.ReconGroupID
WHERE
  Accounts.AccountID = @AccountID
ORDER BY ColumnsSettings.[Order] ASC";

            try
            {
                CLoginHandler.CheckUserLogInDate();

                SqlConnection SQLCon = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand SQLComm = new SqlCommand(strSQL, SQLCon)
                {
                    CommandTimeout = 3600  // set to 1 hour
                };
                // The account ID is bound as a parameter here, unlike its verbatim use in the
                // RowFilter.
                SQLComm.Parameters.AddWithValue("@AccountID", strAccountID);

                SQLCon.Open();

                SqlDataAdapter da = new SqlDataAdapter(SQLComm);
                da.Fill(dt);

                SQLCon.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetColumnSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return dt;
        }

        private void SetupReconcileGrid(DataGridView dgReconcile, DataTable dtColumnsSettings)
        {
            // The fixed formats apply whatever the settings say. In an en-US culture, N2 shows
            // 1234.5 as "1,234.50", and "d" is the culture's short date. These name lookups rely
            // on the transaction query always supplying these four columns.
            dgReconcile.Columns["Amount"].DefaultCellStyle.Format = string.Format("N2");
            dgReconcile.Columns["Amount"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgReconcile.Columns["Amount2"].DefaultCellStyle.Format = string.Format("N2");
            dgReconcile.Columns["Amount2"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgReconcile.Columns["Date1"].DefaultCellStyle.Format = string.Format("d");
            dgReconcile.Columns["Date2"].DefaultCellStyle.Format = string.Format("d");

            int intColumnShowCount = 0;
            // Each settings row is matched to grid columns by exact, case-sensitive name. A
            // settings row that names no grid column is skipped, and a grid column with no
            // settings row keeps its generated header and stays visible.
            for (int i = 0; i < dtColumnsSettings.Rows.Count; i++)
            {
                string strColumnName = dtColumnsSettings.Rows[i]["ColumnName"].ToString();

                for (int j = 0; j < dgReconcile.Columns.Count; j++)
                {
                    if (strColumnName == dgReconcile.Columns[j].Name)
                    {
                        // Only the header text changes, so code that finds columns by Name still
                        // works after renaming.
                        dgReconcile.Columns[j].HeaderText = dtColumnsSettings.Rows[i]["GridColumnName"].ToString();

                        if (Convert.ToBoolean(dtColumnsSettings.Rows[i]["ShowColumn"]))
                        {
                            dgReconcile.Columns[j].Visible = true;
                            intColumnShowCount++;
                        }
                        else
                        {
                            dgReconcile.Columns[j].Visible = false;
                            // Mono shares the fill width among hidden columns too.
                            dgReconcile.Columns[j].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs for each row before it is painted, so the colors follow the values even after
        /// sorting or scrolling. A value of zero counts as positive.
        /// </summary>
        private void dataGridView1_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (Convert.ToDecimal(dataGridView1.Rows[e.RowIndex].Cells["Amount"].Value) < 0)
            {
                dataGridView1.Rows[e.RowIndex].Cells["Amount"].Style.ForeColor = AppSetting.colorNegativeNumerics;
            }
            else
            {
                dataGridView1.Rows[e.RowIndex].Cells["Amount"].Style.ForeColor = AppSetting.colorPositiveNumerics;
            }

            // Amount2 can be DBNull, for example for rows appended from the excluded table. Such
            // cells are skipped and keep their current color.
            if (dataGridView1.Rows[e.RowIndex].Cells["Amount2"].Value != DBNull.Value)
            {
                if (Convert.ToDecimal(dataGridView1.Rows[e.RowIndex].Cells["Amount2"].Value) < 0)
                {
                    dataGridView1.Rows[e.RowIndex].Cells["Amount2"].Style.ForeColor = AppSetting.colorNegativeNumerics;
                }
                else
                {
                    dataGridView1.Rows[e.RowIndex].Cells["Amount2"].Style.ForeColor = AppSetting.colorPositiveNumerics;
                }
            }
        }

        private void SetupLang()
        {
            // The keys are looked up in the current resource culture and replace the designer's
            // default texts.
            this.Text = AppSetting.resourceManager.GetString("FBrowseImported_Text");
            button1.Text = AppSetting.resourceManager.GetString("FBrowseImported_button1");
        }
    }
}
