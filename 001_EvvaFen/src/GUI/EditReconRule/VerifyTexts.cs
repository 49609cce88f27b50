/*
 * Edits one side of a recon rule's reference matching: the side's flags and bundle sizes in
 * ReconGeneral, and one grid row per column setting holding that side's reference on the column.
 * The parent form calls SetParentForm and SetupColumnSettings, then RefreshRuleSettings whenever
 * the rule or the shown side changes. User edits in the check boxes, numeric fields and grid go
 * through UpdateRule, which writes the rule in place and passes it to the parent's
 * RefreshAllControls. The _refreshRule flag is on while the control fills itself from the rule, so
 * the change events this raises do not write anything back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.EditReconRule;
using EvvaFen.BusinessLogic.ManageReconRules;

namespace EvvaFen.GUI.EditReconRule
{
    /// <summary>
    /// One side's reference conditions of a rule (LeftRef or RightRef, one row per column of the
    /// recon group's column settings) and the side's reference flags in ReconGeneral, edited in
    /// the rule editor and checked against sample texts.
    /// </summary>
    public partial class VerifyTexts : UserControl
    {
        /// <summary>
        /// Until this is set, UpdateRule returns at once, so edits stay in the controls only.
        /// </summary>
        private FEditReconRule _fEditReconRule;
        /// <summary>
        /// Edited in place: UpdateRule changes ReconGeneral and replaces LeftRef or RightRef as a
        /// whole list.
        /// </summary>
        private CReconRule.NewDataSet _rule;
        /// <summary>
        /// Chooses the header, the text and visibility of checkBoxCheckRef, and through IsLeft
        /// which side's fields are read and written.
        /// </summary>
        private CEditReconRule.VerifyTextsType _type;
        /// <summary>
        /// In the same order as the grid rows; each row's Tag holds its entry.
        /// </summary>
        private List<CEditReconRule.ColumnsSettings> _columnsSettings = new List<CEditReconRule.ColumnsSettings>();
        // References of the rule on columns the column settings do not have; written back as read.
        private List<CReconRule.LeftRef> _otherRefs = new List<CReconRule.LeftRef>();
        /// <summary>
        /// Pairs each fixed type string with its display name; the grid's type cells hold display
        /// names.
        /// </summary>
        private List<CEditReconRule.VerifyType> _verifyTypes;
        /// <summary>
        /// True while this control sets its own controls, so their change handlers neither write
        /// into the rule nor untick rows.
        /// </summary>
        private bool _refreshRule;
        /// <summary>
        /// False until LoadReferences fills the grid; CellValueChanged ignores everything before
        /// that.
        /// </summary>
        private bool _gridLoaded;

        public VerifyTexts()
        {
            InitializeComponent();
            // At design time only the designer layout is built; renderer, fonts, the type list and
            // texts come from application settings at run time.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            SetupForm();
            SetupLang();
        }

        private void SetupForm()
        {
            toolStripVerifyTexts.Renderer = new GUI.Util.MySR();
            toolStripVerifyTexts.BackColor = AppSetting.colorAppColor1;
            toolStripLabelVerifyTexts.Font = AppSetting.fontStandardBold;
            foreach (Control control in panelSettings.Controls.Cast<Control>().Concat(panelVerify.Controls.Cast<Control>()))
                control.Font = AppSetting.fontStandard;
            dataGridViewRefs.Font = AppSetting.fontStandard;

            // The list shows the type names; the rule keeps the fixed type strings.
            _verifyTypes = CEditReconRuleHandler.GetVerifyTypes();
            // The combo list holds display names; TypeOfName turns a cell's name back into the
            // type string when the rule is written.
            columnType.Items.AddRange(_verifyTypes.Select(t => (object)t.TypeName).ToArray());
        }

        private void SetupLang()
        {
            // The header and the text of checkBoxCheckRef depend on the rule type, so
            // RefreshRuleSettings sets them instead.
            checkBoxMultiColumnCheck.Text = AppSetting.resourceManager.GetString("VerifyTexts_checkBoxMultiColumnCheck");
            checkBoxIgnoreCase.Text = AppSetting.resourceManager.GetString("VerifyTexts_checkBoxIgnoreCase");
            checkBoxUniqueRef.Text = AppSetting.resourceManager.GetString("VerifyTexts_checkBoxUniqueRef");
            labelBundleSize.Text = AppSetting.resourceManager.GetString("VerifyTexts_labelBundleSize");
            columnUse.HeaderText = AppSetting.resourceManager.GetString("VerifyTexts_columnUse");
            columnColumn.HeaderText = AppSetting.resourceManager.GetString("VerifyTexts_columnColumn");
            columnType.HeaderText = AppSetting.resourceManager.GetString("VerifyTexts_columnType");
            columnExpression.HeaderText = AppSetting.resourceManager.GetString("VerifyTexts_columnExpression");
            labelSampleText.Text = AppSetting.resourceManager.GetString("VerifyTexts_labelSampleText");
            buttonVerify.Text = AppSetting.resourceManager.GetString("VerifyTexts_buttonVerify");
        }

        /// <summary>
        /// Needed before any edit can reach the rule.
        /// </summary>
        public void SetParentForm(FEditReconRule parentForm)
        {
            _fEditReconRule = parentForm;
        }

        /// <summary>
        /// The columns a reference can be set on: the recon group's column settings, or the
        /// default ones of the user's language when there is no group (standard rules).
        /// </summary>
        public void SetupColumnSettings(int? reconGroupID)
        {
            _columnsSettings = CEditReconRuleHandler.GetColumnsSettings(reconGroupID);
            // Clearing the flag makes the next RefreshRuleSettings rebuild the rows for the new
            // columns, even for the same rule object.
            _gridLoaded = false;
        }

        private bool IsLeft
        {
            get
            {
                // The four Left types are the left side; every other type is the right side.
                return _type == CEditReconRule.VerifyTextsType.LeftBankLedger || _type == CEditReconRule.VerifyTextsType.LeftDebetCredit ||
                       _type == CEditReconRule.VerifyTextsType.LeftSumWithDateDiv || _type == CEditReconRule.VerifyTextsType.LeftSumWithoutDateDiv;
            }
        }

        public void RefreshRuleSettings(CReconRule.NewDataSet rule, CEditReconRule.VerifyTextsType type)
        {
            // Covers all the assignments below, whose CheckedChanged and ValueChanged events would
            // otherwise call UpdateRule.
            _refreshRule = true;

            // The rows are loaded from the rule once; later refreshes come from edits of this same
            // rule, where the grid already holds what the rule holds.
            if (!_gridLoaded || !ReferenceEquals(rule, _rule) || IsLeft != IsLeftType(type))
            {
                _rule = rule;
                _type = type;
                LoadReferences();
            }
            // Set again since the reload branch is often skipped, while a new type of the same
            // side still changes the header and check box texts.
            _rule = rule;
            _type = type;

            CReconRule.ReconGeneral general = _rule.ReconGeneral;
            string header = "";
            switch (_type)
            {
                case CEditReconRule.VerifyTextsType.LeftBankLedger: header = "VerifyTexts_ReferencesLedger"; break;
                case CEditReconRule.VerifyTextsType.RightBankLedger: header = "VerifyTexts_ReferencesBank"; break;
                case CEditReconRule.VerifyTextsType.LeftDebetCredit: header = "VerifyTexts_ReferencesDebit"; break;
                case CEditReconRule.VerifyTextsType.RightDebetCredit: header = "VerifyTexts_ReferencesCredit"; break;
                case CEditReconRule.VerifyTextsType.LeftSumWithDateDiv:
                case CEditReconRule.VerifyTextsType.LeftSumWithoutDateDiv: header = "VerifyTexts_ReferencesTerm1"; break;
                // Any other type, including both RightSum types, is shown as the second term.
                default: header = "VerifyTexts_ReferencesTerm2"; break;
            }
            toolStripLabelVerifyTexts.Text = AppSetting.resourceManager.GetString(header);

            // In a sum rule the second term takes part only when it is summed by reference too
            // (sum to sum), which the check box of that side turns on; without a date check it
            // never does.
            bool sumRight = _type == CEditReconRule.VerifyTextsType.RightSumWithDateDiv || _type == CEditReconRule.VerifyTextsType.RightSumWithoutDateDiv;
            checkBoxCheckRef.Text = AppSetting.resourceManager.GetString(sumRight ? "VerifyTexts_checkBoxSumToSum" : "VerifyTexts_checkBoxCheckRef");
            // For RightSumWithoutDateDiv the box is hidden, and EnableSettings disables every
            // setting for that type whatever the stored flag is.
            checkBoxCheckRef.Visible = _type != CEditReconRule.VerifyTextsType.RightSumWithoutDateDiv;

            checkBoxCheckRef.Checked = IsLeft ? general.LeftCheckRef : general.RightCheckRef;
            checkBoxMultiColumnCheck.Checked = IsLeft ? general.LeftMultiColumnCheck : general.RightMultiColumnCheck;
            checkBoxIgnoreCase.Checked = IsLeft ? general.LeftIgnoreCase : general.RightIgnoreCase;
            checkBoxUniqueRef.Checked = IsLeft ? general.LeftUniqueRef : general.RightUniqueRef;
            // Stored sizes are clamped to 2..999, as NumericUpDown rejects a Value outside its
            // range. The value handlers still run here: stored From 10 and To 5 first lift To to
            // 10, then setting To to 5 lowers From to 5, so 5..5 is shown.
            numericUpDownBundleSizeFrom.Value = Math.Max(numericUpDownBundleSizeFrom.Minimum, Math.Min(numericUpDownBundleSizeFrom.Maximum, IsLeft ? general.LeftBundleSizeFrom : general.RightBundleSizeFrom));
            numericUpDownBundleSizeTo.Value = Math.Max(numericUpDownBundleSizeTo.Minimum, Math.Min(numericUpDownBundleSizeTo.Maximum, IsLeft ? general.LeftBundleSizeTo : general.RightBundleSizeTo));

            EnableSettings();
            _refreshRule = false;
        }

        private string TypeName(string type)
        {
            // A type string not in the list is returned unchanged, so a cell can hold a value the
            // combo does not know; dataGridViewRefs_DataError keeps such a value.
            return _verifyTypes.FirstOrDefault(t => t.Type == type)?.TypeName ?? type;
        }

        private string TypeOfName(object typeName)
        {
            // A name not in the list is taken as the type string itself; a null cell gives an
            // empty string.
            return _verifyTypes.FirstOrDefault(t => t.TypeName == Convert.ToString(typeName))?.Type ?? Convert.ToString(typeName);
        }

        private static bool IsLeftType(CEditReconRule.VerifyTextsType type)
        {
            // The side is read from the enum member's name beginning with "Left".
            return type.ToString().StartsWith("Left");
        }

        private void EnableSettings()
        {
            // All settings and the grid depend on checkBoxCheckRef; bundle sizes are greyed out as
            // well while unique references is ticked.
            bool active = checkBoxCheckRef.Checked && _type != CEditReconRule.VerifyTextsType.RightSumWithoutDateDiv;
            checkBoxMultiColumnCheck.Enabled = active;
            checkBoxIgnoreCase.Enabled = active;
            checkBoxUniqueRef.Enabled = active;
            labelBundleSize.Enabled = active && !checkBoxUniqueRef.Checked;
            numericUpDownBundleSizeFrom.Enabled = active && !checkBoxUniqueRef.Checked;
            numericUpDownBundleSizeTo.Enabled = active && !checkBoxUniqueRef.Checked;
            dataGridViewRefs.Enabled = active;
            // A disabled grid keeps its cell colours, so the text is greyed here and the grid
            // repainted.
            dataGridViewRefs.DefaultCellStyle.ForeColor = active ? System.Drawing.SystemColors.ControlText : System.Drawing.SystemColors.GrayText;
            dataGridViewRefs.Invalidate();
        }

        /// <summary>
        /// One row per column setting, with the side's reference on that column if the rule has
        /// one (a new rule has none: the column starts unused, "Equal Content", no expression).
        /// </summary>
        private void LoadReferences()
        {
            // Right references are copied into LeftRef objects with the same six fields so both
            // sides load the same way; UpdateRule copies them back into RightRef.
            List<CReconRule.LeftRef> refs = IsLeft
                ? _rule.LeftRef.ToList()
                : _rule.RightRef.Select(r => new CReconRule.LeftRef { ColumnDBName = r.ColumnDBName, Column = r.Column, RefType = r.RefType, Expression = r.Expression, Enable = r.Enable, Checked = r.Checked }).ToList();

            dataGridViewRefs.Rows.Clear();
            foreach (CEditReconRule.ColumnsSettings column in _columnsSettings)
            {
                // Only the first reference on a column is shown; further ones on the same column
                // are not kept in _otherRefs either.
                CReconRule.LeftRef reference = refs.FirstOrDefault(r => r.ColumnDBName == column.ColumnName);
                // Use is ticked when the reference is enabled or checked; an empty or missing type
                // is shown as EqualContent.
                int index = dataGridViewRefs.Rows.Add(
                    reference != null && (reference.Enable || reference.Checked),
                    column.GridColumnName,
                    TypeName(string.IsNullOrEmpty(reference?.RefType) ? CEditReconRule.RefType.EqualContent : reference.RefType),
                    reference?.Expression ?? "");
                // UpdateRule and buttonVerify_Click read the column setting back from this Tag.
                dataGridViewRefs.Rows[index].Tag = column;
            }

            // References whose column is not among the column settings are kept aside, to be
            // appended unchanged on write.
            _otherRefs = refs.Where(r => !_columnsSettings.Any(c => c.ColumnName == r.ColumnDBName)).ToList();
            _gridLoaded = true;
        }

        /// <summary>
        /// Writes the side back into the rule. The engine takes every enabled reference when more
        /// than one is enabled, and otherwise the one checked reference; so several used columns
        /// are written as enabled and a single one as checked, and none when references are off.
        /// </summary>
        private void UpdateRule()
        {
            // Nothing is written before the parent form and rule are set, or while the control
            // fills itself.
            if (_fEditReconRule == null || _refreshRule || _rule == null)
                return;

            bool checkRef = checkBoxCheckRef.Checked;
            bool multi = checkBoxMultiColumnCheck.Checked;
            CReconRule.ReconGeneral general = _rule.ReconGeneral;
            if (IsLeft)
            {
                general.LeftCheckRef = checkRef;
                general.LeftMultiColumnCheck = multi;
                general.LeftIgnoreCase = checkBoxIgnoreCase.Checked;
                general.LeftUniqueRef = checkBoxUniqueRef.Checked;
                general.LeftBundleSizeFrom = (int)numericUpDownBundleSizeFrom.Value;
                general.LeftBundleSizeTo = (int)numericUpDownBundleSizeTo.Value;
            }
            else
            {
                general.RightCheckRef = checkRef;
                general.RightMultiColumnCheck = multi;
                general.RightIgnoreCase = checkBoxIgnoreCase.Checked;
                general.RightUniqueRef = checkBoxUniqueRef.Checked;
                general.RightBundleSizeFrom = (int)numericUpDownBundleSizeFrom.Value;
                general.RightBundleSizeTo = (int)numericUpDownBundleSizeTo.Value;
            }

            List<CReconRule.LeftRef> refs = new List<CReconRule.LeftRef>();
            // Counts ticked Use cells whether references are on or not. Three ticked rows with
            // several columns on give three enabled references and none checked; one ticked row
            // gives Checked, and Enable too if several columns is on.
            int used = dataGridViewRefs.Rows.Cast<DataGridViewRow>().Count(r => Convert.ToBoolean(r.Cells[columnUse.Index].Value));
            foreach (DataGridViewRow row in dataGridViewRefs.Rows)
            {
                CEditReconRule.ColumnsSettings column = (CEditReconRule.ColumnsSettings)row.Tag;
                // With references off every row is written neither enabled nor checked, but its
                // type and expression are kept.
                bool use = checkRef && Convert.ToBoolean(row.Cells[columnUse.Index].Value);
                refs.Add(new CReconRule.LeftRef
                {
                    ColumnDBName = column.ColumnName,
                    Column = column.GridColumnName,
                    RefType = TypeOfName(row.Cells[columnType.Index].Value),
                    Expression = Convert.ToString(row.Cells[columnExpression.Index].Value),
                    Enable = use && multi,
                    Checked = use && used == 1
                });
            }
            // Appended after the grid rows so references on columns outside the settings survive
            // the write.
            refs.AddRange(_otherRefs);

            if (IsLeft)
            {
                _rule.LeftRef = refs;
            }
            else
            {
                // The right side is stored as RightRef objects built from the same six fields.
                _rule.RightRef = refs.Select(r => new CReconRule.RightRef { ColumnDBName = r.ColumnDBName, Column = r.Column, RefType = r.RefType, Expression = r.Expression, Enable = r.Enable, Checked = r.Checked }).ToList();
            }

            // The parent receives the changed rule after every user edit.
            _fEditReconRule.RefreshAllControls(_rule);
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableSettings();
            UpdateRule();
        }

        private void checkBoxMultiColumnCheck_CheckedChanged(object sender, EventArgs e)
        {
            // A single column is used without several columns, so only the first used one stays.
            if (!checkBoxMultiColumnCheck.Checked && !_refreshRule)
                KeepOneUsedRow(null);
            UpdateRule();
        }

        private void numericUpDownBundleSizeFrom_ValueChanged(object sender, EventArgs e)
        {
            // Keeps From at most To: raising From to 7 while To is 5 sets To to 7, and To's
            // handler then finds nothing to change.
            if (numericUpDownBundleSizeTo.Value < numericUpDownBundleSizeFrom.Value)
                numericUpDownBundleSizeTo.Value = numericUpDownBundleSizeFrom.Value;
            UpdateRule();
        }

        private void numericUpDownBundleSizeTo_ValueChanged(object sender, EventArgs e)
        {
            // The mirror rule: lowering To below From pulls From down to the same value.
            if (numericUpDownBundleSizeFrom.Value > numericUpDownBundleSizeTo.Value)
                numericUpDownBundleSizeFrom.Value = numericUpDownBundleSizeTo.Value;
            UpdateRule();
        }

        /// <summary>
        /// Unticks every ticked row except keep, or, when keep is null, except the first ticked
        /// row.
        /// </summary>
        private void KeepOneUsedRow(DataGridViewRow keep)
        {
            bool kept = false;
            foreach (DataGridViewRow row in dataGridViewRefs.Rows)
            {
                if (!Convert.ToBoolean(row.Cells[columnUse.Index].Value))
                    continue;
                if ((keep == null && !kept) || row == keep)
                {
                    kept = true;
                    continue;
                }
                row.Cells[columnUse.Index].Value = false;
            }
        }

        private void dataGridViewRefs_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Check boxes and lists take effect on the click, not when the cell is left.
            if (dataGridViewRefs.IsCurrentCellDirty && dataGridViewRefs.CurrentCell.ColumnIndex != columnExpression.Index)
                dataGridViewRefs.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dataGridViewRefs_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header rows and values set during loading or refreshing are not written to the rule.
            if (_refreshRule || !_gridLoaded || e.RowIndex < 0)
                return;

            // Ticking Use while several columns is off unticks every other row; the flag stops
            // those unticks from each writing the rule, so one UpdateRule follows.
            if (e.ColumnIndex == columnUse.Index && !checkBoxMultiColumnCheck.Checked && Convert.ToBoolean(dataGridViewRefs.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
            {
                _refreshRule = true;
                KeepOneUsedRow(dataGridViewRefs.Rows[e.RowIndex]);
                _refreshRule = false;
            }
            UpdateRule();
        }

        private void dataGridViewRefs_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A type the list does not know keeps its stored value.
            e.ThrowException = false;
        }

        /// <summary>
        /// Shows what the selected column's reference takes from the sample text, read as the
        /// engine reads that column's value in a transaction.
        /// </summary>
        private void buttonVerify_Click(object sender, EventArgs e)
        {
            // Verify works on the current row only; without one a prompt is shown instead.
            DataGridViewRow row = dataGridViewRefs.CurrentRow;
            if (row == null)
            {
                textBoxResult.Text = AppSetting.resourceManager.GetString("VerifyTexts_SelectRow");
                return;
            }
            // Commits an expression still being typed, so the sample is checked against what the
            // cell shows.
            dataGridViewRefs.EndEdit();

            CEditReconRule.ColumnsSettings column = (CEditReconRule.ColumnsSettings)row.Tag;
            CEditReconRule.CheckVerifySetting setting = new CEditReconRule.CheckVerifySetting
            {
                ColumnDBName = column.ColumnName,
                ColumnName = column.GridColumnName,
                Type = TypeOfName(row.Cells[columnType.Index].Value),
                TypeName = Convert.ToString(row.Cells[columnType.Index].Value),
                Expression = Convert.ToString(row.Cells[columnExpression.Index].Value)
            };

            try
            {
                // Ignore case comes from its check box even while that box is disabled. A null
                // result means no match; an ArgumentException from the handler is shown with its
                // message, while other exceptions are not caught here.
                string result = CEditReconRuleHandler.VerifyText(setting, textBoxSampleText.Text, checkBoxIgnoreCase.Checked);
                textBoxResult.Text = result == null
                    ? AppSetting.resourceManager.GetString("VerifyTexts_NoMatch")
                    : AppSetting.resourceManager.GetString("VerifyTexts_Match") + ": '" + result + "'";
            }
            catch (ArgumentException ex)
            {
                textBoxResult.Text = AppSetting.resourceManager.GetString("VerifyTexts_InvalidExpression") + ": " + ex.Message;
            }
        }
    }
}
