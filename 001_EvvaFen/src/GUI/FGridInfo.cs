/*
 * A Form that shows five summary values in a label and a per-account sums table in a grid. Built
 * with docked true and a host, it becomes a borderless child filling that host and is shown at
 * once. Otherwise it stays a separate tool window the caller shows and places. Each property
 * setter rebuilds the whole label. Each new GridSource triggers DataBindingComplete, which hides
 * the Count column and formats Sum.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// The open-transactions tab's summary: recon group, row count, the checked rows' count and
    /// sum, and the sum per account. Docked in the main window for the tab in front, or a small
    /// window beside a popped-out tab's info button.
    /// </summary>
    public class FGridInfo : Form
    {
        private readonly Label labelInfo = new Label();
        private readonly DataGridView gridSums = new DataGridView();
        /// <summary>
        /// Starts empty rather than null so the label text starts with nothing before the first
        /// line break. The label stays blank until a property setter runs.
        /// </summary>
        private string reconGroup = "";
        private bool showReconciled;
        private int rowCount;
        private int markedCount;
        private decimal markedSum;

        /// <param name="docked">True when shown inside host, false for a separate window.</param>
        public FGridInfo(bool docked, Control host)
        {
            FormBorderStyle = docked ? FormBorderStyle.None : FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            // Manual placement lets RelativeLocation put a separate window where the caller wants
            // it.
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(260, 200);
            BackColor = AppSetting.colorBackground;

            labelInfo.Dock = DockStyle.Top;
            labelInfo.Height = 70;
            labelInfo.Font = AppSetting.fontStandard;

            gridSums.Dock = DockStyle.Fill;
            gridSums.ReadOnly = true;
            gridSums.AllowUserToAddRows = false;
            gridSums.RowHeadersVisible = false;
            gridSums.BackgroundColor = AppSetting.colorBackground;
            gridSums.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            CAppFunctions.DataGridViewStandard(gridSums, true);
            gridSums.DataBindingComplete += (s, e) =>
            {
                // The column check skips tables without a Count column, such as a null source;
                // when Count is present, a Sum column is expected too.
                if (gridSums.Columns.Contains("Count"))
                {
                    gridSums.Columns["Count"].Visible = false;
                    gridSums.Columns["Sum"].DefaultCellStyle.Format = "N2";
                }
            };

            // The Fill grid is added before the top-docked label so it takes only the space under
            // the label.
            Controls.Add(gridSums);
            Controls.Add(labelInfo);

            // With docked true but no host, the form is not placed or shown here.
            if (docked && host != null)
            {
                // A Form must stop being top-level before it can be added to another control's
                // Controls.
                TopLevel = false;
                Dock = DockStyle.Fill;
                host.Controls.Add(this);
                Show();
            }
        }

        /// <summary>Screen point the window is shown at when it is not docked.</summary>
        public Point RelativeLocation
        {
            get => Location;
            set => Location = value;
        }

        /// <summary>
        /// Each setter calls ShowInfo with no equality check, so setting all five values rebuilds
        /// the label five times.
        /// </summary>
        public string ReconGroup { get => reconGroup; set { reconGroup = value; ShowInfo(); } }
        public bool ShowReconciled { get => showReconciled; set { showReconciled = value; ShowInfo(); } }
        public int RowCount { get => rowCount; set { rowCount = value; ShowInfo(); } }
        public int MarkedCount { get => markedCount; set { markedCount = value; ShowInfo(); } }
        public decimal MarkedSum { get => markedSum; set { markedSum = value; ShowInfo(); } }

        public DataTable GridSource
        {
            get => gridSums.DataSource as DataTable;
            set => gridSums.DataSource = value;
        }

        public void ClearSelection()
        {
            gridSums.ClearSelection();
        }

        private void ShowInfo()
        {
            // Example: group "1200", ShowReconciled true, 5 rows, 2 marked, sum 1234.5 gives four
            // lines: "1200 (<checkbox text>)", "<Rows>: 5", "<Marked>: 2" and "<Sum>: 1,234.50" in
            // an English culture, since N2 follows the current culture.
            labelInfo.Text = reconGroup + (showReconciled ? " (" + AppSetting.resourceManager.GetString("FMain_checkBox1") + ")" : "") + "\r\n"
                + AppSetting.resourceManager.GetString("FGridInfo_Rows") + ": " + rowCount + "\r\n"
                + AppSetting.resourceManager.GetString("FGridInfo_Marked") + ": " + markedCount + "\r\n"
                + AppSetting.resourceManager.GetString("FGridInfo_Sum") + ": " + markedSum.ToString("N2");
        }
    }
}
