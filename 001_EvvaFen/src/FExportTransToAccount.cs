/*
 * Copies a set of open transaction rows, handed in as a DataTable, into the account that the
 * currently selected recon group exports to. On load the form reads that account's balance, entity
 * name, group name and account name. It then previews the sum, the row count and the resulting
 * balance, either for every row or only for rows whose RSelect is true. Two checkboxes shape both
 * the preview and the export: one negates Amount and Amount2, the other makes the new balance
 * start from zero and, on export, wipes the target group's accounts first. Export first creates an
 * UpdateTrans row to obtain an UpdateID. It then inserts the rows and any reset inside one SQL
 * transaction, commits, and passes the UpdateID to CUpdateHandler.
 */
using EvvaFen.BusinessLogic.Import;
using EvvaFen.BusinessLogic.Login;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace EvvaFen
{
	/// <summary>
	/// Form state flows one way: GetBalance fills the balance, the account ID and dtExportInfo;
	/// GetTransactions derives the preview from them; InsertTransactions reads the same fields and
	/// checkboxes, so the export matches what the preview showed.
	/// </summary>
	public class FExportTransToAccount : Form
	{
		/// <summary>
		/// Held by reference to the caller's table, so RSelect changes the caller makes later are
		/// seen. Each row needs Amount, SAmount, Period and Date1 non-null, because they go through
		/// Convert without a DBNull check.
		/// </summary>
		private DataTable dtExportTransaction;
		/// <summary>
		/// Read once on load from the Balance column of the export account; it is the base that
		/// GetTransactions adds the preview sum to.
		/// </summary>
		private decimal decCurrentBalance;
		/// <summary>
		/// Recomputed by every GetTransactions call and shown in toolStripLabel6;
		/// InsertTransactions does not pass it on.
		/// </summary>
		private decimal decNewBalance;
		/// <summary>
		/// AccountID reached through ReconGroups.ExportToAccountID of the selected group; every
		/// inserted row is written with this account.
		/// </summary>
		private int intUpdateAccountID;
		/// <summary>
		/// Expected to hold one row for the target account. Its ReconGroupID is the group that owns
		/// the target account, not the selected source group, and that group is the one the reset
		/// clears.
		/// </summary>
		private DataTable dtExportInfo;
		/// <summary>
		/// Accounts of the group being reset; filled by ReadAccountsFromReconGroup right before
		/// ResetBalanceTransactions walks it.
		/// </summary>
		private DataTable dtAccounts;
		private IContainer components;
		private GroupBox groupBox1;
		private RadioButton radioButton2;
		private RadioButton radioButton1;
		private Panel panel1;
		private ToolStrip toolStrip1;
		private ToolStripLabel toolStripLabel1;
		private ToolStripLabel toolStripLabel2;
		private ToolStripLabel toolStripLabel3;
		private ToolStripLabel toolStripLabel4;
		private ToolStripLabel toolStripLabel5;
		private Button button2;
		private Button button1;
		private Label label1;
		private ToolStripLabel toolStripLabel6;
		private ToolStripLabel toolStripLabel7;
		private ToolStripLabel toolStripLabel8;
		private CheckBox checkBox1;
		private CheckBox checkBox2;
		private Panel panel2;
		private ToolStrip toolStrip2;
		private ToolStripLabel toolStripLabel9;
		private ToolStripLabel toolStripLabel10;
		private ToolStripLabel toolStripLabel11;
		private ToolStripLabel toolStripLabel12;
		private ToolStripLabel toolStripLabel13;
		private ToolStripLabel toolStripLabel14;
		/// <summary>
		/// Name of the selected source group, written into the PathInfo of the UpdateTrans row that
		/// CreateUpdateID creates.
		/// </summary>
		private string strReconGroup = "";

		/// <summary>
		/// InitializeComponent must run first so the controls exist before Load touches them.
		/// </summary>
		public FExportTransToAccount(DataTable dtOpenTransactions)
		{
			this.InitializeComponent();
			this.dtExportTransaction = new DataTable();
			this.dtExportTransaction = dtOpenTransactions;
		}

		/// <summary>
		/// GetBalance must run before GetTransactions, because the new balance adds
		/// decCurrentBalance and GetBalance also fills dtExportInfo. The first preview always
		/// counts all rows, whatever the radio buttons show.
		/// </summary>
		private void FExportTransToAccount_Load(object sender, EventArgs e)
		{
			// MySR draws no toolstrip border, so both label strips render as flat white bars.
			this.toolStrip1.Renderer = new FExportTransToAccount.MySR();
			this.toolStrip2.Renderer = new FExportTransToAccount.MySR();
			this.GetBalance();
			this.GetTransactions(false);
			this.SetupForm();
			this.SetupLang();
		}

		/// <summary>
		/// Bold fonts go on caption labels and the plain app font on value labels and inputs; each
		/// bold one is a new Font built from AppSetting.fontStandard.
		/// </summary>
		private void SetupForm()
		{
			this.radioButton1.Font = AppSetting.fontStandard;
			this.radioButton2.Font = AppSetting.fontStandard;
			this.label1.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
			this.toolStripLabel1.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
			this.toolStripLabel2.Font = AppSetting.fontStandard;
			this.toolStripLabel7.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
			this.toolStripLabel8.Font = AppSetting.fontStandard;
			this.toolStripLabel3.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
			this.toolStripLabel4.Font = AppSetting.fontStandard;
			this.toolStripLabel5.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
			this.toolStripLabel6.Font = AppSetting.fontStandard;
			this.button1.Font = AppSetting.fontStandard;
			this.button2.Font = AppSetting.fontStandard;
			this.checkBox1.Font = AppSetting.fontStandard;
			this.toolStripLabel9.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
			this.toolStripLabel10.Font = AppSetting.fontStandard;
			this.toolStripLabel11.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
			this.toolStripLabel12.Font = AppSetting.fontStandard;
			this.toolStripLabel13.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
			this.toolStripLabel14.Font = AppSetting.fontStandard;
			this.checkBox2.Font = AppSetting.fontStandard;
		}

		/// <summary>
		/// With boolChecked false every row counts; with true only rows whose RSelect is non-null
		/// and true count. Example: amounts 100, -30 and 50, with RSelect true on the first two,
		/// give sum 70 and count 2 in selected mode, or -70 when the sign checkbox is on. With a
		/// current balance of 1000 the new balance is 1070, or just 70 when the reset checkbox is
		/// on.
		/// </summary>
		private void GetTransactions(bool boolChecked)
		{
			decimal decSum = 0m;
			int intRows = 0;
			// The same negation rule as InsertTransactions is applied here, so the preview sum
			// equals the total of the Amount values that will be inserted.
			for (int i = 0; i < this.dtExportTransaction.Rows.Count; i++)
			{
				if (!boolChecked)
				{
					if (this.checkBox1.Checked)
					{
						decSum += Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount"]) * -1;
					}
					else
					{
						decSum += Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount"]);
					}
					intRows++;
				}
				else if (this.dtExportTransaction.Rows[i]["RSelect"] != DBNull.Value && Convert.ToBoolean(this.dtExportTransaction.Rows[i]["RSelect"]))
				{
					if (this.checkBox1.Checked)
					{
						decSum += Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount"]) * -1;
					}
					else
					{
						decSum += Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount"]);
					}
					intRows++;
				}
			}
			// N2 formats with two decimals and the user's culture separators, so 1234.5 shows as
			// 1,234.50 under en-US. A zero sum is coloured as positive.
			this.toolStripLabel2.Text = decSum.ToString("N2", CultureInfo.CurrentCulture);
			if (decSum >= 0m)
			{
				this.toolStripLabel2.ForeColor = AppSetting.colorPositiveNumerics;
			}
			else
			{
				this.toolStripLabel2.ForeColor = AppSetting.colorNegativeNumerics;
			}
			this.toolStripLabel8.Text = intRows.ToString();
			// With a reset the target account's balance is being zeroed, so the existing balance
			// is left out of the projection.
			if (this.checkBox2.Checked)
			{
				this.decNewBalance = decSum;
			}
			else
			{
				this.decNewBalance = decSum + this.decCurrentBalance;
			}
			if (this.decNewBalance >= 0m)
			{
				this.toolStripLabel6.ForeColor = AppSetting.colorPositiveNumerics;
			}
			else
			{
				this.toolStripLabel6.ForeColor = AppSetting.colorNegativeNumerics;
			}
			this.toolStripLabel6.Text = this.decNewBalance.ToString("N2", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Precondition: the selected group must have an export account, because Rows[0] is read
		/// after the try block whether or not the query returned anything. The method also triggers
		/// ExportInfo, so dtExportInfo is only valid after this runs.
		/// </summary>
		private void GetBalance()
		{
			DataTable dataTable = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();
				SqlConnection selectConnection = new SqlConnection(AppSetting.strConnectionString);
				selectConnection.Open();
				SqlCommand selectCommand = selectConnection.CreateCommand();
				// The timeout is in seconds, one hour; the same value is used on every command in
				// this form.
				selectCommand.CommandTimeout = 3600;
				selectCommand.CommandText = "SELECT \r\n  ReconGroups.ReconGroupID AS 'ReconGroupID',\r\n  ReconGroups.ReconGroupName AS 'ReconGroupName',\r\n  ReconGroups.ExportToAccountID AS 'ExportToAccountID',\r\n  Accounts.AccountID AS 'AccountID',\r\n  Accounts.Account AS 'Account',\r\n  Accounts.Balance AS 'Balance'\r\nFROM dbo.Accounts INNER JOIN\r\n  dbo.ReconGroups ON Accounts.AccountID = ReconGroups.ExportToAccountID\r\nWHERE\r\n  ReconGroups.ReconGroupID = @ReconGroupID";
				// AppSetting.intSelectedReconGroup picks the source group; the join turns it into
				// the account that group exports to.
				selectCommand.Parameters.AddWithValue("@ReconGroupID", AppSetting.intSelectedReconGroup);
				selectCommand.CommandType = CommandType.Text;
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(selectCommand);
				sqlDataAdapter.Fill(dataTable);
				selectConnection.Close();
				sqlDataAdapter.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error GetBalance", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			// Only the first row is used; the join yields one row per group because it filters on
			// a single ReconGroupID.
			this.decCurrentBalance = Convert.ToDecimal(dataTable.Rows[0]["Balance"]);
			this.toolStripLabel4.Text = this.decCurrentBalance.ToString("N2", CultureInfo.CurrentCulture);
			if (this.decCurrentBalance >= 0m)
			{
				this.toolStripLabel4.ForeColor = AppSetting.colorPositiveNumerics;
			}
			else
			{
				this.toolStripLabel4.ForeColor = AppSetting.colorNegativeNumerics;
			}
			this.intUpdateAccountID = Convert.ToInt32(dataTable.Rows[0]["AccountID"]);
			this.strReconGroup = dataTable.Rows[0]["ReconGroupName"].ToString();
			// Looks up the target account itself, to find its entity, its owning group and its
			// account text for the info strip.
			this.ExportInfo(this.intUpdateAccountID);
			this.toolStripLabel10.Text = this.dtExportInfo.Rows[0]["EntityName"].ToString();
			this.toolStripLabel12.Text = this.dtExportInfo.Rows[0]["ReconGroupName"].ToString();
			this.toolStripLabel14.Text = this.dtExportInfo.Rows[0]["Account"].ToString();
		}

		/// <summary>
		/// Fetches one account together with the group it belongs to (Accounts.ReconGroupID) and
		/// that group's entity. A failure shows a message and leaves dtExportInfo empty, so the
		/// Rows[0] reads in GetBalance then fail.
		/// </summary>
		private void ExportInfo(int intAccountID)
		{
			this.dtExportInfo = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();
				SqlConnection selectConnection = new SqlConnection(AppSetting.strConnectionString);
				selectConnection.Open();
				SqlCommand selectCommand = selectConnection.CreateCommand();
				selectCommand.CommandTimeout = 3600;
				selectCommand.CommandText = "SELECT \r\n  Accounts.AccountID AS 'AccountID',\r\n  ReconGroups.ReconGroupName AS 'ReconGroupName',\r\n  Entities.EntityName AS 'EntityName',\r\n  ReconGroups.ReconGroupID AS 'ReconGroupID',\r\n  Accounts.Account AS 'Account'\r\nFROM dbo.Accounts INNER JOIN \r\n  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID INNER JOIN \r\n  dbo.Entities ON ReconGroups.EntityID = Entities.EntityID\r\nWHERE\r\n  Accounts.AccountID = @AccountID";
				selectCommand.Parameters.AddWithValue("@AccountID", intAccountID);
				selectCommand.CommandType = CommandType.Text;
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(selectCommand);
				sqlDataAdapter.Fill(this.dtExportInfo);
				selectConnection.Close();
				sqlDataAdapter.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error ExportInfo", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// CheckedChanged fires for both the button being checked and the one being cleared, so the
		/// Checked guard keeps it to one recompute per switch.
		/// </summary>
		private void radioButton1_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButton1.Checked)
			{
				this.GetTransactions(false);
			}
		}

		/// <summary>
		/// Recomputes in selected-rows mode only when this button becomes checked; its partner's
		/// clearing event is ignored by the same guard.
		/// </summary>
		private void radioButton2_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButton2.Checked)
			{
				this.GetTransactions(true);
			}
		}

		/// <summary>
		/// Toggling sign reversal recomputes in the current mode. Any state other than radioButton1
		/// checked, including neither button checked, is treated as selected-rows mode.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButton1.Checked)
			{
				this.GetTransactions(false);
				return;
			}
			this.GetTransactions(true);
		}

		/// <summary>
		/// The reset checkbox changes only the balance base in GetTransactions, but the whole
		/// preview is recomputed for the current mode.
		/// </summary>
		private void checkBox2_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButton1.Checked)
			{
				this.GetTransactions(false);
				return;
			}
			this.GetTransactions(true);
		}

		/// <summary>
		/// The mode follows the same radioButton1 test as the preview handlers. InsertTransactions
		/// reports its own errors, so the form closes after success and after failure alike.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			if (this.radioButton1.Checked)
			{
				this.InsertTransactions(false);
			}
			else
			{
				this.InsertTransactions(true);
			}
			Cursor.Current = Cursors.Default;
			base.Close();
		}

		/// <summary>
		/// Closes without writing anything; no UpdateTrans row has been created at this point.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		/// <summary>
		/// Order matters: an UpdateID must exist before any row is inserted, since every row
		/// carries it. The reset and the inserts share one connection and transaction, and
		/// acceptance by CUpdateHandler happens only after commit.
		/// </summary>
		private void InsertTransactions(bool boolChecked)
		{
			int updateId = this.CreateUpdateID();
			// CreateUpdateID has already shown its error, so returning here writes nothing
			// further.
			if (updateId == -1)
			{
				return;
			}
			SqlTransaction transaction = null;
			try
			{
				CLoginHandler.CheckUserLogInDate();
				SqlConnection cnn = new SqlConnection(AppSetting.strConnectionString);
				cnn.Open();
				// The reset and the inserts run in one transaction, so a failed insert also undoes
				// the reset.
				transaction = cnn.BeginTransaction();
				// The reset takes the ReconGroupID from dtExportInfo, which is the group owning
				// the target account, and hands over the open transaction so its deletes join it.
				if (this.checkBox2.Checked)
				{
					this.ResetBalanceTransactions(Convert.ToInt32(this.dtExportInfo.Rows[0]["ReconGroupID"]), transaction);
				}
				string insertValues = "";
				// Each row gets its own command, but all of them share cnn and transaction.
				for (int i = 0; i < this.dtExportTransaction.Rows.Count; i++)
				{
					// Every row is inserted in this branch. The selected branch below skips rows
					// whose RSelect is null or false, matching GetTransactions.
					if (!boolChecked)
					{
						// The statement text is the same for every row; each parameter name added
						// below must match a placeholder from CreateInsertScriptTransactions.
						insertValues = this.CreateInsertScriptTransactions();
						// Passing the transaction is required, because SqlClient refuses to run a
						// command on a connection that has a pending local transaction unless that
						// transaction is assigned to it.
						SqlCommand sqlCommand = new SqlCommand(insertValues, cnn, transaction);
						sqlCommand.CommandTimeout = 3600;
						sqlCommand.CommandText = insertValues;
						sqlCommand.Parameters.AddWithValue("@UpdateID", updateId);
						sqlCommand.Parameters.AddWithValue("@AccountID", this.intUpdateAccountID);
						sqlCommand.Parameters.AddWithValue("@Period", Convert.ToInt32(this.dtExportTransaction.Rows[i]["Period"]));
						sqlCommand.Parameters.AddWithValue("@Date1", this.dtExportTransaction.Rows[i]["Date1"]);
						// Date2 is added with an explicit DateTime type so a DBNull value still
						// has a SQL type.
						sqlCommand.Parameters.Add("@Date2", SqlDbType.DateTime);
						sqlCommand.Parameters["@Date2"].Value = DBNull.Value;
						if (this.dtExportTransaction.Rows[i]["Date2"] == DBNull.Value)
						{
							sqlCommand.Parameters["@Date2"].Value = DBNull.Value;
						}
						else
						{
							sqlCommand.Parameters["@Date2"].Value = Convert.ToDateTime(this.dtExportTransaction.Rows[i]["Date2"]);
						}
						sqlCommand.Parameters.AddWithValue("@RefType", this.dtExportTransaction.Rows[i]["RefType"]);
						sqlCommand.Parameters.AddWithValue("@Ref", this.dtExportTransaction.Rows[i]["Ref"]);
						// Only Amount and Amount2 are negated; SAmount and SAmount2 keep their
						// sign. Example: Amount 250, Amount2 null and SAmount 250 with reversal on
						// give @Amount -250, @Amount2 NULL and @SAmount 250.
						if (this.checkBox1.Checked)
						{
							sqlCommand.Parameters.AddWithValue("@Amount", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount"]) * -1);
						}
						else
						{
							sqlCommand.Parameters.AddWithValue("@Amount", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount"]));
						}
						if (this.checkBox1.Checked)
						{
							if (this.dtExportTransaction.Rows[i]["Amount2"] != DBNull.Value)
							{
								sqlCommand.Parameters.AddWithValue("@Amount2", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount2"]) * -1);
							}
							else
							{
								sqlCommand.Parameters.AddWithValue("@Amount2", DBNull.Value);
							}
						}
						else if (this.dtExportTransaction.Rows[i]["Amount2"] != DBNull.Value)
						{
							sqlCommand.Parameters.AddWithValue("@Amount2", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount2"]));
						}
						else
						{
							sqlCommand.Parameters.AddWithValue("@Amount2", DBNull.Value);
						}
						sqlCommand.Parameters.AddWithValue("@SAmount", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["SAmount"]));
						if (this.dtExportTransaction.Rows[i]["SAmount2"] != DBNull.Value)
						{
							sqlCommand.Parameters.AddWithValue("@SAmount2", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["SAmount2"]));
						}
						else
						{
							sqlCommand.Parameters.AddWithValue("@SAmount2", DBNull.Value);
						}
						sqlCommand.Parameters.AddWithValue("@Text", this.dtExportTransaction.Rows[i]["Text"]);
						sqlCommand.Parameters.AddWithValue("@Extra1", this.dtExportTransaction.Rows[i]["Extra1"]);
						sqlCommand.Parameters.AddWithValue("@Extra2", this.dtExportTransaction.Rows[i]["Extra2"]);
						sqlCommand.Parameters.AddWithValue("@Extra3", this.dtExportTransaction.Rows[i]["Extra3"]);
						sqlCommand.Parameters.AddWithValue("@Extra4", this.dtExportTransaction.Rows[i]["Extra4"]);
						sqlCommand.Parameters.AddWithValue("@Extra5", this.dtExportTransaction.Rows[i]["Extra5"]);
						sqlCommand.Parameters.AddWithValue("@Extra6", this.dtExportTransaction.Rows[i]["Extra6"]);
						sqlCommand.Parameters.AddWithValue("@Extra7", this.dtExportTransaction.Rows[i]["Extra7"]);
						sqlCommand.Parameters.AddWithValue("@Extra8", this.dtExportTransaction.Rows[i]["Extra8"]);
						sqlCommand.Parameters.AddWithValue("@Extra9", this.dtExportTransaction.Rows[i]["Extra9"]);
						sqlCommand.Parameters.AddWithValue("@Extra10", this.dtExportTransaction.Rows[i]["Extra10"]);
						sqlCommand.Parameters.AddWithValue("@Extra11", this.dtExportTransaction.Rows[i]["Extra11"]);
						sqlCommand.Parameters.AddWithValue("@Extra12", this.dtExportTransaction.Rows[i]["Extra12"]);
						sqlCommand.Parameters.AddWithValue("@Extra13", this.dtExportTransaction.Rows[i]["Extra13"]);
						sqlCommand.Parameters.AddWithValue("@Extra14", this.dtExportTransaction.Rows[i]["Extra14"]);
						sqlCommand.Parameters.AddWithValue("@Extra15", this.dtExportTransaction.Rows[i]["Extra15"]);
						sqlCommand.Parameters.AddWithValue("@Extra16", this.dtExportTransaction.Rows[i]["Extra16"]);
						sqlCommand.Parameters.AddWithValue("@Extra17", this.dtExportTransaction.Rows[i]["Extra17"]);
						sqlCommand.Parameters.AddWithValue("@Extra18", this.dtExportTransaction.Rows[i]["Extra18"]);
						sqlCommand.Parameters.AddWithValue("@Extra19", this.dtExportTransaction.Rows[i]["Extra19"]);
						sqlCommand.Parameters.AddWithValue("@Extra20", this.dtExportTransaction.Rows[i]["Extra20"]);
						sqlCommand.Parameters.AddWithValue("@Extra21", this.dtExportTransaction.Rows[i]["Extra21"]);
						sqlCommand.Parameters.AddWithValue("@Extra22", this.dtExportTransaction.Rows[i]["Extra22"]);
						sqlCommand.Parameters.AddWithValue("@Extra23", this.dtExportTransaction.Rows[i]["Extra23"]);
						sqlCommand.Parameters.AddWithValue("@Extra24", this.dtExportTransaction.Rows[i]["Extra24"]);
						sqlCommand.Parameters.AddWithValue("@Extra25", this.dtExportTransaction.Rows[i]["Extra25"]);
						sqlCommand.Parameters.AddWithValue("@Extra26", this.dtExportTransaction.Rows[i]["Extra26"]);
						sqlCommand.Parameters.AddWithValue("@Extra27", this.dtExportTransaction.Rows[i]["Extra27"]);
						sqlCommand.Parameters.AddWithValue("@Extra28", this.dtExportTransaction.Rows[i]["Extra28"]);
						sqlCommand.Parameters.AddWithValue("@Extra29", this.dtExportTransaction.Rows[i]["Extra29"]);
						sqlCommand.Parameters.AddWithValue("@Extra30", this.dtExportTransaction.Rows[i]["Extra30"]);
						// OpUserID, ReconID and DevID are always NULL for exported rows; their SQL
						// types are given because AddWithValue cannot infer a type from DBNull.
						sqlCommand.Parameters.Add("@OpUserID", SqlDbType.Int);
						sqlCommand.Parameters["@OpUserID"].Value = DBNull.Value;
						sqlCommand.Parameters.Add("@ReconID", SqlDbType.BigInt);
						sqlCommand.Parameters["@ReconID"].Value = DBNull.Value;
						sqlCommand.Parameters.Add("@DevID", SqlDbType.BigInt);
						sqlCommand.Parameters["@DevID"].Value = DBNull.Value;
						sqlCommand.Parameters.AddWithValue("@Notes", this.dtExportTransaction.Rows[i]["Notes"]);
						sqlCommand.ExecuteNonQuery();
					}
					else
					{
						// Unselected or unmarked rows are skipped before any command is built, so
						// they cost nothing and are not counted.
						if (this.dtExportTransaction.Rows[i]["RSelect"] == DBNull.Value || !Convert.ToBoolean(this.dtExportTransaction.Rows[i]["RSelect"]))
						{
							continue;
						}
						insertValues = this.CreateInsertScriptTransactions();
						SqlCommand sqlCommand3 = new SqlCommand(insertValues, cnn, transaction);
						sqlCommand3.CommandTimeout = 3600;
						sqlCommand3.CommandText = insertValues;
						sqlCommand3.Parameters.AddWithValue("@UpdateID", updateId);
						sqlCommand3.Parameters.AddWithValue("@AccountID", this.intUpdateAccountID);
						sqlCommand3.Parameters.AddWithValue("@Period", Convert.ToInt32(this.dtExportTransaction.Rows[i]["Period"]));
						sqlCommand3.Parameters.AddWithValue("@Date1", this.dtExportTransaction.Rows[i]["Date1"]);
						// Unlike the all-rows branch, the value is set only once here, in the if
						// or the else that follows.
						sqlCommand3.Parameters.Add("@Date2", SqlDbType.DateTime);
						if (this.dtExportTransaction.Rows[i]["Date2"] == DBNull.Value)
						{
							sqlCommand3.Parameters["@Date2"].Value = DBNull.Value;
						}
						else
						{
							sqlCommand3.Parameters["@Date2"].Value = Convert.ToDateTime(this.dtExportTransaction.Rows[i]["Date2"]);
						}
						sqlCommand3.Parameters.AddWithValue("@RefType", this.dtExportTransaction.Rows[i]["RefType"]);
						sqlCommand3.Parameters.AddWithValue("@Ref", this.dtExportTransaction.Rows[i]["Ref"]);
						if (this.checkBox1.Checked)
						{
							sqlCommand3.Parameters.AddWithValue("@Amount", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount"]) * -1);
						}
						else
						{
							sqlCommand3.Parameters.AddWithValue("@Amount", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount"]));
						}
						// The null check comes before the sign test here; the all-rows branch
						// nests the two the other way round with the same result.
						if (this.dtExportTransaction.Rows[i]["Amount2"] != DBNull.Value)
						{
							if (this.checkBox1.Checked)
							{
								sqlCommand3.Parameters.AddWithValue("@Amount2", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount2"]) * -1);
							}
							else
							{
								sqlCommand3.Parameters.AddWithValue("@Amount2", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["Amount2"]));
							}
						}
						else
						{
							sqlCommand3.Parameters.AddWithValue("@Amount2", DBNull.Value);
						}
						sqlCommand3.Parameters.AddWithValue("@SAmount", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["SAmount"]));
						if (this.dtExportTransaction.Rows[i]["SAmount2"] != DBNull.Value)
						{
							sqlCommand3.Parameters.AddWithValue("@SAmount2", Convert.ToDecimal(this.dtExportTransaction.Rows[i]["SAmount2"]));
						}
						else
						{
							sqlCommand3.Parameters.AddWithValue("@SAmount2", DBNull.Value);
						}
						sqlCommand3.Parameters.AddWithValue("@Text", this.dtExportTransaction.Rows[i]["Text"]);
						sqlCommand3.Parameters.AddWithValue("@Extra1", this.dtExportTransaction.Rows[i]["Extra1"]);
						sqlCommand3.Parameters.AddWithValue("@Extra2", this.dtExportTransaction.Rows[i]["Extra2"]);
						sqlCommand3.Parameters.AddWithValue("@Extra3", this.dtExportTransaction.Rows[i]["Extra3"]);
						sqlCommand3.Parameters.AddWithValue("@Extra4", this.dtExportTransaction.Rows[i]["Extra4"]);
						sqlCommand3.Parameters.AddWithValue("@Extra5", this.dtExportTransaction.Rows[i]["Extra5"]);
						sqlCommand3.Parameters.AddWithValue("@Extra6", this.dtExportTransaction.Rows[i]["Extra6"]);
						sqlCommand3.Parameters.AddWithValue("@Extra7", this.dtExportTransaction.Rows[i]["Extra7"]);
						sqlCommand3.Parameters.AddWithValue("@Extra8", this.dtExportTransaction.Rows[i]["Extra8"]);
						sqlCommand3.Parameters.AddWithValue("@Extra9", this.dtExportTransaction.Rows[i]["Extra9"]);
						sqlCommand3.Parameters.AddWithValue("@Extra10", this.dtExportTransaction.Rows[i]["Extra10"]);
						sqlCommand3.Parameters.AddWithValue("@Extra11", this.dtExportTransaction.Rows[i]["Extra11"]);
						sqlCommand3.Parameters.AddWithValue("@Extra12", this.dtExportTransaction.Rows[i]["Extra12"]);
						sqlCommand3.Parameters.AddWithValue("@Extra13", this.dtExportTransaction.Rows[i]["Extra13"]);
						sqlCommand3.Parameters.AddWithValue("@Extra14", this.dtExportTransaction.Rows[i]["Extra14"]);
						sqlCommand3.Parameters.AddWithValue("@Extra15", this.dtExportTransaction.Rows[i]["Extra15"]);
						sqlCommand3.Parameters.AddWithValue("@Extra16", this.dtExportTransaction.Rows[i]["Extra16"]);
						sqlCommand3.Parameters.AddWithValue("@Extra17", this.dtExportTransaction.Rows[i]["Extra17"]);
						sqlCommand3.Parameters.AddWithValue("@Extra18", this.dtExportTransaction.Rows[i]["Extra18"]);
						sqlCommand3.Parameters.AddWithValue("@Extra19", this.dtExportTransaction.Rows[i]["Extra19"]);
						sqlCommand3.Parameters.AddWithValue("@Extra20", this.dtExportTransaction.Rows[i]["Extra20"]);
						sqlCommand3.Parameters.AddWithValue("@Extra21", this.dtExportTransaction.Rows[i]["Extra21"]);
						sqlCommand3.Parameters.AddWithValue("@Extra22", this.dtExportTransaction.Rows[i]["Extra22"]);
						sqlCommand3.Parameters.AddWithValue("@Extra23", this.dtExportTransaction.Rows[i]["Extra23"]);
						sqlCommand3.Parameters.AddWithValue("@Extra24", this.dtExportTransaction.Rows[i]["Extra24"]);
						sqlCommand3.Parameters.AddWithValue("@Extra25", this.dtExportTransaction.Rows[i]["Extra25"]);
						sqlCommand3.Parameters.AddWithValue("@Extra26", this.dtExportTransaction.Rows[i]["Extra26"]);
						sqlCommand3.Parameters.AddWithValue("@Extra27", this.dtExportTransaction.Rows[i]["Extra27"]);
						sqlCommand3.Parameters.AddWithValue("@Extra28", this.dtExportTransaction.Rows[i]["Extra28"]);
						sqlCommand3.Parameters.AddWithValue("@Extra29", this.dtExportTransaction.Rows[i]["Extra29"]);
						sqlCommand3.Parameters.AddWithValue("@Extra30", this.dtExportTransaction.Rows[i]["Extra30"]);
						sqlCommand3.Parameters.Add("@OpUserID", SqlDbType.Int);
						sqlCommand3.Parameters["@OpUserID"].Value = DBNull.Value;
						sqlCommand3.Parameters.Add("@ReconID", SqlDbType.BigInt);
						sqlCommand3.Parameters["@ReconID"].Value = DBNull.Value;
						sqlCommand3.Parameters.Add("@DevID", SqlDbType.BigInt);
						sqlCommand3.Parameters["@DevID"].Value = DBNull.Value;
						sqlCommand3.Parameters.AddWithValue("@Notes", this.dtExportTransaction.Rows[i]["Notes"]);
						sqlCommand3.ExecuteNonQuery();
					}
				}
				// Commit happens before the connection is closed; after it the reset and all
				// inserts are permanent.
				transaction.Commit();
				cnn.Close();
				// This runs only after every row has been inserted without an exception. A failure
				// partway rolls back the reset and the rows inserted so far, and leaves the UpdateID
				// empty and never accepted.
				CUpdateHandler.AcceptAllUpdateIDAndUpdateAccountBalance(new List<string>
				{
					updateId.ToString()
				}, 5);
			}
			catch (Exception ex)
			{
				// SqlTransaction.Connection becomes null once the transaction is committed or
				// rolled back. So an exception thrown after Commit, for example from
				// CUpdateHandler, does not attempt a rollback, and one thrown before
				// BeginTransaction finds transaction null.
				if (transaction?.Connection != null)
				{
					transaction.Rollback();
				}
				MessageBox.Show(ex.Message, "Error InsertTransactions", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Tags the new UpdateTrans row with UpdateType equal to the negated user ID, for example
		/// -7 for user 7. It reads back the highest UpdateID only if that row still carries this
		/// tag. If the newest row has a different UpdateType, the reader returns nothing and -1
		/// comes back, which InsertTransactions treats as a signal to stop.
		/// </summary>
		private int CreateUpdateID()
		{
			int result = -1;
			string insertValues = "INSERT INTO dbo.UpdateTrans (PathInfo, UserID, UpdateType) VALUES(@PathInfo, @UserID, @UpdateType)";
			try
			{
				CLoginHandler.CheckUserLogInDate();
				// The command owns a fresh connection that is opened just before the insert and
				// closed after the read-back.
				SqlCommand sqlCommand = new SqlCommand(insertValues, new SqlConnection(AppSetting.strConnectionString));
				sqlCommand.CommandTimeout = 3600;
				sqlCommand.Parameters.AddWithValue("@PathInfo", "Import From ReconGroup: " + this.strReconGroup);
				sqlCommand.Parameters.AddWithValue("@UserID", AppSetting.intUserID);
				sqlCommand.Parameters.AddWithValue("@UpdateType", AppSetting.intUserID * -1);
				sqlCommand.Connection.Open();
				sqlCommand.ExecuteNonQuery();
				// The same command object is reused, so @UpdateType stays bound for the SELECT;
				// the other two parameters remain attached but are not referenced.
				sqlCommand.CommandText = "SELECT \r\n  UpdateTrans.UpdateID AS 'UpdateID'\r\nFROM dbo.UpdateTrans\r\nWHERE\r\n  UpdateTrans.UpdateID = (SELECT MAX(UpdateTrans.UpdateID) FROM dbo.UpdateTrans) AND \r\n  UpdateTrans.UpdateType = @UpdateType";
				sqlCommand.CommandType = CommandType.Text;
				SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
				// Only the first row is read; the break makes the loop act as a single if.
				while (sqlDataReader.Read())
				{
					result = Convert.ToInt32(sqlDataReader["UpdateID"]);
					break;
				}
				sqlDataReader.Close();
				sqlCommand.Connection.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error CreateUpdateID", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				result = -1;
			}
			return result;
		}

		/// <summary>
		/// Builds the column list and the matching @-placeholder list in lockstep, 46 pairs, each
		/// appended with a leading comma except the first. The text depends on no state. Adding a
		/// column needs one more pair here and a matching parameter in both InsertTransactions
		/// branches.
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
		/// Writes one account's balance on its own connection, outside any transaction. An error is
		/// shown in a message box and not rethrown, so the caller cannot tell the write failed.
		/// </summary>
		public void UpdateAccountbalance(int iAccountID, decimal decNewBalance)
		{
			try
			{
				string insertValues = "UPDATE dbo.Accounts set Balance = @Balance where AccountID = @AccountID";
				CLoginHandler.CheckUserLogInDate();
				SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand sqlCommand = new SqlCommand(insertValues, sqlConnection);
				sqlCommand.CommandTimeout = 3600;
				sqlCommand.Parameters.AddWithValue("@AccountID", iAccountID);
				sqlCommand.Parameters.AddWithValue("@Balance", decNewBalance);
				sqlConnection.Open();
				sqlCommand.ExecuteNonQuery();
				sqlConnection.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error UpdateAccountbalance", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		public void AcceptUpdateID(string strAllUpdateID, int iUpdateType)
		{
			try
			{
				string[] updateIds = (strAllUpdateID ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				List<string> parameterNames = new List<string>();
				for (int i = 0; i < updateIds.Length; i++)
				{
					parameterNames.Add("@UpdateID" + i.ToString());
				}
				// The Replace targets the only "@UpdateID)" in the template, the IN list, and
				// swaps it for the generated names plus the closing bracket.
				string insertValues = "UPDATE dbo.UpdateTrans set UpdateType = @UpdateType where UpdateID IN (@UpdateID)".Replace("@UpdateID)", string.Join(", ", parameterNames) + ")");
				CLoginHandler.CheckUserLogInDate();
				SqlConnection sqlConnection = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand sqlCommand = new SqlCommand(insertValues, sqlConnection);
				sqlCommand.CommandTimeout = 3600;
				sqlCommand.Parameters.AddWithValue("@UpdateType", iUpdateType.ToString());
				for (int i = 0; i < updateIds.Length; i++)
				{
					sqlCommand.Parameters.AddWithValue(parameterNames[i], updateIds[i].Trim());
				}
				sqlConnection.Open();
				sqlCommand.ExecuteNonQuery();
				sqlConnection.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error AcceptUpdateID", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Clears the history for the group, then reads the group's accounts, then for each account
		/// deletes its transactions, zeroes its balance and prunes ReconTrans. The history delete
		/// and the per-account batches join the caller's transaction. The account list is read on a
		/// separate connection.
		/// </summary>
		private void ResetBalanceTransactions(int intReconGroupID, SqlTransaction transaction)
		{
			this.DeleteFromReconTransHistory(intReconGroupID, transaction);
			this.ReadAccountsFromReconGroup(intReconGroupID);
			try
			{
				for (int i = 0; i < this.dtAccounts.Rows.Count; i++)
				{
					// The final DELETE removes every ReconTrans row whose ReconID no longer
					// appears in any Transactions row, across all accounts, not only the one in
					// @AccountID.
					string insertValues = "DELETE FROM dbo.Transactions WHERE Transactions.AccountID = @AccountID \r\nUPDATE dbo.Accounts set Balance = @Balance where AccountID = @AccountID\r\nDELETE b FROM ReconTrans b \r\n  LEFT JOIN Transactions f ON f.ReconID = b.ReconID \r\n      WHERE f.ReconID IS NULL\r\n";
					CLoginHandler.CheckUserLogInDate();
					SqlCommand sqlCommand = new SqlCommand(insertValues, transaction.Connection, transaction);
					sqlCommand.CommandTimeout = 3600;
					sqlCommand.Parameters.AddWithValue("@AccountID", Convert.ToInt32(this.dtAccounts.Rows[i]["AccountID"]));
					// The balance is set to 0 before the export's inserts; the resulting balance
					// after export is left to CUpdateHandler.
					sqlCommand.Parameters.AddWithValue("@Balance", 0);
					sqlCommand.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error ResetBalance", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Replaces dtAccounts on each call. On failure the table stays empty, so the reset loop
		/// deletes nothing per account.
		/// </summary>
		private void ReadAccountsFromReconGroup(int intReconGroupID)
		{
			this.dtAccounts = new DataTable();
			try
			{
				string selectValues = "SELECT \r\n  Accounts.AccountID AS 'AccountID',\r\n  Accounts.ReconGroupID AS 'ReconGroupID'\r\nFROM dbo.Accounts\r\nWHERE\r\n  Accounts.ReconGroupID = @ReconGroupID";
				CLoginHandler.CheckUserLogInDate();
				SqlConnection selectConnection = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand selectCommand = new SqlCommand(selectValues, selectConnection);
				selectCommand.CommandTimeout = 3600;
				selectCommand.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
				selectConnection.Open();
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(selectCommand);
				sqlDataAdapter.Fill(this.dtAccounts);
				selectConnection.Close();
				sqlDataAdapter.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error ReadAccountsFromReconGroup", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Removes ReconTransHistoryOp rows for the group inside the caller's transaction, so they
		/// come back if the export rolls back. Its errors are shown and swallowed like the other
		/// reset steps.
		/// </summary>
		private void DeleteFromReconTransHistory(int intReconGroupID, SqlTransaction transaction)
		{
			try
			{
				string insertValues = "DELETE FROM ReconTransHistoryOp WHERE ReconGroupID = @ReconGroupID";
				CLoginHandler.CheckUserLogInDate();
				SqlCommand sqlCommand = new SqlCommand(insertValues, transaction.Connection, transaction);
				sqlCommand.CommandTimeout = 3600;
				sqlCommand.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
				sqlCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error DeleteFromReconTransHistory", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Captions come from the resource manager under keys made of the form name and control
		/// name. Value labels are not touched here, because GetBalance and GetTransactions fill
		/// them.
		/// </summary>
		private void SetupLang()
		{
			base.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_Text");
			this.radioButton1.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_radioButton1");
			this.radioButton2.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_radioButton2");
			this.checkBox1.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_checkBox1");
			this.toolStripLabel1.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_toolStripLabel1");
			this.toolStripLabel7.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_toolStripLabel7");
			this.toolStripLabel3.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_toolStripLabel3");
			this.toolStripLabel5.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_toolStripLabel5");
			this.button1.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_button1");
			this.button2.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_button2");
			this.label1.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_label1");
			this.toolStripLabel9.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_toolStripLabel9");
			this.toolStripLabel11.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_toolStripLabel11");
			this.toolStripLabel13.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_toolStripLabel13");
			this.checkBox2.Text = AppSetting.resourceManager.GetString("FExportTransToAccount_checkBox2");
		}

		/// <summary>
		/// Disposes the designer component container, if one was created, before the base form
		/// releases its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires the CheckedChanged, Click and Load handlers. The texts set
		/// here on captions and value labels are replaced on Load by SetupLang, GetBalance and
		/// GetTransactions.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FExportTransToAccount));
			this.groupBox1 = new GroupBox();
			this.panel2 = new Panel();
			this.toolStrip2 = new ToolStrip();
			this.toolStripLabel9 = new ToolStripLabel();
			this.toolStripLabel10 = new ToolStripLabel();
			this.toolStripLabel11 = new ToolStripLabel();
			this.toolStripLabel12 = new ToolStripLabel();
			this.toolStripLabel13 = new ToolStripLabel();
			this.toolStripLabel14 = new ToolStripLabel();
			this.checkBox2 = new CheckBox();
			this.checkBox1 = new CheckBox();
			this.button2 = new Button();
			this.button1 = new Button();
			this.label1 = new Label();
			this.panel1 = new Panel();
			this.toolStrip1 = new ToolStrip();
			this.toolStripLabel1 = new ToolStripLabel();
			this.toolStripLabel2 = new ToolStripLabel();
			this.toolStripLabel7 = new ToolStripLabel();
			this.toolStripLabel8 = new ToolStripLabel();
			this.toolStripLabel3 = new ToolStripLabel();
			this.toolStripLabel4 = new ToolStripLabel();
			this.toolStripLabel5 = new ToolStripLabel();
			this.toolStripLabel6 = new ToolStripLabel();
			this.radioButton2 = new RadioButton();
			this.radioButton1 = new RadioButton();
			this.groupBox1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			base.SuspendLayout();
			this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox1.Controls.Add(this.panel2);
			this.groupBox1.Controls.Add(this.checkBox2);
			this.groupBox1.Controls.Add(this.checkBox1);
			this.groupBox1.Controls.Add(this.button2);
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Controls.Add(this.radioButton2);
			this.groupBox1.Controls.Add(this.radioButton1);
			this.groupBox1.Location = new Point(12, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(710, 305);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.panel2.Controls.Add(this.toolStrip2);
			this.panel2.Location = new Point(20, 111);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(670, 30);
			this.panel2.TabIndex = 3;
			this.toolStrip2.BackColor = Color.White;
			this.toolStrip2.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new ToolStripItem[]
			{
				this.toolStripLabel9,
				this.toolStripLabel10,
				this.toolStripLabel11,
				this.toolStripLabel12,
				this.toolStripLabel13,
				this.toolStripLabel14
			});
			this.toolStrip2.Location = new Point(0, 0);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new Size(670, 25);
			this.toolStrip2.TabIndex = 0;
			this.toolStrip2.Text = "toolStrip2";
			this.toolStripLabel9.BackColor = Color.White;
			this.toolStripLabel9.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.toolStripLabel9.Name = "toolStripLabel9";
			this.toolStripLabel9.Size = new Size(48, 22);
			this.toolStripLabel9.Text = "Entity:";
			this.toolStripLabel10.Name = "toolStripLabel10";
			this.toolStripLabel10.Size = new Size(74, 22);
			this.toolStripLabel10.Text = "Company 1";
			this.toolStripLabel11.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.toolStripLabel11.Margin = new Padding(15, 1, 0, 2);
			this.toolStripLabel11.Name = "toolStripLabel11";
			this.toolStripLabel11.Size = new Size(95, 22);
			this.toolStripLabel11.Text = "Recon. Group:";
			this.toolStripLabel12.Name = "toolStripLabel12";
			this.toolStripLabel12.Size = new Size(36, 22);
			this.toolStripLabel12.Text = "1930";
			this.toolStripLabel13.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.toolStripLabel13.Margin = new Padding(15, 1, 0, 2);
			this.toolStripLabel13.Name = "toolStripLabel13";
			this.toolStripLabel13.Size = new Size(62, 22);
			this.toolStripLabel13.Text = "Account:";
			this.toolStripLabel14.Name = "toolStripLabel14";
			this.toolStripLabel14.Size = new Size(71, 22);
			this.toolStripLabel14.Text = "678876868";
			this.checkBox2.AutoSize = true;
			this.checkBox2.Location = new Point(20, 203);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new Size(334, 17);
			this.checkBox2.TabIndex = 7;
			this.checkBox2.Text = "Reset balance and delete all transactions for receipt recon. group";
			this.checkBox2.UseVisualStyleBackColor = true;
			this.checkBox2.CheckedChanged += new EventHandler(this.checkBox2_CheckedChanged);
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new Point(251, 41);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new Size(90, 17);
			this.checkBox1.TabIndex = 6;
			this.checkBox1.Text = "Reverse Sign";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			this.button2.Location = new Point(456, 250);
			this.button2.Name = "button2";
			this.button2.Size = new Size(100, 27);
			this.button2.TabIndex = 5;
			this.button2.Text = "Cancel";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new EventHandler(this.button2_Click);
			this.button1.Location = new Point(590, 250);
			this.button1.Name = "button1";
			this.button1.Size = new Size(100, 27);
			this.button1.TabIndex = 4;
			this.button1.Text = "Export";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label1.Location = new Point(17, 87);
			this.label1.Name = "label1";
			this.label1.Size = new Size(154, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Update Account 1988";
			this.panel1.Controls.Add(this.toolStrip1);
			this.panel1.Location = new Point(20, 145);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(670, 30);
			this.panel1.TabIndex = 2;
			this.toolStrip1.BackColor = Color.White;
			this.toolStrip1.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.toolStripLabel1,
				this.toolStripLabel2,
				this.toolStripLabel7,
				this.toolStripLabel8,
				this.toolStripLabel3,
				this.toolStripLabel4,
				this.toolStripLabel5,
				this.toolStripLabel6
			});
			this.toolStrip1.Location = new Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new Size(670, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			this.toolStripLabel1.BackColor = Color.White;
			this.toolStripLabel1.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new Size(39, 22);
			this.toolStripLabel1.Text = "Sum:";
			this.toolStripLabel2.Name = "toolStripLabel2";
			this.toolStripLabel2.Size = new Size(53, 22);
			this.toolStripLabel2.Text = "1000,00";
			this.toolStripLabel7.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.toolStripLabel7.Margin = new Padding(15, 1, 0, 2);
			this.toolStripLabel7.Name = "toolStripLabel7";
			this.toolStripLabel7.Size = new Size(46, 22);
			this.toolStripLabel7.Text = "Trans:";
			this.toolStripLabel8.Name = "toolStripLabel8";
			this.toolStripLabel8.Size = new Size(29, 22);
			this.toolStripLabel8.Text = "100";
			this.toolStripLabel3.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.toolStripLabel3.Margin = new Padding(15, 1, 0, 2);
			this.toolStripLabel3.Name = "toolStripLabel3";
			this.toolStripLabel3.Size = new Size(59, 22);
			this.toolStripLabel3.Text = "Balance:";
			this.toolStripLabel4.Name = "toolStripLabel4";
			this.toolStripLabel4.Size = new Size(64, 22);
			this.toolStripLabel4.Text = "10 000,00";
			this.toolStripLabel5.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.toolStripLabel5.Margin = new Padding(15, 1, 0, 2);
			this.toolStripLabel5.Name = "toolStripLabel5";
			this.toolStripLabel5.Size = new Size(90, 22);
			this.toolStripLabel5.Text = "New Balance:";
			this.toolStripLabel6.Name = "toolStripLabel6";
			this.toolStripLabel6.Size = new Size(64, 22);
			this.toolStripLabel6.Text = "11 000,00";
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new Point(124, 40);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new Size(68, 17);
			this.radioButton2.TabIndex = 1;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "Checked";
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton2.CheckedChanged += new EventHandler(this.radioButton2_CheckedChanged);
			this.radioButton1.AutoSize = true;
			this.radioButton1.Location = new Point(20, 40);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new Size(36, 17);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "All";
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton1.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
			base.AutoScaleMode = AutoScaleMode.None;
			base.ClientSize = new Size(734, 320);
			base.Controls.Add(this.groupBox1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.Name = "FExportTransToAccount";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Export To Account";
			base.Load += new EventHandler(this.FExportTransToAccount_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// A system-style renderer whose border override draws nothing; Load assigns a separate
		/// instance to each toolstrip.
		/// </summary>
		public class MySR : ToolStripSystemRenderer
		{
			public MySR()
			{
			}

			/// <summary>
			/// Leaving this empty, without calling base, is what removes the toolstrip's bottom
			/// border line.
			/// </summary>
			protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
			{
			}
		}
	}
}
