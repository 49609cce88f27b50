/*
 * The dialog builds its controls in code. The constructor lays them out, then SetupLang sets their
 * texts, LoadFilterSettings copies the static FColumnsSettings.strFilterSettings into them, and
 * EnablePositions decides which are usable. Because the string is read inside the constructor, the
 * caller must set it before creating the form. The caller reads the result after ShowDialog
 * returns. The OK button's DialogResult closes the dialog only after buttonOK_Click has replaced
 * the string with BuildFilterSettings' output. Cancel closes it without touching the string.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// Edits one column's filter settings, exchanged through FColumnsSettings.strFilterSettings:
    /// a one-row table written as XML with its schema, read back by CReconcileGrid.GetFilterSettings
    /// when a cell of the column is clicked in FOpenTrans (Daily, UseFilterPos, UseStartPos/StartPos,
    /// UseEndPos/EndPos, ResetTrans). OK writes the string; Cancel leaves it as it was.
    /// </summary>
    public partial class FColumnFilter : Form
    {
        private readonly CheckBox checkBoxDaily = new CheckBox();
        private readonly CheckBox checkBoxUseFilterPos = new CheckBox();
        private readonly RadioButton radioButtonStartPos = new RadioButton();
        private readonly RadioButton radioButtonEndPos = new RadioButton();
        private readonly NumericUpDown numericStartPos = new NumericUpDown();
        private readonly NumericUpDown numericEndPos = new NumericUpDown();
        private readonly CheckBox checkBoxResetTrans = new CheckBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        public FColumnFilter()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 215);
            Font = AppSetting.fontStandard;

            // Place gives every control a height of 24 and adds it to the form. The two radio
            // buttons are indented to 32 so they sit under the position checkbox.
            Place(checkBoxDaily, 12, 12, 396);
            Place(checkBoxUseFilterPos, 12, 42, 396);
            Place(radioButtonStartPos, 32, 72, 290);
            Place(numericStartPos, 330, 70, 60);
            Place(radioButtonEndPos, 32, 102, 290);
            Place(numericEndPos, 330, 100, 60);
            Place(checkBoxResetTrans, 12, 137, 396);
            // The range is 1 to 500. Assigning a Value outside it throws, which is why
            // LoadFilterSettings clamps the stored positions.
            numericStartPos.Minimum = numericEndPos.Minimum = 1;
            numericStartPos.Maximum = numericEndPos.Maximum = 500;

            buttonOK.SetBounds(232, 175, 85, 28);
            buttonCancel.SetBounds(323, 175, 85, 28);
            // These DialogResult values close the modal dialog with no extra handler code.
            buttonOK.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += buttonOK_Click;
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;

            // The two radio buttons share a parent, so checking one unchecks the other. That
            // raises CheckedChanged on both, so one handler on the start button is enough.
            checkBoxUseFilterPos.CheckedChanged += (s, e) => EnablePositions();
            radioButtonStartPos.CheckedChanged += (s, e) => EnablePositions();

            // The handlers are attached before the settings are loaded, but EnablePositions still
            // runs last. When the loaded values match the defaults, for example an empty string,
            // no CheckedChanged fires and the enabled states would otherwise never be set.
            SetupLang();
            LoadFilterSettings();
            EnablePositions();
        }

        private void Place(Control control, int x, int y, int width)
        {
            control.SetBounds(x, y, width, 24);
            Controls.Add(control);
        }

        private void SetupLang()
        {
            // ResourceManager.GetString returns null for a missing key, which leaves the control's
            // text empty.
            this.Text = AppSetting.resourceManager.GetString("FColumnFilter_Text");
            checkBoxDaily.Text = AppSetting.resourceManager.GetString("FColumnFilter_checkBoxDaily");
            checkBoxUseFilterPos.Text = AppSetting.resourceManager.GetString("FColumnFilter_checkBoxUseFilterPos");
            radioButtonStartPos.Text = AppSetting.resourceManager.GetString("FColumnFilter_radioButtonStartPos");
            radioButtonEndPos.Text = AppSetting.resourceManager.GetString("FColumnFilter_radioButtonEndPos");
            checkBoxResetTrans.Text = AppSetting.resourceManager.GetString("FColumnFilter_checkBoxResetTrans");
            buttonOK.Text = AppSetting.resourceManager.GetString("FColumnFilter_buttonOK");
            buttonCancel.Text = AppSetting.resourceManager.GetString("FColumnFilter_buttonCancel");
        }

        private void EnablePositions()
        {
            // Example: with UseFilterPos checked and the end button chosen, both radios and
            // numericEndPos are enabled, and numericStartPos is disabled.
            radioButtonStartPos.Enabled = radioButtonEndPos.Enabled = checkBoxUseFilterPos.Checked;
            numericStartPos.Enabled = checkBoxUseFilterPos.Checked && radioButtonStartPos.Checked;
            numericEndPos.Enabled = checkBoxUseFilterPos.Checked && radioButtonEndPos.Checked;
        }

        /// <summary>
        /// An empty string is a column without settings: whole-value filter, not daily.
        /// </summary>
        private void LoadFilterSettings()
        {
            // The defaults are set before the early returns, so an empty string or a table without
            // rows yields start position, 1 and 1.
            radioButtonStartPos.Checked = true;
            numericStartPos.Value = 1;
            numericEndPos.Value = 1;
            if (string.IsNullOrWhiteSpace(FColumnsSettings.strFilterSettings))
            {
                return;
            }

            DataTable dtFilter = new DataTable();
            // XML that cannot be parsed throws here, and the exception leaves the constructor.
            dtFilter.ReadXml(new StringReader(FColumnsSettings.strFilterSettings));
            if (dtFilter.Rows.Count == 0)
            {
                return;
            }

            DataRow row = dtFilter.Rows[0];
            checkBoxDaily.Checked = ReadBool(row, "Daily");
            checkBoxUseFilterPos.Checked = ReadBool(row, "UseFilterPos");
            // End position is chosen only when UseEndPos is true and UseStartPos is false. Both
            // true, or both false, falls back to start position.
            radioButtonEndPos.Checked = ReadBool(row, "UseEndPos") && !ReadBool(row, "UseStartPos");
            radioButtonStartPos.Checked = !radioButtonEndPos.Checked;
            // Example: a stored StartPos of 0 becomes 1 and 750 becomes 500. A missing column
            // gives ReadInt's 1.
            numericStartPos.Value = Math.Max(numericStartPos.Minimum, Math.Min(numericStartPos.Maximum, ReadInt(row, "StartPos")));
            numericEndPos.Value = Math.Max(numericEndPos.Minimum, Math.Min(numericEndPos.Maximum, ReadInt(row, "EndPos")));
            checkBoxResetTrans.Checked = ReadBool(row, "ResetTrans");
        }

        private static bool ReadBool(DataRow row, string column)
        {
            // A missing column or a DBNull counts as false, so older strings without a column
            // still load.
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value && Convert.ToBoolean(row[column]);
        }

        private static int ReadInt(DataRow row, string column)
        {
            // The fallback of 1 equals the numerics' minimum.
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.ToInt32(row[column]) : 1;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            FColumnsSettings.strFilterSettings = BuildFilterSettings(checkBoxDaily.Checked, checkBoxUseFilterPos.Checked,
                radioButtonStartPos.Checked, (int)numericStartPos.Value, radioButtonEndPos.Checked, (int)numericEndPos.Value, checkBoxResetTrans.Checked);
        }

        /// <summary>
        /// The settings as CReconcileGrid.GetFilterSettings reads them: DataTable.ReadXml needs the
        /// schema, so it is written with the table.
        /// </summary>
        public static string BuildFilterSettings(bool daily, bool useFilterPos, bool useStartPos, int startPos, bool useEndPos, int endPos, bool resetTrans)
        {
            DataTable dtFilter = new DataTable("FilterSettings");
            dtFilter.Columns.Add("Daily", typeof(bool));
            dtFilter.Columns.Add("UseFilterPos", typeof(bool));
            dtFilter.Columns.Add("UseStartPos", typeof(bool));
            dtFilter.Columns.Add("StartPos", typeof(int));
            dtFilter.Columns.Add("UseEndPos", typeof(bool));
            dtFilter.Columns.Add("EndPos", typeof(int));
            dtFilter.Columns.Add("ResetTrans", typeof(bool));
            // UseStartPos and UseEndPos are stored as true only when UseFilterPos is on. Example:
            // useFilterPos false writes both as false, and LoadFilterSettings reads that back as
            // the start button. StartPos and EndPos are written even when unused.
            dtFilter.Rows.Add(daily, useFilterPos, useFilterPos && useStartPos, startPos, useFilterPos && useEndPos, endPos, resetTrans);

            StringWriter writer = new StringWriter();
            // DataTable.WriteXml needs the table name set above. The inline schema lets ReadXml
            // rebuild typed columns.
            dtFilter.WriteXml(writer, XmlWriteMode.WriteSchema);
            return writer.ToString();
        }
    }
}
