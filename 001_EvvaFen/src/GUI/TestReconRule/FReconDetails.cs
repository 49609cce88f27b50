/*
 * Shows a list of recon process records in a read-only grid with localized captions and
 * custom-drawn column headers. The constructor builds the controls first, then applies fonts,
 * texts and grid styling, since each later step changes controls created by InitializeComponent.
 * Callers pass data in through UpdateReconDetailsGrid, and both the Close button and the window's
 * close box hide the form instead of disposing it, so one instance can be reused.
 */
using DevExpress.XtraGrid.Views.Grid;
using EvvaFen.BusinessLogic.GridSettings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EvvaFen.GUI.TestReconRule
{
    public partial class FReconDetails : Form
    {
        public FReconDetails()
        {
            InitializeComponent();
            SetupForm();
            SetupLang();
            SetupGrid();
        }

        private void SetupForm()
        {
            buttonClose.Font = AppSetting.fontStandard;
        }

        private void SetupLang()
        {
            this.Text = AppSetting.resourceManager.GetString("FReconDetails_Text");

            buttonClose.Text = AppSetting.resourceManager.GetString("FReconDetails_buttonClose");

            gridColumnDateDiviationLeft.Caption = AppSetting.resourceManager.GetString("FReconDetails_gridColumnDateDiviationLeft");
            gridColumnDateDiviationRight.Caption = AppSetting.resourceManager.GetString("FReconDetails_gridColumnDateDiviationRight");
            gridColumnProcessed.Caption = AppSetting.resourceManager.GetString("FReconDetails_gridColumnProcessed");
            gridColumnReconciled.Caption = AppSetting.resourceManager.GetString("FReconDetails_gridColumnReconciled");
            gridColumnReconcileWithDeviation.Caption = AppSetting.resourceManager.GetString("FReconDetails_gridColumnReconcileWithDeviation");


            // Index 0 is the "No" item bound to false and index 1 is the "Yes" item bound to true,
            // in the order the designer adds them; reordering them there would swap these labels.
            repositoryItemImageComboBoxReconcileWithDeviation.Items[0].Description = AppSetting.resourceManager.GetString("FReconDetails_No");
            repositoryItemImageComboBoxReconcileWithDeviation.Items[1].Description = AppSetting.resourceManager.GetString("FReconDetails_Yes");

        }

        private void SetupGrid()
        {
            CGridSettingsHandler.SetupStandardGridSettings(gridControlReconDetails, gridViewReconDetails);
            // The per-column styling runs after the standard grid settings, so these values are
            // the last ones set on each column.
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewReconDetails.Columns)
            {
                AddDefaultAppearanceToColumn(column);
            }
        }

        private void AddDefaultAppearanceToColumn(DevExpress.XtraGrid.Columns.GridColumn column)
        {
            Font fontCell = AppSetting.fontStandard;
            Font fontHeader = new Font(AppSetting.fontStandard, FontStyle.Bold);

            // Together these let a cell open its editor, such as the Yes/No combo, while keeping
            // its value unchangeable.
            column.OptionsColumn.AllowEdit = true;
            column.OptionsColumn.ReadOnly = true;
            column.AppearanceHeader.Font = fontHeader;
            column.AppearanceHeader.BackColor = AppSetting.colorAppColor1;
            column.AppearanceHeader.ForeColor = Color.White;
            column.AppearanceCell.Font = fontCell;
        }

        public void UpdateReconDetailsGrid(List<Elravik.ReconProcess> reconProcess)
        {
            // RefreshDataSource makes the grid read the list again, even when the same list
            // instance is passed after its contents changed.
            gridControlReconDetails.DataSource = reconProcess;
            gridControlReconDetails.RefreshDataSource();

        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void gridViewReconDetails_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            Rectangle bounds = e.Bounds;
            // The fill is drawn two pixels narrower than the header, while the border below uses
            // the full bounds, which leaves a visible gap at the right edge.
            bounds.Width = bounds.Width - 2;
            // Start and end colors are the same, so the gradient paints a solid fill.
            using (Brush brush = new LinearGradientBrush(e.Bounds,
                AppSetting.colorAppColor1,
                AppSetting.colorAppColor1,
                LinearGradientMode.ForwardDiagonal))
            {
                e.Cache.FillRectangle(brush, bounds);
                e.Appearance.DrawString(e.Cache, e.Info.Caption, e.Info.CaptionRect);
                e.Cache.DrawRectangle(Pens.LightGray, e.Bounds);
                // Marking the event handled turns off default header painting, so the loop below
                // has to draw the header's inner elements itself.
                e.Handled = true;
            }
            foreach (DevExpress.Utils.Drawing.DrawElementInfo element in e.Info.InnerElements)
            {
                if (element.Visible)
                {
                    DevExpress.Utils.Drawing.ObjectPainter.DrawObject(e.Cache, element.ElementPainter, element.ElementInfo);
                }
            }
        }

        /// <summary>
        /// Closing by the user is cancelled and the form only hidden, so one instance can be shown again with
        /// its grid and captions intact. Without the cancel, the form would be disposed and a later
        /// Show would fail.
        /// </summary>
        private void FReconDetails_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user is turned into a hide; other close reasons let the
            // form close normally.
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            Hide();
            e.Cancel = true;           
        }
    }
}
