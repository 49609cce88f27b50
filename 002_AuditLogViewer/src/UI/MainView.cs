/*
 * Hosts a SearchCriteriaView inside the search panel and passes itself to it as both the entry
 * viewer and the data source viewer, so the search view pushes its results and data source text
 * back into this form. Entries from a search or from an opened file go through ShowEntries.
 * ShowEntries replaces the Entries list, rebinds the grid and refreshes the JSON pane for the
 * current row. Saving writes that same Entries list, so it writes whatever the grid shows at that
 * moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AuditLogViewer.Persistence;
using AuditLogViewer.UI.Renderers;
using MiteVio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AuditLogViewer.UI
{
    /// <summary>
    /// The main window: the search panel on top, the entries found below it and the JSON of the
    /// selected entry beside them.
    /// </summary>
    public partial class MainView : Form, IEntryViewer, IDataSourceViewer
    {
        private const string FileFilter = "JSON files (*.json)|*.json|All files (*.*)|*.*";
        private List<Entry> Entries { get; set; } = new List<Entry>();
        private SearchCriteriaView SearchView { get; }

        public MainView()
        {
            InitializeComponent();
            // The grid's columns come from the designer; without this, binding a List<Entry> would
            // add a column for each public property of Entry.
            entriesGridView.AutoGenerateColumns = false;
            menuStrip.Renderer = new CustomToolStripRenderer();
            // MainView implements both interfaces, so it is passed twice; TopLevel must be false
            // because WinForms refuses to add a top-level form to another control's Controls.
            SearchView = new SearchCriteriaView(this, this)
            {
                TopLevel = false,
                Dock = DockStyle.Fill,
            };
            searchPanel.Controls.Add(SearchView);
        }

        private void MainView_Shown(object sender, EventArgs e)
        {
            // Showing the search view raises its Load, which asks for the data source.
            SearchView.Show();
        }

        public void SetDataSource(string dataSource)
        {
            dataSourceLabel.Text = $"Data source: {dataSource}";
        }

        public void NewEntriesList(IEnumerable<Entry> entries)
        {
            ShowEntries(entries.ToList(), $"{entries.Count()} entries found");
        }

        public void ClearEntriesList()
        {
            ShowEntries(new List<Entry>(), string.Empty);
        }

        private void ShowEntries(List<Entry> entries, string description)
        {
            Entries = entries;
            // Clearing DataSource first makes the grid drop its old binding and rebuild its rows.
            entriesGridView.DataSource = null;
            entriesGridView.DataSource = Entries;
            entriesLabel.Text = description;
            // After rebinding, CurrentRow is the first row, or null for an empty list, so the JSON
            // pane always matches the new list and is cleared when nothing was found.
            ShowSelectedEntry();
        }

        private void ShowSelectedEntry()
        {
            // CurrentRow is null when the grid has no rows; the as cast also yields null for any
            // bound item that is not an Entry.
            var entry = entriesGridView.CurrentRow?.DataBoundItem as Entry;
            jsonTextBox.Text = entry == null ? string.Empty : FormatJson(entry.JsonData);
        }

        /// <summary>
        /// Indents the JSON; text that is not JSON is shown as it is.
        /// </summary>
        private static string FormatJson(string json)
        {
            // For example '{"a":1}' comes back spread over three indented lines, while "abc" fails
            // to parse and is returned unchanged.
            try
            {
                return JToken.Parse(json).ToString(Formatting.Indented).Replace("\n", Environment.NewLine);
            }
            catch (JsonReaderException)
            {
                return json;
            }
        }

        private void EntriesGridView_SelectionChanged(object sender, EventArgs e)
        {
            ShowSelectedEntry();
        }

        private void SaveResultsMenuItem_Click(object sender, EventArgs e)
        {
            // DefaultExt adds ".json" when the user types a name without an extension.
            using (var dialog = new SaveFileDialog { Filter = FileFilter, DefaultExt = "json" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    // Entries is written whether it came from a search or an opened file; an empty
                    // list is written too.
                    new JSonEntryFile(dialog.FileName).WriteEntitiesToFile(Entries);
                }
                catch (Exception exception)
                {
                    MessageBox.Show($"Could not save the results to {dialog.FileName}: {exception.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void OpenResultsMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = FileFilter })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Null stands for both an unrecognised file (the swallowed JsonException) and a
                // reader that returns null; both lead to the single message below.
                IEnumerable<Entry> entries = null;
                // JsonException must be caught before Exception, because the more general clause
                // would otherwise catch it first.
                try
                {
                    entries = new JSonEntryFile(dialog.FileName).ReadEntitiesFromFile();
                }
                catch (JsonException)
                {
                    // JSON, but not a list of entries: reported below.
                }
                catch (Exception exception)
                {
                    MessageBox.Show($"Could not open {dialog.FileName}: {exception.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (entries == null)
                {
                    MessageBox.Show($"{dialog.FileName} holds no saved results.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The description names only the file, for example "3 entries from audit.json".
                ShowEntries(entries.ToList(), $"{entries.Count()} entries from {Path.GetFileName(dialog.FileName)}");
            }
        }
    }
}
