/*
 * Lets the user find stored transactions whose personal-data fields contain a search text, and
 * overwrite those fields in the database with an audit marker. Typing enables the search button,
 * and a confirmed search runs GetPersonalData on searchBackgroundWorker. Its completion handler
 * binds the resulting DataTable to the grid and applies the text as a find filter. The
 * filter-change handler keeps the count label and the anonymize button in step with the visible
 * rows. Anonymizing runs on anonymizeWorker: it walks the visible rows and writes the marker
 * through CReconcileGrid over the shared static connection scUpdateCell. Its completion handler
 * writes an audit entry and closes the form, and updateDialog is opened by each starter and closed
 * by the matching completion handler.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using MiteVio;
using EvvaFen.BusinessLogic.AuditLogHelper;
using EvvaFen.Properties;
using EvvaFen.Storage;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using EvvaFen.GUI.Util;
using static EvvaFen.BusinessLogic.AuditLogHelper.CAuditLogHelper;

namespace EvvaFen.GUI
{
	/// <summary>
	/// Anonymization of database entries.
	/// </summary>
	public partial class FAnonymization : Form
	{
		// Update dialog
		private FUpdateDialog updateDialog = null;
		/// <summary>
		/// Marker built in AnonymizeWorker_DoWork and read back by the completion handler for the
		/// audit entry.
		/// </summary>
		private string _auditLogAnonymizeString = null;
		/// <summary>
		/// Visible row count captured at the start of a run; used only as the "of M" part of the
		/// progress text.
		/// </summary>
		private int _nrOfTransToBeAffected = 0;
		/// <summary>
		/// Counts field writes, not rows. For example, 3 visible rows where one row matches in two
		/// fields gives 4, which can exceed _nrOfTransToBeAffected.
		/// </summary>
		private int _nrOfTransAffected = 0;

#region General Form
		
		public FAnonymization()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Form load
		/// </summary>
		private void FAnonymization_Load(object sender, System.EventArgs e)
		{
			mainToolStrip.Renderer = new CustomToolStripRenderer();

			// Use the field name for the column header
			foreach( GridColumn gc in dataView.Columns )
			{
				// Overrides the designer captions, so a caption such as "Date" is shown as
				// "Date1".
				gc.Caption = gc.FieldName;
			}
			ActiveControl = searchCriteriaTextBox.Control;
			// Mono lays the box out at its text box's preferred width, which follows the (empty) text.
			searchCriteriaTextBox.TextBox.MinimumSize = new System.Drawing.Size(300, 0);
			// The grid stays disabled until a search returns at least one row.
			dataGrid.Enabled = false;
			SetupLang();
		}

		private void SetupLang()
		{
			Text = AppSetting.resourceManager.GetString("FAnonymization_title");
			searchCriteriaLabel.Text = AppSetting.resourceManager.GetString("FAnonymization_searchCriteriaLabel");
			includeOpenTransactionsButton.Text = AppSetting.resourceManager.GetString("FAnonymization_includeOpenTransactionsButton");
			searchButton.Text = AppSetting.resourceManager.GetString("FAnonymization_searchButton");
			anonymizeButton.Text = AppSetting.resourceManager.GetString("FAnonymization_anonymizeButton");
			closeButton.Text = AppSetting.resourceManager.GetString("FAnonymization_closeButton");
			countCaptionLabel.Text = AppSetting.resourceManager.GetString("FAnonymization_countCaptionLabel");
		}

		#endregion General Form

		#region searchBackgroundWorker
		private void SearchButton_Click(object sender, System.EventArgs e)
		{
			// "$searchCriteria" in the resource text is replaced with the typed criteria before
			// the user is asked to confirm.
			if (MessageBox.Show(AppSetting.resourceManager.GetString("FAnonymization_searchDialog").Replace("$searchCriteria", searchCriteriaTextBox.Text),
				this.Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}

			// Show the update dialog
			updateDialog = new FUpdateDialog(AppSetting.resourceManager.GetString("FAnonymization_searching"),
				FUpdateDialog.UpdateDialogTypes.Pacman);
			
			// Bind the result to the grid
			dataGrid.DataSource = null;
			// Clears the previous result so a failed or empty search leaves nothing stale on
			// screen.
			countLabel.Text = "0";

			// Run the search thread
			searchBackgroundWorker.RunWorkerAsync();
			// ShowDialog blocks until the completion handler closes the dialog, so the worker must
			// be started first.
			updateDialog.ShowDialog(this);
		}

		private void SearchBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			CTransactionStore baseStore = new CTransactionStore();

			DataTable transactions = baseStore.GetPersonalData(searchCriteriaTextBox.Text, includeOpenTransactionsButton.Checked, true);

			// Handed to SearchBackgroundWorker_RunWorkerCompleted as e.Result.
			e.Result = transactions;
		}

		/// <summary>
		/// Search background worker finished function.
		/// </summary>
		private void SearchBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Reading e.Result when the worker threw would raise an exception, so the error is
			// checked first.
			DataTable transactions = e.Error == null ? e.Result as DataTable : null;
			updateDialog.Close();
			updateDialog = null;

			// Check the data
			if (transactions == null || transactions.Rows.Count == 0)
			{
				// The same box serves both a failed search (exception text) and an empty one
				// (resource text).
				MessageBox.Show(e.Error != null ? e.Error.Message : AppSetting.resourceManager.GetString("FAnonymize_nothingFound"),this.Text, MessageBoxButtons.OK);
				dataGrid.DataSource = null;
				dataGrid.Enabled = false;
				return;
			}

			// Show the result in the grid
			dataGrid.Enabled = true;
			// The quoted find text that follows makes the find panel match the whole phrase.
			// RowCount and GetDataRow then see only the rows the find filter keeps, and the
			// anonymize loop works on that set.
			dataGrid.DataSource = transactions;

			// Insert magic words for highlights
			dataView.FindFilterText = '"' + searchCriteriaTextBox.Text + '"';
		}
		#endregion

		#region Grid handling

		private void DataView_ColumnFilterChanged(object sender, EventArgs e)
		{
			// RowCount reflects the rows left after filtering, which is the set the anonymize run
			// will process.
			countLabel.Text = dataView.RowCount.ToString();
			// Disable the anonymize button if we have zero rows
			if (dataView.RowCount == 0)
			{
				anonymizeButton.Enabled = false;
			}
			else
			{
				anonymizeButton.Enabled = true;
			}
		}
#endregion

		#region anonymizeWorker
		private void AnonymizeButton_Click(object sender, EventArgs e)
		{
			// The dialog fills in the row count and the criteria, and defaults to the second
			// button, so pressing Enter does not confirm.
			if (MessageBox.Show(AppSetting.resourceManager.GetString("FAnonymization_anonymizeDialog")
				.Replace("$count", dataView.RowCount.ToString())
				.Replace("$searchCriteria", searchCriteriaTextBox.Text),
				this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Information,
				MessageBoxDefaultButton.Button2) != DialogResult.Yes)
			{
				return;
			}

			// Disable the form
			mainToolStrip.Enabled = false;
			// Locks the toolbar and the grid so the criteria and the filter the worker reads
			// cannot change during the run.
			dataGrid.Enabled = false;

			// Show the update dialog
			updateDialog = new FUpdateDialog(AppSetting.resourceManager.GetString("FAnonymization_anonymizing"),
				FUpdateDialog.UpdateDialogTypes.Pacman);

			// Start the anonymize function
			anonymizeWorker.WorkerReportsProgress = true;
			// ReportProgress throws InvalidOperationException unless WorkerReportsProgress was set
			// to true beforehand.
			anonymizeWorker.RunWorkerAsync();
			// Shown modeless, unlike the search dialog, and closed by
			// AnonymizeWorker_RunWorkerCompleted.
			updateDialog?.Show(this);
		}

		/// <summary>
		/// Anonymize all GDPR fields that contains the string.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AnonymizeWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			_nrOfTransToBeAffected = dataView.RowCount;
			_nrOfTransAffected = 0;

			// A fresh GUID makes each run's marker distinct even for the same user on the same
			// day.
			Guid webID = Guid.NewGuid();
			// The marker has the form "Anonymized <yyyyMMdd> <first name> <last name> <guid>".
			string auditLogAnonymizeString = $"Anonymized {DateTime.Now:yyyyMMdd} {AppSetting.userCredentials.UserInfo.FirstName} {AppSetting.userCredentials.UserInfo.LastName} {webID.ToString()}";
			_auditLogAnonymizeString = auditLogAnonymizeString;
			
			// Get the GDPR field names from CTransactionStore
			string[] fieldNames = CTransactionStore.GDPRFields;
			// Create a local connection to SQL Server.
			CReconcileGrid.scUpdateCell = new SqlConnection(AppSetting.strConnectionString);
			// CReconcileGrid.WriteCellContent and WriteCellContentHistory use this static
			// connection, so it is opened before the loop and closed after it.
			CReconcileGrid.scUpdateCell.Open();
			
			// Itererate the loop from datarows
			for (int i=0;i<dataView.RowCount;i++)
			{
				// Indexes 0..RowCount-1 address visible rows only, so rows hidden by the filter
				// are not touched.
				DataRow dr = dataView.GetDataRow(i);

				// Itererate the fieldNames
				foreach( string fieldName in fieldNames )
				{
					// Check field value for a match
					if( CheckIfMatching( dr[fieldName].ToString() ) )
					{
						// Update the database field. By setting a message and the anonymize string.
						if( dr["TransID"] != DBNull.Value )
						{
							// TransID takes precedence, and TransHistoryID is used only when
							// TransID is null. When both are null the field is skipped and not
							// counted.
							CReconcileGrid.WriteCellContent( fieldName, Convert.ToInt64( dr["TransID"] ), auditLogAnonymizeString );
							_nrOfTransAffected++;
							// The handler ignores the value passed here and reads
							// _nrOfTransAffected itself.
							anonymizeWorker.ReportProgress(_nrOfTransAffected);
						}
						else if( dr["TransHistoryID"] != DBNull.Value )
						{
							CReconcileGrid.WriteCellContentHistory( fieldName, Convert.ToInt64( dr["TransHistoryID"] ), auditLogAnonymizeString );
							_nrOfTransAffected++;
							anonymizeWorker.ReportProgress(_nrOfTransAffected);
						}
					}
				}
			}

			CReconcileGrid.scUpdateCell.Close();
		}

		private bool CheckIfMatching( string stringToMatch )
		{
			// A case-insensitive substring test. A DBNull field gives "", which never matches,
			// because the search button needs non-empty text.
			return stringToMatch.ToLower().Contains( searchCriteriaTextBox.Text.ToLower() );
		}

		private void AnonymizeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The dialog is closed before any message box, so the message box is not hidden behind
			// it.
			updateDialog.Close();
			updateDialog = null;

			// Do the anonymize audit log
			AuditLog.CreateLogEntry(
				AuditLog.EntryTypesPk.General_Operation_Performed,
				new
				{
					OperationType = OperationTypes.Anonymization_Performed,
					NrOfTransactions = _nrOfTransAffected,
					AnonymizeString = _auditLogAnonymizeString
				}
				);

			// The audit entry above is written even after an error, recording the writes completed
			// before the failure.
			if (e.Error != null)
			{
				MessageBox.Show(e.Error.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				MessageBox.Show(AppSetting.resourceManager.GetString("FAnonymization_anonymizationDone"), this.Text,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			
			// Enable the form
			mainToolStrip.Enabled = true;
			dataGrid.Enabled = true;
			// IsBusy is already false when RunWorkerCompleted runs, so FAnonymization_FormClosing
			// lets this close go through.
			Close();
		}

		#endregion

		#region Search criteria boxe
		private void SearchCriteriaTextBox_TextChanged(object sender, EventArgs e)
		{
			// An empty criteria would match every field, so searching is allowed only with text.
			if( searchCriteriaTextBox.Text != string.Empty )
			{
				searchButton.Enabled = true;
			}
			else
			{
				searchButton.Enabled = false;
			}
		}
		private void SearchCriteriaTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// PerformClick goes through SearchButton_Click, which still asks for confirmation.
			if (e.KeyData == Keys.Return && searchButton.Enabled)
			{
				searchButton.PerformClick();
			}
		}
		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		#endregion
		private void IncludeOpenTransactionsButton_CheckedChanged(object sender, EventArgs e)
		{
			// The icon swaps between a check mark and an x mark to show the toggle state.
			includeOpenTransactionsButton.Image = includeOpenTransactionsButton.Checked ? Resources.check_mark_8_16 : Resources.x_mark_5_16;
		}

		private void FAnonymization_FormClosing(object sender, FormClosingEventArgs e)
		{
			// We must prevent closing when the worker thread is running.
			if( anonymizeWorker.IsBusy)
			{
				// Cancels any close, including the Close button, while rows are being written.
				e.Cancel = true;
			}
		}

		private void anonymizeWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Produces text like "<anonymizing> 4 <of> 3", since the first number counts field
			// writes and the second counts rows.
			updateDialog.UpdateProgressMessage(AppSetting.resourceManager.GetString("FAnonymization_anonymizing") + " " +
				_nrOfTransAffected.ToString() + " " + AppSetting.resourceManager.GetString("FAnonymization_anonymizing_of") + " " + _nrOfTransToBeAffected.ToString());
		}
	}
}
