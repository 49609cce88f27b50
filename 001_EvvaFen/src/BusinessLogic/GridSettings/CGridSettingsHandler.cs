/*
 * Saves and loads per-user grid layouts through the storage layer and applies the program's
 * standard look to DevExpress grids. The storage wrappers catch failures and show them in an error
 * box. The setup methods change the given GridControl, GridView or GridColumn in place and keep no
 * state of their own. SetupStandardGridSettings adds one more group summary item on every call.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using EvvaFen.Storage.GridSettings;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.GridSettings
{
    class CGridSettingsHandler
    {
        /// <summary>
        /// Looks up by user and grid type. After a failure, the result is an empty GridLayout with
        /// ID 0 and null XML.
        /// </summary>
        public static CGridSettings.GridLayout GetGridLayout(int userID, int gridType)
        {
            CGridSettings.GridLayout gridLayout = new CGridSettings.GridLayout();

            try
            {
                CGridSettingsStore store = new CGridSettingsStore();
                gridLayout = store.GetGridLayout(userID, gridType);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetGridLayout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return gridLayout;
        }

        /// <summary>
        /// Failures are only shown, so the caller cannot tell whether the layout was saved.
        /// </summary>
        public static void AddGridLayout(int userID, int gridType, string xML, string Name)
        {
            try
            {
                CGridSettingsStore store = new CGridSettingsStore();
                store.AddGridLayout(userID, gridType, xML, Name);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error AddGridLayout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void UpdateGridLayout(int gridLayoutID, string xML)
        {
            try
            {
                CGridSettingsStore store = new CGridSettingsStore();
                store.UpdateGridLayout(gridLayoutID, xML);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error UpdateGridLayout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void SetupStandardGridSettings(GridControl gridControl, GridView gridView)
        {
            //Summary
            gridView.GroupSummary.Add(DevExpress.Data.SummaryItemType.Count, string.Empty); //Added so that the Xml stores the Summary style
            
            // Grid settings
            gridControl.Font = AppSetting.fontStandard;

            // Hides the row indicator, the grid lines and the group panel, and lets column headers
            // grow in height to fit wrapped text.
            gridView.OptionsView.ShowIndicator = false;
            gridView.OptionsView.ShowVerticalLines = DefaultBoolean.False;
            gridView.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsView.ColumnHeaderAutoHeight = DefaultBoolean.True;

            //Allow the user to right click and edit Conditional Formatting and Summary settings
            gridView.OptionsMenu.ShowConditionalFormattingItem = true;
            // Makes the conditional-formatting rules that users add get written into the saved
            // layout XML together with the columns.
            gridView.OptionsLayout.StoreFormatRules = true;
            gridView.OptionsMenu.ShowFooterItem = true;
            gridView.OptionsMenu.ShowAddNewSummaryItem = DefaultBoolean.True;
            gridView.OptionsMenu.ShowGroupSummaryEditorItem = true;

            // The default look and feel must be turned off first; otherwise the control follows
            // the application-wide skin and SetSkinStyle has no effect.
            gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            gridControl.LookAndFeel.SetSkinStyle(AppSetting.DefaultDevExpressSkinStyle);

            // UseForeColor must be true, or the white header text colour is ignored.
            gridView.Appearance.HeaderPanel.Options.UseForeColor = true;
            gridView.Appearance.HeaderPanel.ForeColor = Color.White;
        }

        public static void AtivateEvenAndOddRowsInGridView(GridView gridView)
        {
            gridView.OptionsView.EnableAppearanceEvenRow = true;
            gridView.OptionsView.EnableAppearanceOddRow = true;
            // The net result is light grey (245, 245, 245) odd rows and white even rows.
            gridView.Appearance.OddRow.BackColor = Color.White;
            gridView.Appearance.OddRow.BackColor = Color.FromArgb(245, 245, 245);
            gridView.Appearance.EvenRow.BackColor = Color.White;
        }

        public static void SetupDefaultNumericFormat(GridColumn col)
        {
            // UnboundType takes effect only for unbound columns. N2 shows two decimals with group
            // separators, so 1234.5 displays as 1,234.50 under an English culture.
            col.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.DisplayFormat.FormatString = "N2";
        }

        public static void SetupDefaultDateFormat(GridColumn col)
        {
            // The "d" format shows the current culture's short date without a time.
            col.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            col.DisplayFormat.FormatString = "d";
        }
    }
}
