/*
 * A borderless form where the user picks users, entry types and an optional date range, then runs
 * an audit log search on a BackgroundWorker and hands the results to an IEntryViewer. On load, and
 * from the data source button, it shows a connection dialog and then reloads both checklists. Each
 * checklist is bound to a list of CheckedItem objects that keep the checked state. The text
 * filters rebind a filtered subset and reapply the checks from those objects, so selections
 * survive filtering. Loading disables both buttons while a search runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AuditLogViewer.Persistence;
using MiteVio;
using static MiteVio.AuditLog;

namespace AuditLogViewer.UI
{
    public partial class SearchCriteriaView : Form
    {
        /// <summary>
        /// Searches read the checked state from these objects, not from the list boxes, whose items
        /// may be filtered. SetupUserList replaces UserList, so it has a setter.
        /// </summary>
        private List<CheckedItem> EntryTypeList { get; }= new List<CheckedItem>();
        private List<CheckedItem> UserList { get; set; } = new List<CheckedItem>();
        private IEntryViewer EntryViewer { get; }
        private IDataSourceViewer DataSourceViewer { get; }

        public SearchCriteriaView(IEntryViewer entryViewer, IDataSourceViewer dataSourceViewer)
        {
            InitializeComponent();
            EntryViewer = entryViewer;
            DataSourceViewer = dataSourceViewer;
        }

        /// <summary>
        /// If the first connection dialog is not confirmed with OK, the application exits.
        /// </summary>
        private void SearchCriteriaView_Load(object sender, EventArgs e)
        {
            Loading(false);
            if (!ChangeDatabase())
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// The return value only reports OK. Both lists are rebuilt whenever a connection string is
        /// set afterwards, even after a cancelled dialog, and that clears any checked items.
        /// </summary>
        private bool ChangeDatabase()
        {
            var result = true;
            if (AppSettings.IsSaasBuild)
            {
                var registerDatabaseConnectionView = new RegisterDatabaseConnection(EntryViewer, DataSourceViewer);
                registerDatabaseConnectionView.ShowDialog();
                result = registerDatabaseConnectionView.Result == DialogResult.OK;
            }
            else
            {
                var useMoreCriteria = new DatabaseConnection(EntryViewer, DataSourceViewer);
                useMoreCriteria.ShowDialog();
                result = useMoreCriteria.Result == DialogResult.OK;
            }

            if (AuditLogReader.ConnectionString == null 
                || AuditLogReader.ConnectionString.Equals(string.Empty))
            {
                // With no connection string, search stays disabled and both lists keep their
                // previous contents.
                searchButton.Enabled = false;
            }
            else
            {
                searchButton.Enabled = true;
                SetupEntryTypeList();
                SetupUserList();
            }

            return result;
        }

        private void SetupEntryTypeList()
        {
            Type entryTypeEnum;
            // The Konto application uses EntryTypesPk; any other value uses EntryTypesPb.
            switch (AuditLogReader.Application)
            {
                case AuditLogReader.Applications.Konto:
                    entryTypeEnum = typeof(EntryTypesPk);
                    break;
                default:
                    entryTypeEnum = typeof(EntryTypesPb);
                    break;
            }

            EntryTypeList.Clear();
            foreach (var value in Enum.GetValues(entryTypeEnum))
            {
                EntryTypeList.Add(new CheckedItem(value));
            }

            entryTypeFilter.Text = string.Empty;

            // Setting the source to null first forces a rebind, since assigning the same list
            // instance again would not refresh the items.
            entryTypesListBox.DataSource = null;
            entryTypesListBox.DataSource = EntryTypeList;
        }

        private void SetupUserList()
        {
            try
            {
                userListFilter.Text = string.Empty;
                // A failed query, or a null result from GetUserList, ends in the catch below and
                // leaves the previous UserList in place.
                UserList = UserPersistence.GetUserList().ConvertAll(x => new CheckedItem(x));
                userListBox.DataSource = null;
                userListBox.DataSource = UserList;
            }
            catch (Exception exception)
            {
                MessageBox.Show($"Database error: {exception.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static DateTime ConvertDateTimeToStartOfDay(DateTime time)
        {
            return time.Date;
        }

        private static DateTime ConvertDateTimeToEndOfDay(DateTime time)
        {
            // Midnight of the next day minus 3 ms, so 14:20 gives 23:59:59.997 of the same day.
            // That value stays within the day even in SQL Server datetime, which would round .999
            // up to the next day.
            return time.Date.AddDays(1).AddMilliseconds(-3);
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            var searchCriteria = new SearchCriteria();

            if (useFromTimeCheckBox.Checked)
            {
                // The local day bounds are converted to UTC, so at UTC+2 a from-date starts at
                // 22:00 UTC on the day before.
                searchCriteria.DateFromUtc = ConvertDateTimeToStartOfDay(dateFrom.Value).ToUniversalTime();
            }

            if (useToTimeCheckBox.Checked)
            {
                searchCriteria.DateToUtc = ConvertDateTimeToEndOfDay(dateTo.Value).ToUniversalTime();
            }

            // With nothing checked, the field is left unset. Only the two named applications get
            // an entry type filter.
            if (EntryTypeList.Exists(x => x.IsChecked))
            {
                switch (AuditLogReader.Application)
                {
                    case AuditLogReader.Applications.Konto:
                        searchCriteria.EntryTypesPk = EntryTypeList.FindAll(x => x.IsChecked).ConvertAll(x => (EntryTypesPk)x.Item).ToList();
                        break;

                    case AuditLogReader.Applications.Bokslut:
                        searchCriteria.EntryTypesPb = EntryTypeList.FindAll(x => x.IsChecked).ConvertAll(x => (EntryTypesPb)x.Item).ToList();
                        break;
                }
            }

            if (UserList.Exists(x => x.IsChecked))
            {
                // These items hold the User objects that SetupUserList bound.
                searchCriteria.UserIds = UserList.FindAll(x => x.IsChecked).ConvertAll(x => ((AuditLogViewer.Entities.User)x.Item).Id);
            }

            // Loading(true) disables Search before the worker starts, so RunWorkerAsync is not
            // called while a search is still busy; it would throw then.
            Loading(true);
            EntryViewer.ClearEntriesList();
            readEntriesWorker.RunWorkerAsync(searchCriteria);
        }

        private void DateFrom_ValueChanged(object sender, EventArgs e)
        {
            // Picking a date ticks its checkbox; unticking the checkbox leaves the date unused.
            useFromTimeCheckBox.Checked = true;
        }

        private void DateTo_ValueChanged(object sender, EventArgs e)
        {
            useToTimeCheckBox.Checked = true;
        }

        private void DataConnectionButton_Click(object sender, EventArgs e)
        {
            // The old results belong to the previous source, so they are cleared before switching.
            EntryViewer.ClearEntriesList();
            ChangeDatabase();
        }

        private void Loading(bool show)
        {
            loadingLabel.Visible = show;
            loadingPicture.Visible = show;
            searchButton.Enabled = !show;
            dataConnectionButton.Enabled = !show;
        }

        private void ReadEntriesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread and touches no controls. An argument that is not a
            // SearchCriteria gives a null result.
            var searchCriteria = e.Argument as SearchCriteria;
            if (searchCriteria == null)
            {
                e.Result = null;
                return;
            }

            e.Result = AuditLogReader.GetMatchingEntries(searchCriteria);
        }

        private void ReadEntriesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. Loading(false) is called on every path, so the buttons are
            // always re-enabled.
            if (e.Error != null)
            {
                Loading(false);
                MessageBox.Show($"Database error: {e.Error.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A null or unexpected result ends loading without calling the viewer, so the list
            // cleared before the search stays empty.
            if (!(e.Result is List<Entry> newEntries))
            {
                Loading(false);
                return;
            }

            EntryViewer.NewEntriesList(newEntries);
            Loading(false);
        }

        private void entryTypeFilter_TextChanged(object sender, EventArgs e)
        {
            // Matches a case-insensitive substring of each item's text, and an empty filter
            // matches everything. Binding a new list drops the box's checks, which the sync below
            // restores.
            entryTypesListBox.DataSource = EntryTypeList.FindAll(x => x.ToString().ToLower().Contains(entryTypeFilter.Text.ToLower()));
            SyncCheckedListBox(entryTypesListBox);
        }

        private void userListFilter_TextChanged(object sender, EventArgs e)
        {
            userListBox.DataSource = UserList.FindAll(x => x.ToString().ToLower().Contains(userListFilter.Text.ToLower()));
            SyncCheckedListBox(userListBox);
        }

        /// <summary>
        /// SetItemChecked raises ItemCheck, which writes the same state back into each CheckedItem.
        /// </summary>
        private void SyncCheckedListBox(CheckedListBox listBox)
        {
            for (var x = 0; x < listBox.Items.Count; x++)
            {
                var checkedItem = (CheckedItem) listBox.Items[x];
                listBox.SetItemChecked(x, checkedItem.IsChecked);
            }
        }

        /// <summary>
        /// ItemCheck fires before the check changes, so e.NewValue is stored. The filtered item is
        /// the same object as in the full list, so the state is shared.
        /// </summary>
        private void entryTypesListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ((CheckedItem) entryTypesListBox.Items[e.Index]).IsChecked = e.NewValue == CheckState.Checked;
        }

        private void userListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ((CheckedItem) userListBox.Items[e.Index]).IsChecked = e.NewValue == CheckState.Checked;
        }
    }
}
