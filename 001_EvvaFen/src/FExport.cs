/*
 * Runs the export dialog for a transaction table. The user picks which rows to export (all,
 * ticked, or by flag colour), whether to flip amount signs, and a target format. The .xlsx choice
 * hands all the work to openTrans.ExportToExcel. Every other choice runs Export, which works on a
 * copy of the table: it filters rows, turns flag codes and dates into text, drops columns hidden
 * by the group's column settings, reorders the rest with SetOrdinal, and writes formatted xlsx
 * through NPOI, tab text, XML or delimited text. Without Save File, output goes to a numbered file
 * in a cleared Temp folder and is handed to Process.Start; the public statics intRowCount and
 * boolCancel carry row progress and the stop request checked between rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace EvvaFen
{
    public partial class FExport : Form
    {
        /// <summary>
        /// True when the caller's view is split. FExport_Load uses it to enable the Split group,
        /// and DevExpressExcelExport passes the chosen side on as rbSelectRight.Checked.
        /// </summary>
        private bool splitted;
        /// <summary>
        /// Chooses the captions of the two Split options in SetupLang: Top and Bottom when true,
        /// Left and Right when false.
        /// </summary>
        private bool horizontal;
        /// <summary>
        /// Holds the caller's table itself, not a copy, because the constructor assigns the
        /// reference. Export takes a Copy before filtering, so removing rows and columns never
        /// changes this one.
        /// </summary>
        private DataTable dtTrans;
        /// <summary>
        /// Settings rows with ColumnName, GridColumnName and ShowColumn, loaded for the selected
        /// reconciliation group. CheckGridColumnVisble and CheckGridColumnName read them. If the
        /// load failed, the table is empty and every column counts as hidden.
        /// </summary>
        private DataTable dtColumnsSettings;


        /// <summary>
        /// Grid owner, used only on the .xlsx path, which hands the whole export to its
        /// ExportToExcel with the dialog's choices as arguments.
        /// </summary>
        private readonly FOpenTrans openTrans;
        /// <summary>
        /// When true, ReconID is no longer forced hidden, and ReconID, ReconDate and UserName take
        /// part in ordering, column counting and column widths in SetOrdinal, GetExcelOrdinal and
        /// both Excel writers.
        /// </summary>
        private bool boolReconciled;

        /// <summary>
        /// Count of rows written by the Excel writers. ExportToExcel starts it at 0 and
        /// ExportToExcelOld at 1, and each adds one after every finished row.
        /// </summary>
        public static int intRowCount;
        /// <summary>
        /// Read after each row by the Excel writers, which stop without saving when it is true, and
        /// by BtnExport_Click, which then keeps the dialog open. In this file it is only ever set
        /// back to false, at the start of each non-.xlsx export.
        /// </summary>
        public static bool boolCancel = false;

        /// <summary>
        /// Each export filters and reshapes its own copy of the table. Column settings are loaded
        /// once, for the currently selected reconciliation group.
        /// </summary>
        public FExport(FOpenTrans openTrans, DataTable dt, bool bReconciled, bool splitted, bool horizontal)
        {
            InitializeComponent();
            boolReconciled = bReconciled;
            dtTrans = new DataTable();
            // The new DataTable from the line above is replaced at once by the caller's object.
            // Setting TableName on the next line therefore renames the caller's table as well.
            dtTrans = dt;
            dtTrans.TableName = "EvvaFen";
            dtColumnsSettings = new DataTable();
            // GetColumnSettings fills the dtColumnsSettings field itself rather than a local, so
            // the line above must create the table first. The value returned is that same object.
            dtColumnsSettings = GetColumnSettings(AppSetting.intSelectedReconGroup);
            this.splitted = splitted;
            this.horizontal = horizontal;
            this.openTrans = openTrans;
        }

        /// <summary>
        /// Sets the starting choices each time the form loads: all rows, column names on, .xlsx
        /// format, semicolon delimiter, double-quote wrapper and a csv extension. Setting the Text
        /// of the drop-down-list combos selects the matching item, which raises their
        /// SelectedIndexChanged handlers and fills tbDelimiter and tbWrapper.
        /// </summary>
        private void FExport_Load(object sender, EventArgs e)
        {
            gbSplit.Enabled = splitted;
            // None of the selection radios is checked in the designer, so this raises
            // radioButton1_CheckedChanged, which hides the flag check boxes and icons.
            rdbSelectAll.Checked = true;
            cbExportColumnName.Checked = true;
            rbExportExcel.Checked = true;
            cbDelimiter.Text = "Semicolon";
            cbWrapper.Text = "\"";
            ttbExtension.Text = "csv";
            SetupLang();
            SetupForm();
            // The text-file settings start hidden because .xlsx is the default. They only appear
            // when rbExportText's CheckedChanged fires.
            ShowTextFileSettings(false);
        }
        /// <summary>
        /// Gives the group boxes and most controls the application's standard font. A WinForms
        /// control without its own font uses its parent's, so controls not named here follow their
        /// group box.
        /// </summary>
        private void SetupForm()
        {
            this.groupBox1.Font = AppSetting.fontStandard;
            this.groupBox2.Font = AppSetting.fontStandard;
            this.rdbSelectAll.Font = AppSetting.fontStandard;
            this.rdbSelectChecked.Font = AppSetting.fontStandard;
            this.rdbSelectFlagged.Font = AppSetting.fontStandard;
            this.cbExportColumnName.Font = AppSetting.fontStandard;
            this.cbSaveFile.Font = AppSetting.fontStandard;
            this.cbReverseSign.Font = AppSetting.fontStandard;
            this.cbWrapper.Font = AppSetting.fontStandard;
            this.rbExportExcel.Font = AppSetting.fontStandard;
            this.rbExportExcelTab.Font = AppSetting.fontStandard;
            this.rbExportXML.Font = AppSetting.fontStandard;
            this.rbExportText.Font = AppSetting.fontStandard;
            this.label1.Font = AppSetting.fontStandard;
            this.label2.Font = AppSetting.fontStandard;
            this.label3.Font = AppSetting.fontStandard;
            this.btnExport.Font = AppSetting.fontStandard;
            this.btnClose.Font = AppSetting.fontStandard;
        }
        /// <summary>
        /// Runs Export under a wait cursor. The dialog closes afterwards unless boolCancel is set,
        /// so a stopped formatted export leaves it open for another try. A file error that Export
        /// caught and showed in a message box still ends in Close.
        /// </summary>
        private void BtnExport_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            Export();
            Cursor.Current = Cursors.Default;

            if (!boolCancel)
                this.Close();
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds the output table in order: flag filter, flag letters, sign reversal, date text,
        /// the Checked filter, hidden-column removal, reordering, renaming, then writing in the
        /// chosen format. The .xlsx radio leaves at once, so none of these steps and no boolCancel
        /// reset apply to it. A dialog the user cancels falls through to the end without writing.
        /// </summary>
        private void Export()
        {
            if (rbExportExcel.Checked)
            {
                DevExpressExcelExport();
                return;
            }
            // Cleared before any work, so a stop left over from an earlier run does not end this
            // one.
            boolCancel = false;
            // The copy keeps the table as it came for another export after a cancel, which leaves
            // the dialog open.
            DataTable dtTrans = this.dtTrans.Copy();
            int i = 0;
            // Select Flagged
            if (rdbSelectFlagged.Checked)
            {
                // Walks backwards because each Delete followed by AcceptChanges removes the row at
                // once and shifts the later rows down. Walking forwards would skip the row after
                // each removal.
                for (i = dtTrans.Rows.Count - 1; i >= 0; i--)
                {
                    // A row with no flag stays only when the no-flag box is ticked.
                    if (dtTrans.Rows[i]["Flag"] == DBNull.Value)
                    {
                        if (!cbFlagNone.Checked)
                        {
                            dtTrans.Rows[i].Delete();
                            dtTrans.AcceptChanges();
                        }
                    }
                    else
                    {
                        // The codes are matched against the boxes beside them: 1 green, 2 red, 3
                        // blue, 4 yellow, 5 checkmark, 10 stop. A code whose box is unticked
                        // removes the row, and a code matching none of them keeps it. The continue
                        // matters: after AcceptChanges, index i holds another row or is past the
                        // end.
                        if (!cbFlagGreen.Checked && dtTrans.Rows[i]["Flag"].ToString() == "1")
                        {
                            dtTrans.Rows[i].Delete();
                            dtTrans.AcceptChanges();
                            continue;
                        }
                        if (!cbFlagRed.Checked && dtTrans.Rows[i]["Flag"].ToString() == "2")
                        {
                            dtTrans.Rows[i].Delete();
                            dtTrans.AcceptChanges();
                            continue;
                        }
                        if (!cbFlagBlue.Checked && dtTrans.Rows[i]["Flag"].ToString() == "3")
                        {
                            dtTrans.Rows[i].Delete();
                            dtTrans.AcceptChanges();
                            continue;
                        }
                        if (!cbFlagYellow.Checked && dtTrans.Rows[i]["Flag"].ToString() == "4")
                        {
                            dtTrans.Rows[i].Delete();
                            dtTrans.AcceptChanges();
                            continue;
                        }
                        if (!cbFlagCheckmark.Checked && dtTrans.Rows[i]["Flag"].ToString() == "5")
                        {
                            dtTrans.Rows[i].Delete();
                            dtTrans.AcceptChanges();
                            continue;
                        }
                        if (!cbFlagStop.Checked && dtTrans.Rows[i]["Flag"].ToString() == "10")
                        {
                            dtTrans.Rows[i].Delete();
                            dtTrans.AcceptChanges();
                        }
                    }
                }
            }
            // The original Flag holds numeric codes. It is renamed and a new Flag column is added
            // so letters can be stored; Columns.Add with only a name creates a string column.
            dtTrans.Columns["Flag"].ColumnName = "FlagOld";
            dtTrans.Columns.Add("Flag");
            // Every format but formatted Excel gets the same swap for Date1 and Date2 into text
            // columns. Formatted Excel keeps real DateTime values so NPOI can give them a date
            // style.
            if (!rbExportFormattedExcel.Checked)
            {
                dtTrans.Columns["Date1"].ColumnName = "Date1Old";
                dtTrans.Columns.Add("Date1");
                dtTrans.Columns["Date2"].ColumnName = "Date2Old";
                dtTrans.Columns.Add("Date2");
            }
            // Second backward pass over the filtered rows. Each row gets its flag letter, an
            // optional sign reversal and date text, and in Checked mode it is removed when RSelect
            // is not true. Example: FlagOld 3 becomes B and DBNull becomes an empty string. A code
            // matching no branch leaves Flag as DBNull, which the writers output as empty text.
            for (i = dtTrans.Rows.Count - 1; i >= 0; i--)
            {
                if (dtTrans.Rows[i]["FlagOld"] == DBNull.Value)
                {
                    dtTrans.Rows[i]["Flag"] = "";
                }
                else if (dtTrans.Rows[i]["FlagOld"].ToString() == "5")                                              //Checkmark
                {
                    dtTrans.Rows[i]["Flag"] = "C";
                }
                else if (dtTrans.Rows[i]["FlagOld"].ToString() == "1")                                              //Green
                {
                    dtTrans.Rows[i]["Flag"] = "G";
                }
                else if (dtTrans.Rows[i]["FlagOld"].ToString() == "2")                                              //Red
                {
                    dtTrans.Rows[i]["Flag"] = "R";
                }
                else if (dtTrans.Rows[i]["FlagOld"].ToString() == "3")                                              //Blue
                {
                    dtTrans.Rows[i]["Flag"] = "B";
                }
                else if (dtTrans.Rows[i]["FlagOld"].ToString() == "4")                                              //Yellow
                {
                    dtTrans.Rows[i]["Flag"] = "Y";
                }
                else if (dtTrans.Rows[i]["FlagOld"].ToString() == "10")                                              //Stop
                {
                    dtTrans.Rows[i]["Flag"] = "X";
                }
                // Sign reversal works on the export's copy of the table. Example: Amount 150.00
                // becomes -150.00. An Amount2 that is DBNull stays null.
                if (cbReverseSign.Checked)
                {
                    // Amount is converted without a null test, so every row is expected to carry
                    // one. Amount2 is tested first.
                    dtTrans.Rows[i]["Amount"] = Convert.ToDecimal(dtTrans.Rows[i]["Amount"]) * -1;
                    if (dtTrans.Rows[i]["Amount2"] != DBNull.Value)
                    {
                        dtTrans.Rows[i]["Amount2"] = Convert.ToDecimal(dtTrans.Rows[i]["Amount2"]) * -1;
                    }
                }
                if (!rbExportFormattedExcel.Checked)
                {
                    // Date1 is converted without a null test, so every row must have it. The
                    // format drops the time of day. In .NET format strings only '/' is replaced by
                    // the culture's separator, so the hyphens come out the same in every culture.
                    dtTrans.Rows[i]["Date1"] = Convert.ToDateTime(dtTrans.Rows[i]["Date1Old"]).ToString("yyyy-MM-dd");
                    if (dtTrans.Rows[i]["Date2Old"] != DBNull.Value)
                    {
                        dtTrans.Rows[i]["Date2"] = Convert.ToDateTime(dtTrans.Rows[i]["Date2Old"]).ToString("yyyy-MM-dd");
                    }
                }
                if (rdbSelectChecked.Checked)
                {
                    // A null RSelect counts as unticked. The continue after this removal skips the
                    // second test, because index i now holds a different row or none.
                    if (dtTrans.Rows[i]["RSelect"] == DBNull.Value)
                    {
                        dtTrans.Rows[i].Delete();
                        dtTrans.AcceptChanges();
                        continue;
                    }
                    if (Convert.ToBoolean(dtTrans.Rows[i]["RSelect"]) == false)
                    {
                        dtTrans.Rows[i].Delete();
                        dtTrans.AcceptChanges();
                    }
                }
            }
            // The helper columns are dropped once their values have been copied. The new Flag,
            // Date1 and Date2 stay at the end of the column list until SetOrdinal moves them.
            dtTrans.Columns.Remove("FlagOld");
            if (!rbExportFormattedExcel.Checked)
            {
                dtTrans.Columns.Remove("Date1Old");
                dtTrans.Columns.Remove("Date2Old");
            }
            dtTrans.AcceptChanges();
            // Clone copies only the schema. This gives a fixed list of names to loop over while
            // columns are removed from dtTrans; indexing dtTrans.Columns directly would shift
            // under the loop.
            DataTable tmpDt = dtTrans.Clone();
            for (i = 0; i <= tmpDt.Columns.Count - 1; i++)
            {
                // Formatted Excel keeps AccountType even though it is never shown. ExportToExcel
                // reads it on every row to choose bank or non-bank fill, and writes no cell for
                // it.
                if (tmpDt.Columns[i].ColumnName == "AccountType" && rbExportFormattedExcel.Checked)
                {
                    continue;
                }
                // Removes by name each column that the settings do not show, and each internal
                // column that CheckGridColumnVisble always rejects.
                if (!CheckGridColumnVisble(tmpDt.Columns[i].ColumnName))
                {
                    dtTrans.Columns.Remove(tmpDt.Columns[i].ColumnName);
                    dtTrans.AcceptChanges();
                }
            }
            // Puts the remaining columns into the fixed export order. This order is what
            // GetExcelOrdinal counts on when ExportToExcel sets column widths.
            SetOrdinal(dtTrans);
            // The other formats get their captions here: Flag becomes F and each other column
            // takes its GridColumnName. Every column left passed the visibility test, so it has a
            // shown settings row and CheckGridColumnName returns a caption rather than empty text.
            // Formatted Excel keeps data names because ExportToExcel matches on them and writes
            // the captions itself.
            if (!rbExportFormattedExcel.Checked)
            {
                foreach (DataColumn dataColumn in dtTrans.Columns)
                {
                    if (dataColumn.ColumnName == "AccountType")
                    {
                        continue;
                    }
                    if (dataColumn.ColumnName == "Flag")
                    {
                        dataColumn.ColumnName = "F";
                        continue;
                    }
                    dataColumn.ColumnName = CheckGridColumnName(dataColumn.ColumnName);
                }
            }
            if (rbExportFormattedExcel.Checked)
            {
                try
                {
                    // Save File asks for a path. Otherwise the file goes to the Temp folder and is
                    // opened afterwards.
                    if (cbSaveFile.Checked)
                    {
                        SaveFileDialog saveFileDialog = new SaveFileDialog();
                        saveFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx";
                        saveFileDialog.FileName = "Export";
                        if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            // The wait window is shown and painted with DoEvents before the form
                            // is disabled, because ExportToExcel then runs on the UI thread. Its
                            // position centres it on this form. Example: form width 479 and window
                            // width 300 give 239 - 150 = 89 pixels from the form's left edge.
                            FExportWaitInfo fExportWaitinfo = new FExportWaitInfo();
                            fExportWaitinfo.Show(this);
                            fExportWaitinfo.Location = new Point(Left + (Width / 2 - fExportWaitinfo.Width / 2),
                                Top + (Height / 2 - fExportWaitinfo.Height / 2));
                            Application.DoEvents();
                            this.Enabled = false;
                            // If boolCancel stops the write, ExportToExcel returns before creating
                            // the file. The lines after re-enable and refocus the form in both
                            // cases.
                            ExportToExcel(dtTrans, saveFileDialog.FileName, cbExportColumnName.Checked);
                            fExportWaitinfo.Close();
                            this.Enabled = true;
                            this.Focus();
                            return;
                        }
                    }
                    else
                    {
                        // The path is joined by plain concatenation, so strApplicationFolder is
                        // expected to end with a path separator.
                        string strPath = AppSetting.strApplicationFolder + "Temp";
                        try
                        {
                            // Clearing errors are ignored, such as a missing folder or a file
                            // still open in another program. CheckTempFileExits then creates the
                            // folder if needed and picks an unused number, so a leftover file only
                            // moves the number up.
                            ClearFolder(strPath);
                        }
                        catch
                        {
                        }
                        strPath = CheckTempFileExits(strPath, "Export_", "xlsx");
                        FExportWaitInfo fExportWaitinfo2 = new FExportWaitInfo();
                        fExportWaitinfo2.Show(this);
                        fExportWaitinfo2.Location = new Point(Left + (Width / 2 - fExportWaitinfo2.Width / 2), Top + (Height / 2 - fExportWaitinfo2.Height / 2));
                        Application.DoEvents();
                        Enabled = false;
                        ExportToExcel(dtTrans, strPath, cbExportColumnName.Checked);
                        fExportWaitinfo2.Close();
                        Enabled = true;
                        Focus();
                        // Opens the result only if the write was not stopped, because a stopped
                        // ExportToExcel leaves no file at strPath.
                        if (!boolCancel)
                        {
                            Process.Start(strPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the dialog, the write or Process.Start end up here as a
                    // message box instead of leaving Export.
                    MessageBox.Show(ex.Message, "File I/O", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return;
            }
            // Writes tab-separated text with no wrapper under an .xls name; the content is plain
            // text, not a binary workbook. Flag and dates are already text and the captions are
            // already applied.
            if (rbExportExcelTab.Checked)
            {
                try
                {
                    if (cbSaveFile.Checked)
                    {
                        SaveFileDialog saveFileDialog2 = new SaveFileDialog();
                        saveFileDialog2.Filter = "Excel files (*.xls)|*.xls";
                        saveFileDialog2.FileName = "Export";
                        if (saveFileDialog2.ShowDialog(this) == DialogResult.OK)
                        {
                            // The empty last argument selects Encoding.Default in WriteTextFile.
                            WriteTextFile(dtTrans, saveFileDialog2.FileName, "\t", "", cbExportColumnName.Checked, "");
                            return;
                        }
                    }
                    else
                    {
                        string strPath2 = AppSetting.strApplicationFolder + "Temp";
                        try
                        {
                            ClearFolder(strPath2);
                        }
                        catch
                        {
                        }
                        // Example: if Export_0.xls already exists because clearing failed, the new
                        // file is Export_1.xls.
                        strPath2 = CheckTempFileExits(strPath2, "Export_", "xls");
                        WriteTextFile(dtTrans, strPath2, "\t", "", cbExportColumnName.Checked, "");
                        Process.Start(strPath2);
                        return;
                    }
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(ex2.Message, "File I/O", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            // WriteXml with only a path writes the data without a schema, so column types are not
            // kept. Captions containing spaces or other characters not allowed in XML names are
            // encoded in the element names.
            if (rbExportXML.Checked)
            {
                try
                {
                    if (cbSaveFile.Checked)
                    {
                        SaveFileDialog saveFileDialog3 = new SaveFileDialog();
                        saveFileDialog3.Filter = "XML files (*.xml)|*.xml";
                        saveFileDialog3.FileName = "Export";
                        if (saveFileDialog3.ShowDialog(this) == DialogResult.OK)
                        {
                            // WriteXml writes rows under elements named after the table name
                            // "EvvaFen", which is set in the constructor.
                            dtTrans.WriteXml(saveFileDialog3.FileName);
                            return;
                        }
                    }
                    else
                    {
                        string strPath3 = AppSetting.strApplicationFolder + "Temp";
                        try
                        {
                            ClearFolder(strPath3);
                        }
                        catch
                        {
                        }
                        strPath3 = CheckTempFileExits(strPath3, "Export_", "xml");
                        dtTrans.WriteXml(strPath3);
                        Process.Start(strPath3);
                        return;
                    }
                }
                catch (Exception ex3)
                {
                    MessageBox.Show(ex3.Message, "File I/O", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            if (rbExportText.Checked)
            {
                try
                {
                    string strDelimiter = "";
                    string strWrapper = "";
                    // The delimiter combo stores Tab and Space as the two-character escapes \t and
                    // \s; these become a real tab and a space. Any other text, even several
                    // characters, is used as typed. Example: Semicolon with the default wrapper
                    // writes a row as "a";"b".
                    if (tbDelimiter.Text == "\\t")
                        strDelimiter = "\t";
                    else if (tbDelimiter.Text == "\\s")
                        strDelimiter = " ";
                    else
                        strDelimiter = tbDelimiter.Text;
                    // The wrapper goes around every header and value. An empty wrapper writes
                    // values bare.
                    if (tbWrapper.Text == "\\t")
                        strWrapper = "\t";
                    else if (tbWrapper.Text == "\\s")
                        strWrapper = " ";
                    else
                        strWrapper = tbWrapper.Text;
                    if (cbSaveFile.Checked)
                    {
                        SaveFileDialog saveFileDialog4 = new SaveFileDialog();
                        // The filter is built from the extension box as typed, without a leading
                        // dot. An empty box gives a filter for names ending in a bare dot.
                        saveFileDialog4.Filter = "Text files (*." + ttbExtension.Text + ")|*." + ttbExtension.Text;
                        saveFileDialog4.FileName = "Export";
                        if (saveFileDialog4.ShowDialog(this) == DialogResult.OK)
                        {
                            WriteTextFile(dtTrans, saveFileDialog4.FileName, strDelimiter, strWrapper, cbExportColumnName.Checked, "");
                            return;
                        }
                    }
                    else
                    {
                        string strPath4 = AppSetting.strApplicationFolder + "Temp";
                        try
                        {
                            ClearFolder(strPath4);
                        }
                        catch
                        {
                        }
                        // The typed extension names the temp file. Example: csv gives Export_0.csv
                        // if no file with that name exists.
                        strPath4 = CheckTempFileExits(strPath4, "Export_", ttbExtension.Text);
                        WriteTextFile(dtTrans, strPath4, strDelimiter, strWrapper, cbExportColumnName.Checked, "");
                        Process.Start(strPath4);
                        return;
                    }
                }
                catch (Exception ex4)
                {
                    MessageBox.Show(ex4.Message, "File I/O", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
        /// <summary>
        /// Handles the .xlsx choice by turning the dialog's settings into arguments for
        /// openTrans.ExportToExcel. None of Export's table reshaping happens on this path. The flag
        /// filter starts as NoFilter and gains one bit per ticked box only in Flagged mode. In All
        /// or Checked mode, or with no box ticked, it stays NoFilter.
        /// </summary>
        private void DevExpressExcelExport()
        {
            EFlagFilter filter = EFlagFilter.NoFilter;
            if (rdbSelectFlagged.Checked)
            {
                if (cbFlagNone.Checked)
                    filter |= EFlagFilter.None;
                if (cbFlagGreen.Checked)
                    filter |= EFlagFilter.Green;
                if (cbFlagRed.Checked)
                    filter |= EFlagFilter.Red;
                if (cbFlagBlue.Checked)
                    filter |= EFlagFilter.Blue;
                if (cbFlagYellow.Checked)
                    filter |= EFlagFilter.Yellow;
                if (cbFlagCheckmark.Checked)
                    filter |= EFlagFilter.Checked;
                if (cbFlagStop.Checked)
                    filter |= EFlagFilter.Stop;
            }
            String fileName = "";
            if (cbSaveFile.Checked)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx";
                saveFileDialog.FileName = "Export";
                // Cancelling the save dialog ends the export without writing anything.
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    fileName = saveFileDialog.FileName;
                else return;
            }
            else
            {
                string strPath = AppSetting.strApplicationFolder + "Temp";
                try
                {
                    ClearFolder(strPath);
                }
                catch
                {
                }
                // Temp output uses a numbered Export_ name, as in Export.
                fileName = CheckTempFileExits(strPath, "Export_", "xlsx");
            }
            // The side argument is true when the right or bottom option is chosen. When gbSplit is
            // disabled, the left option keeps its designer default of checked.
            openTrans.ExportToExcel(fileName, rbSelectRight.Checked, rdbSelectChecked.Checked, 
                        cbReverseSign.Checked, filter, cbExportColumnName.Checked);
            // Temp output is opened only if the file now exists, so a run that wrote nothing does
            // not try to open it. A failure to open shows the localized message followed by the
            // system error text.
            if (!cbSaveFile.Checked && File.Exists(fileName))
            {
                try
                {
                    Process.Start(fileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(AppSetting.resourceManager
                        .GetString("FExport_UnableToOpenExcelFiles") + "\r\n" +
                        ex.Message, "");
                }
            }
        }

        /// <summary>
        /// Writes an optional header line, then one line per row, each value wrapped in strWrapper
        /// and separated by strDelimiter, with CRLF line ends. Values are their ToString text under
        /// the current culture, so a decimal may show a comma as its separator and DBNull becomes
        /// empty. Example: wrapper ", delimiter ; and a row G, 12.50 give "G";"12.50". Errors are
        /// shown in a message box, not thrown, so callers carry on.
        /// </summary>
        public void WriteTextFile(DataTable dt, string filePath, string strDelimiter, string strWrapper, bool boolShowColumnName, string strEncoding)
        {
            int i = 0;
            StreamWriter streamWriter = null;
            try
            {
                // A non-empty name goes to Encoding.GetEncoding, which throws on an unknown name;
                // the catch below reports that. Every caller in this file passes the empty string.
                if (strEncoding != "")
                {
                    Encoding encoding = Encoding.GetEncoding(strEncoding);
                    // false means an existing file at the path is overwritten, not appended to.
                    streamWriter = new StreamWriter(filePath, false, encoding);
                }
                else
                {
                    streamWriter = new StreamWriter(filePath, false, Encoding.Default);
                }
                if (boolShowColumnName)
                {
                    // Stops one column short so the last name is written without a trailing
                    // delimiter, and leaves i at the last index for the line after. With no
                    // columns, dt.Columns[0] throws and the catch shows the error.
                    for (i = 0; i < dt.Columns.Count - 1; i++)
                    {
                        streamWriter.Write(strWrapper + dt.Columns[i].ColumnName + strWrapper + strDelimiter);
                    }
                    streamWriter.Write(strWrapper + dt.Columns[i].ColumnName + strWrapper);
                    streamWriter.Write("\r\n");
                }
                foreach (DataRow dataRow in dt.Rows)
                {
                    object[] itemArray = dataRow.ItemArray;
                    // Same pattern as the header. The last value of each row is written after the
                    // loop, with no delimiter after it.
                    for (i = 0; i < itemArray.Length - 1; i++)
                    {
                        streamWriter.Write(strWrapper + itemArray[i].ToString() + strWrapper + strDelimiter);
                    }
                    streamWriter.Write(strWrapper + itemArray[i].ToString() + strWrapper);
                    streamWriter.Write("\r\n");
                }
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                // Closes a writer that was opened before the failure. The ?. covers a failure
                // while opening, when no writer exists.
                streamWriter?.Close();
                MessageBox.Show("Invalid Operation : \n" + ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Writes the table into a new workbook through Excel automation. It sizes columns, writes
        /// an optional coloured header row, then one row per record, colouring amounts by sign and
        /// filling every cell by bank or non-bank account type. It saves to the path and quits
        /// Excel, so it needs Excel installed and registered for COM.
        /// </summary>
        public void ExportToExcelOld(DataTable dt, string strFilePath,  bool boolEnableColumnName)
        {
            // Creates the Excel application object from its COM class ID.
            Microsoft.Office.Interop.Excel.Application application = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            if (application == null)
            {
                MessageBox.Show("EXCEL could not be started. Check that your office installation and project references are correct.");
                return;
            }
            // xlWBATWorksheet makes a workbook with a single sheet, reached as Worksheets[1]
            // because Excel's collections start at 1.
            Microsoft.Office.Interop.Excel.Workbook Excel = application.Workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
            Microsoft.Office.Interop.Excel.Worksheet ws = (Microsoft.Office.Interop.Excel.Worksheet)Excel.Worksheets[1];

            if (ws == null)
            {
                MessageBox.Show("Worksheet could not be created. Check that your office installation and project references are correct.");
            }
            ws.EnableAutoFilter = true;
            int i = 0;
            for (i = 0; i < dt.Columns.Count; i++)
            {
                String column = dt.Columns[i].ColumnName;

                // Excel's Columns index starts at 1, as GetExcelOrdinal's result does, so no
                // adjustment is needed here, unlike in ExportToExcel. Widths are in characters.
                if (column == "Amount" || column == "Amount2" || column == "Account" || column == "Ref")
                {
                    ws.Columns[GetExcelOrdinal(column), Type.Missing].ColumnWidth = 17;
                }
                if (column == "Date1" || column == "Date2")
                {
                    ws.Columns[GetExcelOrdinal(column), Type.Missing].ColumnWidth = 12;
                }
                // Every name that reaches the Substring test needs at least three characters, or
                // Substring throws; the || lets Text and Notes stop before it.
                if (column == "Text" || column == "Notes" || column.Substring(0, 3) == "Ext")
                {
                    ws.Columns[GetExcelOrdinal(column), Type.Missing].ColumnWidth = 25;
                }
                if (boolReconciled)
                {
                    if (column == "ReconID" || column == "ReconDate" ||
                            column == "UserName")
                    {
                        ws.Columns[GetExcelOrdinal(column), Type.Missing].ColumnWidth = 16;
                    }
                }
            }
            // Converts a record index to a sheet row. Excel rows start at 1 and the header takes
            // row 1, so record i goes to row i + 2 with a header and i + 1 without one. Example:
            // the first record lands in row 2 with a header.
            int iFlagFix = 2;
            if (cbExportColumnName.Checked)
            {
                for (i = 0; i < dt.Columns.Count; i++)
                {
                    String column = dt.Columns[i].ColumnName;
                    if (column == "AccountType")
                    {
                        continue;
                    }
                    if (column == "Flag")
                    {
                        // Header cells use the table position plus one. The skipped AccountType
                        // leaves its header cell blank and unstyled.
                        ws.Cells[1, i + 1] = "F";
                    }
                    else
                    {
                        ws.Cells[1, i + 1] = CheckGridColumnName(column);
                    }

                    ws.Cells[1, i + 1].Interior.Color = ColorTranslator.ToOle(AppSetting.colorAppColor1);
                    ws.Cells[1, i + 1].Font.Color = ColorTranslator.ToOle(Color.White);
                    ws.Cells[1, i + 1].EntireRow.Font.Bold = true;
                }
            }
            else
            {
                iFlagFix = 1;
            }
            intRowCount = 1;
            for (i = 0; i < dt.Rows.Count; i++)
            {
                for (int iCol = 0; iCol < dt.Columns.Count; iCol++)
                {
                    String column = dt.Columns[iCol].ColumnName;
                    if (column == "Amount" || column == "Amount2")
                    {
                        // Amounts are stored as numbers with a number format, then coloured by
                        // sign using the application's negative and positive colours.
                        ws.Cells[i + iFlagFix, iCol + 1] = Convert.ToDecimal(dt.Rows[i][iCol]);
                        ws.Cells[i + iFlagFix, iCol + 1].NumberFormat = "# ##0,00";
                        if (Convert.ToDecimal(dt.Rows[i][iCol]) < 0)
                        {
                            ws.Cells[i + iFlagFix, iCol + 1].Font.Color = ColorTranslator.ToOle(AppSetting.colorNegativeNumerics);
                        }
                        else
                        {
                            ws.Cells[i + iFlagFix, iCol + 1].Font.Color = ColorTranslator.ToOle(AppSetting.colorPositiveNumerics);
                        }
                    }
                    else if (column == "Date1" || column == "Date2")
                    {
                        DateTime date = Convert.ToDateTime(dt.Rows[i][iCol]);
                        ws.Cells[i + iFlagFix, iCol + 1] = Convert.ToDateTime(dt.Rows[i][iCol]);
                    }
                    else if (column == "Flag")
                    {
                        ws.Cells[i + iFlagFix, iCol + 1].Font.Bold = true;
                        if (dt.Rows[i][iCol].ToString() == "C")
                        {
                            ws.Cells[i + iFlagFix, iCol + 1].Font.Color = ColorTranslator.ToOle(Color.Black);
                        }
                        if (dt.Rows[i][iCol].ToString() == "G")
                        {
                            ws.Cells[i + iFlagFix, iCol + 1].Font.Color = ColorTranslator.ToOle(Color.Green);
                        }
                        if (dt.Rows[i][iCol].ToString() == "R")
                        {
                            ws.Cells[i + iFlagFix, iCol + 1].Font.Color = ColorTranslator.ToOle(Color.Red);
                        }
                        if (dt.Rows[i][iCol].ToString() == "B")
                        {
                            ws.Cells[i + iFlagFix, iCol + 1].Font.Color = ColorTranslator.ToOle(Color.Blue);
                        }
                        if (dt.Rows[i][iCol].ToString() == "Y")
                        {
                            ws.Cells[i + iFlagFix, iCol + 1].Font.Color = ColorTranslator.ToOle(Color.Orange);
                        }
                        // The font colour is set first and the text after; a flag letter with no
                        // branch above, such as X, keeps the default font colour.
                        ws.Cells[i + iFlagFix, iCol + 1] = dt.Rows[i][iCol].ToString();
                    }
                    else if (column == "AccountType")
                    {
                        continue;
                    }
                    else
                    {
                        ws.Cells[i + iFlagFix, iCol + 1].NumberFormat = "@";
                        ws.Cells[i + iFlagFix, iCol + 1] = dt.Rows[i][iCol].ToString();
                    }
                    // Every written cell is filled by its row's AccountType: colorBank when it
                    // equals EAccountTypes.BankAccount, colorNotBank otherwise. This needs
                    // AccountType present and numeric on every row.
                    if (Convert.ToInt16(dt.Rows[i]["AccountType"]) != (int)EAccountTypes.BankAccount)
                    {
                        ws.Cells[i + iFlagFix, iCol + 1].Interior.Color = ColorTranslator.ToOle(AppSetting.colorNotBank);
                    }
                    else
                    {
                        ws.Cells[i + iFlagFix, iCol + 1].Interior.Color = ColorTranslator.ToOle(AppSetting.colorBank);
                    }
                }
                // A stop closes the workbook without saving and quits Excel, so no file is
                // written.
                if (boolCancel)
                {
                    application.ActiveWorkbook.Saved = true;
                    application.ActiveWorkbook.Close(false);
                    application.Quit();
                    return;
                }
                intRowCount++;
                // DoEvents after each row keeps the UI responsive during the long COM loop, and
                // boolCancel is read again on the next row.
                Application.DoEvents();
            }
            application.ActiveWorkbook.SaveAs(strFilePath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            application.ActiveWorkbook.Saved = true;
            application.ActiveWorkbook.Close();
            application.Quit();
        }

        /// <summary>
        /// Writes the table to an .xlsx file with NPOI. It sets column widths from the data names,
        /// adds a coloured header row, then writes one sheet row per record with a style chosen by
        /// column kind, sign and whether the row is a bank account. Every style is built once
        /// before the row loop and shared by many cells, since each CreateCellStyle adds a style to
        /// the workbook. The file is created only after the last row, so a stop leaves no file.
        /// </summary>
        public void ExportToExcel(DataTable dt, string strFilePath, bool boolEnableColumnName)
        {
            NPOI.XSSF.UserModel.XSSFWorkbook workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            NPOI.XSSF.UserModel.XSSFSheet sheet = (NPOI.XSSF.UserModel.XSSFSheet)workbook.CreateSheet("EvvaFen");

            double FONT_HEIGH = 215;
            String FONT_NAME = "Calibri";

            // SetColumnWidth takes a zero-based column and a width in 1/256 of a character, so the
            // 1-based ordinal is lowered by one and 17 * 256 means 17 characters. Example: with
            // Flag and Account visible, Account's ordinal is 2 and its sheet column is 1. This
            // matches the table index because SetOrdinal used the same order, and columns it did
            // not move, such as AccountType, sit after the ordered ones.
            for (int col = 0; col < dt.Columns.Count; col++)
            {
                string column = dt.Columns[col].ColumnName;
                if (column == "Flag")
                {
                    sheet.SetColumnWidth(GetExcelOrdinal(column) - 1, 5 * 256);
                    continue;
                }
                if (column == "Amount" || column == "Amount2" || column == "Account" || column == "Ref")
                {
                    sheet.SetColumnWidth(GetExcelOrdinal(column) - 1, 17 * 256);
                    continue;
                }
                if (column == "Date1" || column == "Date2")
                {
                    sheet.SetColumnWidth(GetExcelOrdinal(column) - 1, 12 * 256);
                    continue;
                }
                if (column == "Text" || column == "Notes" || column.Substring(0, 3) == "Ext")
                {
                    sheet.SetColumnWidth(GetExcelOrdinal(column) - 1, 25 * 256);
                    continue;
                }
                if (boolReconciled)
                {
                    if (column == "ReconID" || column == "ReconDate" ||
                            column == "UserName")
                    {
                        sheet.SetColumnWidth(GetExcelOrdinal(column) - 1, (int)16 * 256);
                        continue;
                    }
                }
            }
            // Row 0 is created for the header in every case, and data rows start at row 1. Without
            // column names, the first sheet row stays empty.
            NPOI.XSSF.UserModel.XSSFRow tHeaderRow = (NPOI.XSSF.UserModel.XSSFRow)sheet.CreateRow(0);
            NPOI.XSSF.UserModel.XSSFCellStyle tHeaderStyle = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            tHeaderStyle.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorAppColor1));
            tHeaderStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            NPOI.XSSF.UserModel.XSSFFont tHeaderFont = (NPOI.XSSF.UserModel.XSSFFont)workbook.CreateFont();
            tHeaderFont.FontName = FONT_NAME;
            tHeaderFont.SetColor(new NPOI.XSSF.UserModel.XSSFColor(Color.White));
            tHeaderFont.IsBold = true;
            tHeaderFont.FontHeight = FONT_HEIGH;
            tHeaderStyle.SetFont(tHeaderFont);
            // Header cells are written when the column-name box on the form is ticked. AccountType
            // gets no header cell, leaving a gap at its position.
            if (cbExportColumnName.Checked)
            {
                for (int col = 0; col < dt.Columns.Count; col++)
                {
                    string column = dt.Columns[col].ColumnName;
                    if (column == "AccountType")
                    {
                        continue;
                    }
                    if (column == "Flag")
                    {
                        NPOI.XSSF.UserModel.XSSFCell headerCell = (NPOI.XSSF.UserModel.XSSFCell)tHeaderRow.CreateCell(col);
                        headerCell.SetCellValue("F");
                        headerCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tHeaderStyle;
                        continue;
                    }
                    else
                    {
                        NPOI.XSSF.UserModel.XSSFCell headerCell = (NPOI.XSSF.UserModel.XSSFCell)tHeaderRow.CreateCell(col);
                        headerCell.SetCellValue(CheckGridColumnName(column));
                        headerCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tHeaderStyle;
                    }
                }
            }
            // Amounts share one number format. Dates use the short date pattern of the current
            // culture, so a German culture gives dd.MM.yyyy.
            Int16 cellFormat = workbook.CreateDataFormat().GetFormat("### ### ### ##0.00");
            Int16 cellFormatDate = workbook.CreateDataFormat().GetFormat(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            NPOI.XSSF.UserModel.XSSFFont tBlackFont = (NPOI.XSSF.UserModel.XSSFFont)workbook.CreateFont();
            tBlackFont.FontName = FONT_NAME;
            tBlackFont.SetColor(new NPOI.XSSF.UserModel.XSSFColor(Color.Black));
            tBlackFont.IsBold = false;
            tBlackFont.FontHeight = FONT_HEIGH;
            NPOI.XSSF.UserModel.XSSFFont tRedFont = (NPOI.XSSF.UserModel.XSSFFont)workbook.CreateFont();
            tRedFont.FontName = FONT_NAME;
            tRedFont.SetColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorNegativeNumerics));
            tRedFont.IsBold = false;
            tRedFont.FontHeight = FONT_HEIGH;
            // The tBankCellNormal styles fill with colorNotBank and the tBankCellAccount styles
            // with colorBank. Each has a Red twin using the negative-number font, and all four use
            // the amount number format.
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellNormal = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            tBankCellNormal.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorNotBank));
            tBankCellNormal.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            tBankCellNormal.SetFont(tBlackFont);
            tBankCellNormal.DataFormat = cellFormat;
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellNormalRed = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            tBankCellNormalRed.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorNotBank));
            tBankCellNormalRed.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            tBankCellNormalRed.SetFont(tRedFont);
            tBankCellNormalRed.DataFormat = cellFormat;
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellAccount = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            tBankCellAccount.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorBank));
            tBankCellAccount.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            tBankCellAccount.SetFont(tBlackFont);
            tBankCellAccount.DataFormat = cellFormat;
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellAccountRed = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            tBankCellAccountRed.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorBank));
            tBankCellAccountRed.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            tBankCellAccountRed.SetFont(tRedFont);
            tBankCellAccountRed.DataFormat = cellFormat;
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellFlagBlackBlack = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            tBankCellFlagBlackBlack.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(Color.Black));
            tBankCellFlagBlackBlack.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            tBankCellFlagBlackBlack.SetFont(tBlackFont);
            // White fill with a black font, used only for Notes cells.
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellFlagWhiteBlack = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            tBankCellFlagWhiteBlack.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(Color.White));
            tBankCellFlagWhiteBlack.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            tBankCellFlagWhiteBlack.SetFont(tBlackFont);
            // Ten flag styles, one per colour and fill pair: checkmark black, green, red, blue,
            // and orange for the Y flag.
            NPOI.XSSF.UserModel.XSSFCellStyle tNotBankCellFlagBlackBlack = CreateFlagCell(workbook, Color.Black, false, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellFlagBlackBlack2 = CreateFlagCell(workbook, Color.Black, true, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tNotBankCellFlagGreenBlack = CreateFlagCell(workbook, Color.Green, false, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellFlagGreenBlack = CreateFlagCell(workbook, Color.Green, true, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tNotBankCellFlagRedBlack = CreateFlagCell(workbook, Color.Red, false, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellFlagRedBlack = CreateFlagCell(workbook, Color.Red, true, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tNotBankCellFlagBlueBlack = CreateFlagCell(workbook, Color.Blue, false, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellFlagBlueBlack = CreateFlagCell(workbook, Color.Blue, true, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tNotBankCellFlagOrangeBlack = CreateFlagCell(workbook, Color.Orange, false, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellFlagOrangeBlack = CreateFlagCell(workbook, Color.Orange, true, FONT_NAME, FONT_HEIGH);
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellDateNormal = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            tBankCellDateNormal.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorNotBank));
            tBankCellDateNormal.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            tBankCellDateNormal.DataFormat = cellFormatDate;
            tBankCellDateNormal.SetFont(tBlackFont);
            NPOI.XSSF.UserModel.XSSFCellStyle tBankCellDateAccount = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            tBankCellDateAccount.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorBank));
            tBankCellDateAccount.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            tBankCellDateAccount.DataFormat = cellFormatDate;
            tBankCellDateAccount.SetFont(tBlackFont);
            intRowCount = 0;
            for (int row = 0; row < dt.Rows.Count; row++)
            {
                // Data starts one row down because row 0 is the header row.
                NPOI.XSSF.UserModel.XSSFRow dataRow = (NPOI.XSSF.UserModel.XSSFRow)sheet.CreateRow(row + 1);
                for (int col = 0; col < dt.Columns.Count; col++)
                {
                    string column = dt.Columns[col].ColumnName;
                    if (column == "Amount" || column == "Amount2")
                    {
                        NPOI.XSSF.UserModel.XSSFCell dataCell = (NPOI.XSSF.UserModel.XSSFCell)dataRow.CreateCell(col);
                        // A null Amount2 gets an empty cell with the row's plain style and no
                        // value, and the continue skips the numeric conversion.
                        if (column == "Amount2" && dt.Rows[row]["Amount2"] == DBNull.Value)
                        {
                            if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellNormal;
                            }
                            else
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellAccount;
                            }
                            continue;
                        }
                        else
                        {
                            if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                            {
                                // Example: -150.00 on a bank row gets tBankCellAccountRed, and
                                // 150.00 on a non-bank row gets tBankCellNormal.
                                if (Convert.ToDecimal(dt.Rows[row][col]) < 0)
                                {
                                    dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellNormalRed;
                                }
                                else
                                {
                                    dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellNormal;
                                }
                            }
                            else
                            {
                                if (Convert.ToDecimal(dt.Rows[row][col]) < 0)
                                {
                                    dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellAccountRed;
                                }
                                else
                                {
                                    dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellAccount;
                                }
                            }
                            // Decimal amounts are stored as doubles, the numeric cell value type
                            // NPOI writes.
                            dataCell.SetCellValue(Convert.ToDouble(dt.Rows[row][col]));
                            continue;
                        }
                    }
                    else if (column == "Date1" || column == "Date2")
                    {
                        NPOI.XSSF.UserModel.XSSFCell dataCell = (NPOI.XSSF.UserModel.XSSFCell)dataRow.CreateCell(col);
                        if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                        {
                            dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellDateNormal;
                        }
                        else
                        {
                            dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellDateAccount;
                        }
                        // A null date becomes an empty text cell that still carries the date style
                        // and fill.
                        if (dt.Rows[row][col] != DBNull.Value)
                        {
                            dataCell.SetCellValue(Convert.ToDateTime(dt.Rows[row][col]));
                        }
                        else
                        {
                            dataCell.SetCellValue("");
                        }
                        continue;
                    }
                    else if (column == "Flag")
                    {
                        NPOI.XSSF.UserModel.XSSFCell dataCell = (NPOI.XSSF.UserModel.XSSFCell)dataRow.CreateCell(col);
                        // C, G, R, B and Y get their coloured bold styles. Any other value,
                        // including X and the empty string, falls to the plain style of the row's
                        // account type.
                        if (dt.Rows[row][col].ToString() == "C")
                        {
                            if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tNotBankCellFlagBlackBlack;
                            }
                            else
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellFlagBlackBlack2;
                            }
                        }
                        else if (dt.Rows[row][col].ToString() == "G")
                        {
                            if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tNotBankCellFlagGreenBlack;
                            }
                            else
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellFlagGreenBlack;
                            }
                        }
                        else if (dt.Rows[row][col].ToString() == "R")
                        {
                            if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tNotBankCellFlagRedBlack;
                            }
                            else
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellFlagRedBlack;
                            }
                        }
                        else if (dt.Rows[row][col].ToString() == "B")
                        {
                            if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tNotBankCellFlagBlueBlack;
                            }
                            else
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellFlagBlueBlack;
                            }
                        }
                        else if (dt.Rows[row][col].ToString() == "Y")
                        {
                            if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tNotBankCellFlagOrangeBlack;
                            }
                            else
                            {
                                dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellFlagOrangeBlack;
                            }
                        }
                        else if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                        {
                            dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellNormal;
                        }
                        else
                        {
                            dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellAccount;
                        }
                        dataCell.SetCellValue(dt.Rows[row][col].ToString());
                        continue;
                    }
                    else if (column == "Notes")
                    {
                        NPOI.XSSF.UserModel.XSSFCell dataCell = (NPOI.XSSF.UserModel.XSSFCell)dataRow.CreateCell(col);
                        // Notes always get the white-fill style, whatever the row's account type.
                        dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellFlagWhiteBlack;
                        dataCell.SetCellValue(dt.Rows[row][col].ToString());
                    }
                    else if (column == "AccountType")
                    {
                        // No cell is created for AccountType, so its column stays blank in every
                        // row.
                        continue;
                    }
                    else
                    {
                        NPOI.XSSF.UserModel.XSSFCell dataCell = (NPOI.XSSF.UserModel.XSSFCell)dataRow.CreateCell(col);
                        if (Convert.ToInt16(dt.Rows[row]["AccountType"]) != (int)EAccountTypes.BankAccount)
                        {
                            dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellNormal;
                        }
                        else
                        {
                            dataCell.CellStyle = (NPOI.SS.UserModel.ICellStyle)tBankCellAccount;
                        }
                        dataCell.SetCellValue(dt.Rows[row][col].ToString());
                    }
                }
                // A stop returns before File.Create, so no file is left at the path.
                if (boolCancel)
                {
                    return;
                }
                intRowCount++;
                Application.DoEvents();
            }
            Application.DoEvents();
            Application.DoEvents();
            Application.DoEvents();
            Application.DoEvents();
            Application.DoEvents();
            Application.DoEvents();
            // File.Create replaces any existing file at the path. The whole workbook is written,
            // then the stream is closed.
            FileStream fileStream = File.Create(strFilePath);
            workbook.Write(fileStream);
            fileStream.Close();
        }
        /// <summary>
        /// Builds one flag style: a bold font in the given colour on colorBank fill when IsBank is
        /// true, or colorNotBank otherwise. ExportToExcel calls it ten times before the row loop,
        /// so each style is shared by many cells.
        /// </summary>
        private NPOI.XSSF.UserModel.XSSFCellStyle CreateFlagCell(NPOI.SS.UserModel.IWorkbook workbook, System.Drawing.Color color, bool IsBank, string fontName, double fontHight)
        {
            NPOI.XSSF.UserModel.XSSFFont tFlagFont = (NPOI.XSSF.UserModel.XSSFFont)workbook.CreateFont();
            tFlagFont.FontName = fontName;
            tFlagFont.FontHeight = fontHight;
            tFlagFont.SetColor(new NPOI.XSSF.UserModel.XSSFColor(color));
            tFlagFont.IsBold = true;
            NPOI.XSSF.UserModel.XSSFCellStyle tFlagCell = (NPOI.XSSF.UserModel.XSSFCellStyle)workbook.CreateCellStyle();
            if (IsBank)
            {
                tFlagCell.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorBank));
            }
            else
            {
                tFlagCell.SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(AppSetting.colorNotBank));
            }
            tFlagCell.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            tFlagCell.SetFont(tFlagFont);
            return tFlagCell;
        }

        /// <summary>
        /// Moves the visible columns to the front in a fixed order, each into the next free
        /// position i: Flag, Account, Period, Date1, Date2, RefType, Ref, Amount, Amount2, Text,
        /// Notes, Extra1 to Extra30, then ReconID, ReconDate and UserName when reconciled. Columns
        /// it does not move keep their relative order after these. Example: with Flag hidden and
        /// Account, Date1 and Amount shown, they get positions 0, 1 and 2.
        /// </summary>
        private void SetOrdinal(DataTable dt)
        {
            int i = 0;
            if (CheckGridColumnVisble("Flag"))
            {
                // Up to Extra2 and in the reconciled group, a visible column is indexed without a
                // Contains test, so the table must have it. From Extra3 on, a column missing from
                // the data is skipped.
                dt.Columns["Flag"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Account"))
            {
                dt.Columns["Account"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Period"))
            {
                dt.Columns["Period"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Date1"))
            {
                dt.Columns["Date1"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Date2"))
            {
                dt.Columns["Date2"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("RefType"))
            {
                dt.Columns["RefType"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Ref"))
            {
                dt.Columns["Ref"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Amount"))
            {
                dt.Columns["Amount"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Amount2"))
            {
                dt.Columns["Amount2"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Text"))
            {
                dt.Columns["Text"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Notes"))
            {
                dt.Columns["Notes"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra1"))
            {
                dt.Columns["Extra1"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra2"))
            {
                dt.Columns["Extra2"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra3") && dt.Columns.Contains("Extra3"))
            {
                dt.Columns["Extra3"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra4") && dt.Columns.Contains("Extra4"))
            {
                dt.Columns["Extra4"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra5") && dt.Columns.Contains("Extra5"))
            {
                dt.Columns["Extra5"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra6") && dt.Columns.Contains("Extra6"))
            {
                dt.Columns["Extra6"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra7") && dt.Columns.Contains("Extra7"))
            {
                dt.Columns["Extra7"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra8") && dt.Columns.Contains("Extra8"))
            {
                dt.Columns["Extra8"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra9") && dt.Columns.Contains("Extra9"))
            {
                dt.Columns["Extra9"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra10") && dt.Columns.Contains("Extra10"))
            {
                dt.Columns["Extra10"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra11") && dt.Columns.Contains("Extra11"))
            {
                dt.Columns["Extra11"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra12") && dt.Columns.Contains("Extra12"))
            {
                dt.Columns["Extra12"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra13") && dt.Columns.Contains("Extra13"))
            {
                dt.Columns["Extra13"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra14") && dt.Columns.Contains("Extra14"))
            {
                dt.Columns["Extra14"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra15") && dt.Columns.Contains("Extra15"))
            {
                dt.Columns["Extra15"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra16") && dt.Columns.Contains("Extra16"))
            {
                dt.Columns["Extra16"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra17") && dt.Columns.Contains("Extra17"))
            {
                dt.Columns["Extra17"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra18") && dt.Columns.Contains("Extra18"))
            {
                dt.Columns["Extra18"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra19") && dt.Columns.Contains("Extra19"))
            {
                dt.Columns["Extra19"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra20") && dt.Columns.Contains("Extra20"))
            {
                dt.Columns["Extra20"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra21") && dt.Columns.Contains("Extra21"))
            {
                dt.Columns["Extra21"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra22") && dt.Columns.Contains("Extra22"))
            {
                dt.Columns["Extra22"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra23") && dt.Columns.Contains("Extra23"))
            {
                dt.Columns["Extra23"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra24") && dt.Columns.Contains("Extra24"))
            {
                dt.Columns["Extra24"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra25") && dt.Columns.Contains("Extra25"))
            {
                dt.Columns["Extra25"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra26") && dt.Columns.Contains("Extra26"))
            {
                dt.Columns["Extra26"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra27") && dt.Columns.Contains("Extra27"))
            {
                dt.Columns["Extra27"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra28") && dt.Columns.Contains("Extra28"))
            {
                dt.Columns["Extra28"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra29") && dt.Columns.Contains("Extra29"))
            {
                dt.Columns["Extra29"].SetOrdinal(i);
                i++;
            }
            if (CheckGridColumnVisble("Extra30") && dt.Columns.Contains("Extra30"))
            {
                dt.Columns["Extra30"].SetOrdinal(i);
                i++;
            }

            // These three columns are ordered only for reconciled data, after all the Extra
            // columns.
            if (boolReconciled)
            {
                if (CheckGridColumnVisble("ReconID"))
                {
                    dt.Columns["ReconID"].SetOrdinal(i);
                    i++;
                }
                if (CheckGridColumnVisble("ReconDate"))
                {
                    dt.Columns["ReconDate"].SetOrdinal(i);
                    i++;
                }
                if (CheckGridColumnVisble("UserName"))
                {
                    dt.Columns["UserName"].SetOrdinal(i);
                    i++;
                }
            }
        }

        /// <summary>
        /// Returns the 1-based position of a column after SetOrdinal by counting visible columns in
        /// the same fixed order up to and including it. Example: Flag hidden, Account and Period
        /// visible gives 2 for Period. A name that is not itself visible gets the count of visible
        /// columns before it, and a name outside the list returns 0. Both Excel writers depend on
        /// this order matching SetOrdinal.
        /// </summary>
        private int GetExcelOrdinal(string strColumnName)
        {
            int i = 0;
            if (CheckGridColumnVisble("Flag"))
            {
                i++;
            }
            if (strColumnName == "Flag")
            {
                return i;
            }
            if (CheckGridColumnVisble("Account"))
            {
                i++;
            }
            if (strColumnName == "Account")
            {
                return i;
            }
            if (CheckGridColumnVisble("Period"))
            {
                i++;
            }
            if (strColumnName == "Period")
            {
                return i;
            }
            if (CheckGridColumnVisble("Date1"))
            {
                i++;
            }
            if (strColumnName == "Date1")
            {
                return i;
            }
            if (CheckGridColumnVisble("Date2"))
            {
                i++;
            }
            if (strColumnName == "Date2")
            {
                return i;
            }
            if (CheckGridColumnVisble("RefType"))
            {
                i++;
            }
            if (strColumnName == "RefType")
            {
                return i;
            }
            if (CheckGridColumnVisble("Ref"))
            {
                i++;
            }
            if (strColumnName == "Ref")
            {
                return i;
            }
            if (CheckGridColumnVisble("Amount"))
            {
                i++;
            }
            if (strColumnName == "Amount")
            {
                return i;
            }
            if (CheckGridColumnVisble("Amount2"))
            {
                i++;
            }
            if (strColumnName == "Amount2")
            {
                return i;
            }
            if (CheckGridColumnVisble("Text"))
            {
                i++;
            }
            if (strColumnName == "Text")
            {
                return i;
            }
            if (CheckGridColumnVisble("Notes"))
            {
                i++;
            }
            if (strColumnName == "Notes")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra1"))
            {
                i++;
            }
            if (strColumnName == "Extra1")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra2"))
            {
                i++;
            }
            if (strColumnName == "Extra2")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra3"))
            {
                i++;
            }
            if (strColumnName == "Extra3")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra4"))
            {
                i++;
            }
            if (strColumnName == "Extra4")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra5"))
            {
                i++;
            }
            if (strColumnName == "Extra5")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra6"))
            {
                i++;
            }
            if (strColumnName == "Extra6")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra7"))
            {
                i++;
            }
            if (strColumnName == "Extra7")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra8"))
            {
                i++;
            }
            if (strColumnName == "Extra8")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra9"))
            {
                i++;
            }
            if (strColumnName == "Extra9")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra10"))
            {
                i++;
            }
            if (strColumnName == "Extra10")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra11"))
            {
                i++;
            }
            if (strColumnName == "Extra11")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra12"))
            {
                i++;
            }
            if (strColumnName == "Extra12")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra13"))
            {
                i++;
            }
            if (strColumnName == "Extra13")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra14"))
            {
                i++;
            }
            if (strColumnName == "Extra14")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra15"))
            {
                i++;
            }
            if (strColumnName == "Extra15")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra16"))
            {
                i++;
            }
            if (strColumnName == "Extra16")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra17"))
            {
                i++;
            }
            if (strColumnName == "Extra17")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra18"))
            {
                i++;
            }
            if (strColumnName == "Extra18")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra19"))
            {
                i++;
            }
            if (strColumnName == "Extra19")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra20"))
            {
                i++;
            }
            if (strColumnName == "Extra20")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra21"))
            {
                i++;
            }
            if (strColumnName == "Extra21")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra22"))
            {
                i++;
            }
            if (strColumnName == "Extra22")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra23"))
            {
                i++;
            }
            if (strColumnName == "Extra23")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra24"))
            {
                i++;
            }
            if (strColumnName == "Extra24")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra25"))
            {
                i++;
            }
            if (strColumnName == "Extra25")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra26"))
            {
                i++;
            }
            if (strColumnName == "Extra26")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra27"))
            {
                i++;
            }
            if (strColumnName == "Extra27")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra28"))
            {
                i++;
            }
            if (strColumnName == "Extra28")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra29"))
            {
                i++;
            }
            if (strColumnName == "Extra29")
            {
                return i;
            }
            if (CheckGridColumnVisble("Extra30"))
            {
                i++;
            }
            if (strColumnName == "Extra30")
            {
                return i;
            }
            // The reconciled columns are counted only for reconciled data; without it, their names
            // fall through to 0.
            if (boolReconciled)
            {
                if (CheckGridColumnVisble("ReconID"))
                {
                    i++;
                }
                if (strColumnName == "ReconID")
                {
                    return i;
                }
                if (CheckGridColumnVisble("ReconDate"))
                {
                    i++;
                }
                if (strColumnName == "ReconDate")
                {
                    return i;
                }
                if (CheckGridColumnVisble("UserName"))
                {
                    i++;
                }
                if (strColumnName == "UserName")
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Decides whether a column is exported. Internal key and helper columns are always hidden,
        /// and ReconID also is unless the data is reconciled. Any other column is shown only when a
        /// settings row has exactly its name, compared case-sensitively, with ShowColumn true.
        /// Example: ReconID with boolReconciled false returns false before the settings are read.
        /// </summary>
        private bool CheckGridColumnVisble(string strColumnName)
        {
            if (!boolReconciled)
            {
                if (strColumnName == "AccountID" || strColumnName == "DevID" || strColumnName == "ReconID" ||
                    strColumnName == "SAmount" || strColumnName == "SAmount2" || strColumnName == "AccountType" ||
                    strColumnName == "ReconGroupID" || strColumnName == "TransID" || strColumnName == "ExtraID" ||
                    strColumnName == "RSelect")
                {
                    return false;
                }
            }
            else if (strColumnName == "AccountID" || strColumnName == "DevID" ||
                     strColumnName == "SAmount" || strColumnName == "SAmount2" || strColumnName == "AccountType" ||
                     strColumnName == "ReconGroupID" || strColumnName == "TransID" || strColumnName == "ExtraID" ||
                     strColumnName == "RSelect")
            {
                return false;
            }
            // Returns on the first matching row that is shown, so a name listed twice counts as
            // visible if any of its rows shows it. No matching row means hidden.
            for (int i = 0; i < dtColumnsSettings.Rows.Count; i++)
            {
                if (dtColumnsSettings.Rows[i]["ColumnName"].ToString() == strColumnName && Convert.ToBoolean(dtColumnsSettings.Rows[i]["ShowColumn"]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the GridColumnName of the first settings row with this ColumnName and ShowColumn
        /// true, or the empty string when there is none. Example: a shown row for Amount with
        /// caption Sum gives Sum. Only visible columns therefore get a caption.
        /// </summary>
        private string CheckGridColumnName(string strColumnName)
        {
            for (int i = 0; i < dtColumnsSettings.Rows.Count; i++)
            {
                if (dtColumnsSettings.Rows[i]["ColumnName"].ToString() == strColumnName)
                {
                    if (Convert.ToBoolean(dtColumnsSettings.Rows[i]["ShowColumn"]))
                    {
                        return dtColumnsSettings.Rows[i]["GridColumnName"].ToString();
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Loads the column settings of one reconciliation group by joining ReconGroups to
        /// ColumnsSettings on ColumnsSettingsID, ordered by the Order column. It fills the
        /// dtColumnsSettings field and returns that same object, so the field must already hold a
        /// table. The group ID is passed as a SQL parameter. On any error it shows a message and
        /// returns whatever was filled, usually nothing.
        /// </summary>
        private DataTable GetColumnSettings(int intReconGroupID)
        {
            string SQLSelect = @"SELECT 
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
  dbo.ColumnsSettings ON ReconGroups.ColumnsSettingsID = ColumnsSettings.ColumnsSettingsID
WHERE
  ReconGroups.ReconGroupID = @ReconGroupID
ORDER BY ColumnsSettings.[Order] ASC";
            try
            {
                // Runs inside the try, so an exception from it is shown by the same catch as a
                // query error.
                BusinessLogic.Login.CLoginHandler.CheckUserLogInDate();
                SqlConnection connection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand cmdData = new SqlCommand(SQLSelect, connection);
                cmdData.Parameters.AddWithValue("@ReconGroupID", intReconGroupID);
                // CommandTimeout is in seconds, so the query may run for up to an hour.
                cmdData.CommandTimeout = 3600;
                connection.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmdData);
                // Fill adds rows to whatever the table already holds. It is called once, from the
                // constructor, on a new empty table.
                da.Fill(dtColumnsSettings);
                connection.Close();
                da.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetColumnSettings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return dtColumnsSettings;
        }

        /// <summary>
        /// Returns the first path strPath\strFileName{n}.strExtension, with n from 0 to 9999, for
        /// which no file exists. Example: with Export_0.xlsx and Export_1.xlsx present it returns
        /// Export_2.xlsx. The extension is added after a dot, so pass it without one. When all
        /// 10,000 names are taken it returns the empty string.
        /// </summary>
        public string CheckTempFileExits(string strPath, string strFileName, string strExtension)
        {
            // Nothing else makes the application's Temp folder, and writing into it fails without it.
            Directory.CreateDirectory(strPath);
            for (int i = 0; i < 10000; i++)
            {
                string filePath = strPath + "\\" + strFileName + i.ToString() + "." + strExtension;
                if (!File.Exists(filePath))
                {
                    return filePath;
                }
            }
            return "";
        }

        /// <summary>
        /// Deletes every file in the folder, then empties and deletes each subfolder through
        /// recursion, leaving the folder itself in place. It throws on a missing folder or a file
        /// that cannot be deleted, such as a read-only or open one. Callers here catch and ignore
        /// that, so clearing can stop partway through.
        /// </summary>
        public void ClearFolder(string FolderName)
        {
            DirectoryInfo dir = new DirectoryInfo(FolderName);

            foreach (FileInfo fi in dir.GetFiles())
            {
                fi.Delete();
            }

            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                ClearFolder(di.FullName);
                di.Delete();
            }
        }
        /// <summary>
        /// CheckedChanged fires on the radio being unchecked as well, so each handler acts only
        /// when its own button is now checked. All and Checked hide the flag boxes; Flagged shows
        /// them.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSelectAll.Checked)
            {
                Flagged(false);
            }
        }
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSelectChecked.Checked)
            {
                Flagged(false);
            }
        }
        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSelectFlagged.Checked)
            {
                Flagged(true);
            }
        }
        /// <summary>
        /// Shows or hides the seven flag check boxes and their seven icons together. Ticks are left
        /// as they are, so hidden boxes keep their state, green, red, blue and yellow by default.
        /// Export and DevExpressExcelExport read the boxes only in Flagged mode.
        /// </summary>
        private void Flagged(bool boolFlagged)
        {
            cbFlagNone.Visible = boolFlagged;
            cbFlagGreen.Visible = boolFlagged;
            cbFlagRed.Visible = boolFlagged;
            cbFlagBlue.Visible = boolFlagged;
            cbFlagYellow.Visible = boolFlagged;
            cbFlagCheckmark.Visible = boolFlagged;
            cbFlagStop.Visible = boolFlagged;
            pictureBox1.Visible = boolFlagged;
            pictureBox2.Visible = boolFlagged;
            pictureBox3.Visible = boolFlagged;
            pictureBox4.Visible = boolFlagged;
            pictureBox5.Visible = boolFlagged;
            pictureBox6.Visible = boolFlagged;
            pictureBox7.Visible = boolFlagged;
        }
        /// <summary>
        /// Maps the delimiter choice into tbDelimiter. Fixed choices fill and lock it; Other
        /// empties it and lets the user type. Tab and Space are stored as the escapes \t and \s,
        /// which Export turns back into real characters before writing.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDelimiter.Text == "Tab")
            {
                tbDelimiter.Text = "\\t";
                tbDelimiter.Enabled = false;
            }
            if (cbDelimiter.Text == "Comma")
            {
                tbDelimiter.Text = ",";
                tbDelimiter.Enabled = false;
            }
            if (cbDelimiter.Text == "Semicolon")
            {
                tbDelimiter.Text = ";";
                tbDelimiter.Enabled = false;
            }
            if (cbDelimiter.Text == "Space")
            {
                tbDelimiter.Text = "\\s";
                tbDelimiter.Enabled = false;
            }
            if (cbDelimiter.Text == "Other")
            {
                tbDelimiter.Text = "";
                tbDelimiter.Enabled = true;
            }
        }
        /// <summary>
        /// Maps the wrapper choice into tbWrapper. None gives an empty locked box, quote and
        /// apostrophe fill and lock it, and Other empties it for typing.
        /// </summary>
        private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbWrapper.Text == "None")
            {
                tbWrapper.Text = "";
                tbWrapper.Enabled = false;
            }
            if (cbWrapper.Text == "\"")
            {
                tbWrapper.Text = "\"";
                tbWrapper.Enabled = false;
            }
            if (cbWrapper.Text == "'")
            {
                tbWrapper.Text = "'";
                tbWrapper.Enabled = false;
            }
            if (cbWrapper.Text == "Other")
            {
                tbWrapper.Text = "";
                tbWrapper.Enabled = true;
            }
        }
        private void radioButton7_CheckedChanged(object sender, EventArgs e)
        {
            // Fires on both check and uncheck, so the text settings hide again when another format
            // is picked.
            ShowTextFileSettings(rbExportText.Checked);
        }
        /// <summary>
        /// Shows or hides the delimiter, wrapper and extension labels, combos and boxes together;
        /// Export reads these only for the Text format.
        /// </summary>
        private void ShowTextFileSettings(bool boolShow)
        {
            label1.Visible = boolShow;
            label2.Visible = boolShow;
            label3.Visible = boolShow;
            cbDelimiter.Visible = boolShow;
            cbWrapper.Visible = boolShow;
            tbDelimiter.Visible = boolShow;
            tbWrapper.Visible = boolShow;
            ttbExtension.Visible = boolShow;
        }
        /// <summary>
        /// Replaces captions with strings from the application's resource manager. The keys do not
        /// follow the field names, for example rdbSelectAll reads FExport_radioButton1, so find a
        /// key from the line that sets it. gbSplit's own caption and the flag boxes are not set
        /// here and keep their designer text.
        /// </summary>
        private void SetupLang()
        {
            Text = AppSetting.resourceManager.GetString("FExport_Text");
            groupBox1.Text = AppSetting.resourceManager.GetString("FExport_groupBox1");
            rdbSelectAll.Text = AppSetting.resourceManager.GetString("FExport_radioButton1");
            rdbSelectChecked.Text = AppSetting.resourceManager.GetString("FExport_radioButton2");
            rdbSelectFlagged.Text = AppSetting.resourceManager.GetString("FExport_radioButton3");
            groupBox2.Text = AppSetting.resourceManager.GetString("FExport_groupBox2");
            cbExportColumnName.Text = AppSetting.resourceManager.GetString("FExport_checkBox8");
            cbSaveFile.Text = AppSetting.resourceManager.GetString("FExport_checkBox9");
            cbReverseSign.Text = AppSetting.resourceManager.GetString("FExport_checkBox1");
            rbExportExcel.Text = AppSetting.resourceManager.GetString("FExport_radioButton4");
            rbExportFormattedExcel.Text = AppSetting.resourceManager.GetString("FExport_rbExportFormattedExcel");
            rbExportExcelTab.Text = AppSetting.resourceManager.GetString("FExport_radioButton5");
            rbExportXML.Text = AppSetting.resourceManager.GetString("FExport_radioButton6");
            rbExportText.Text = AppSetting.resourceManager.GetString("FExport_radioButton7");
            label1.Text = AppSetting.resourceManager.GetString("FExport_label1");
            label2.Text = AppSetting.resourceManager.GetString("FExport_label2");
            label3.Text = AppSetting.resourceManager.GetString("FExport_label3");
            btnClose.Text = AppSetting.resourceManager.GetString("FExport_button3");
            btnExport.Text = AppSetting.resourceManager.GetString("FExport_button2");
            // Horizontal splits label the two sides Top and Bottom and return early. Otherwise
            // they get Left and Right.
            if (this.horizontal)
            {
                this.rbSelectLeft.Text = AppSetting.resourceManager.GetString("FExport_Top");
                this.rbSelectRight.Text = AppSetting.resourceManager.GetString("FExport_Bottom");
                return;
            }
            this.rbSelectLeft.Text = AppSetting.resourceManager.GetString("FExport_Left");
            this.rbSelectRight.Text = AppSetting.resourceManager.GetString("FExport_Right");
        }
    }
}
