/*
 * Shows a fixed-size dialog with read-only HTML text in a rich edit control. The static
 * SetInfoType picks which text it shows: the wrong-version notice or general info. On setup the
 * current culture picks the language combo index, and that change fires SelectedIndexChanged,
 * which loads the language tags and rebuilds the document and the Close caption. Two link labels
 * open outside targets through the shell. Ctrl+Alt+Q opens a database connection editor, after
 * which the application restarts or the earlier connection string is put back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen.GUI.Login
{
    public class FLoginInfo : Form
    {
        // Variables
        public enum InfoType { WrongVersion, Info }
        /// <summary>
        /// This is static, so it is shared by all instances and should be set before the form is
        /// shown. SetupHTMLInfo reads it on every language change. It defaults to WrongVersion, the
        /// first member.
        /// </summary>
        public static InfoType SetInfoType;

        private System.ComponentModel.IContainer components;
        private Button buttonClose;
        private DevExpress.XtraRichEdit.RichEditControl richEditControlInfo;
        private LinkLabel linkLabelDownload;
        private LinkLabel linkLabelSupport;
        private DevExpress.XtraEditors.ImageComboBoxEdit imageComboBoxEditLang;
        private ImageList imageListLang;

        public FLoginInfo()
        {
            InitializeComponent();
            SetupForm();
        }

        private void SetupForm()
        {
            // The form gets KeyDown before the focused control, which the Ctrl+Alt+Q shortcut
            // relies on.
            this.KeyPreview = true;

            // This sets a default on a DevExpress class, not just on this control.
            DevExpress.XtraRichEdit.RichEditControlCompatibility.DefaultFontName = "Microsoft Sans Serif";
            this.richEditControlInfo.ActiveView.BackColor = System.Drawing.SystemColors.Control;

            linkLabelDownload.Font = AppSetting.fontStandard;
            linkLabelSupport.Font = AppSetting.fontStandard;
            buttonClose.Font = AppSetting.fontStandard;
            this.imageComboBoxEditLang.Font = AppSetting.fontStandard;

            this.Text = CLicense.ProductName;

            // Swedish cultures map to index 1, "nb-NO", "nb-SJ" and "nn-NO" to 2, and any other
            // culture to 0. For example, "fi-FI" gives 0. Setting the index raises
            // SelectedIndexChanged, which fills the document.
            if (System.Globalization.CultureInfo.CurrentCulture.Name.ToString() == "sv-SE" ||
                System.Globalization.CultureInfo.CurrentCulture.Name.ToString() == "sv-FI" ||
                System.Globalization.CultureInfo.CurrentCulture.Name.ToString() == "sv-AX")
            {
                imageComboBoxEditLang.SelectedIndex = 1;
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.Name.ToString() == "nb-NO" ||
                System.Globalization.CultureInfo.CurrentCulture.Name.ToString() == "nb-SJ" ||
                System.Globalization.CultureInfo.CurrentCulture.Name.ToString() == "nn-NO")
            {
                imageComboBoxEditLang.SelectedIndex = 2;
            }
            else
            {
                imageComboBoxEditLang.SelectedIndex = 0;
            }          
        }

        // Hide the vertical scroll bar in XtraRichEdit whenever the scroll bar is disabled.
        private void richEditControlInfo_ContentChanged(object sender, EventArgs e)
        {
            DevExpress.XtraRichEdit.RichEditControl rec = sender as DevExpress.XtraRichEdit.RichEditControl;
            // BeginInvoke posts the check to run later on the UI thread, after this ContentChanged
            // handler has returned.
            this.BeginInvoke((MethodInvoker)(() => {
                // VerticalScrollBar is not public, so it is read by reflection. If the value is
                // not a ScrollBarBase, vsb is null and visibility stays as it was.
                DevExpress.XtraEditors.ScrollBarBase vsb =
                    typeof(DevExpress.XtraRichEdit.RichEditControl).GetProperty("VerticalScrollBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(sender, null) as DevExpress.XtraEditors.ScrollBarBase;
                if (vsb != null)
                {
                    // Visibility follows Enabled: an enabled bar is shown and a disabled one is
                    // hidden.
                    if (vsb.Enabled)
                        rec.Options.VerticalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Visible;
                    else
                        rec.Options.VerticalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
                }
            }));
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void linkLabelDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabelDownload.LinkVisited = true;
            System.Diagnostics.Process.Start("http://downloads.vendor.example");
        }

        private void linkLabelSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabelSupport.LinkVisited = true;
            System.Diagnostics.Process.Start("mailto:support@vendor.example");
        }

        private void imageComboBoxEditLang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The indices match the combo items built in InitializeComponent: 0 en, 1 sv, 2 no.
            // Any other index leaves the text and caption unchanged.
            if (imageComboBoxEditLang.SelectedIndex == 0)
            {
                SetupHTMLInfo(CLoginLang.Lang.English);
            }
            else if (imageComboBoxEditLang.SelectedIndex == 1)
            {
                SetupHTMLInfo(CLoginLang.Lang.Swedish);
            }
            else if (imageComboBoxEditLang.SelectedIndex == 2)
            {
                SetupHTMLInfo(CLoginLang.Lang.Norwegian);
            }
        }

        private void SetupHTMLInfo(CLoginLang.Lang lang)
        {
            CLoginLang.Tags tags = CLoginLangHandler.GetLangTags(lang);

            buttonClose.Text = tags.ButtonClose;

            // The whole range is cleared first so that the new HTML replaces the old text rather
            // than being added to it.
            this.richEditControlInfo.Document.Delete(this.richEditControlInfo.Document.Range);

            if (SetInfoType == InfoType.WrongVersion)
            {
                this.richEditControlInfo.Document.InsertHtmlText(this.richEditControlInfo.Document.CaretPosition, CLoginLangHandler.SetupWrongVersionInfo(tags));
            }
            else if (SetInfoType == InfoType.Info)
            {
                this.richEditControlInfo.Document.InsertHtmlText(this.richEditControlInfo.Document.CaretPosition, CLoginLangHandler.SetupInfo(tags));
            }
        }

        private void FLoginInfo_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt, Control and Q must all be held at once.
            if (e.Alt && e.Control && e.KeyCode == Keys.Q)
            {
                SetConnEditToTrue();
            }
        }

        private void SetConnEditToTrue()
        {
            DialogResult dialogResult = MessageBox.Show("Do you want to change settings for EvvaFen database connection?",
                    "EvvaFen Database Connection", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // The current connection string is saved first because the editor dialog may overwrite
            // AppSetting.strConnectionString.
            if (dialogResult == DialogResult.Yes)
            {
                // Set old Conenction String
                String orginalConnectionString = AppSetting.strConnectionString;

                // Set to to be able to change Database Connection Setting
                AppSetting.boolDBChange = true;
                // boolDBCancel starts as true, so the change is kept only if the editor sets it to
                // false.
                AppSetting.boolDBCancel = true;

                //Edit DB Connection
                FEditDBConnection f = new FEditDBConnection();
                f.ShowDialog(this);

                // ShowDialog blocks, so this runs after the editor closes. False means accepted,
                // and the application restarts, with any exception from Restart ignored. True
                // restores the saved string.
                if (AppSetting.boolDBCancel == false)
                {
                    try
                    {
                        Application.Restart();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    AppSetting.strConnectionString = orginalConnectionString;
                }
            }
        }

        /// <summary>
        /// The components container, which holds imageListLang, is disposed only on an explicit
        /// dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Each combo item's value and image index equal its position, so items 0 to 2 show
        /// imageListLang images 0 to 2 and match the indices used by the language handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FLoginInfo));
            this.buttonClose = new System.Windows.Forms.Button();
            this.richEditControlInfo = new DevExpress.XtraRichEdit.RichEditControl();
            this.linkLabelDownload = new System.Windows.Forms.LinkLabel();
            this.linkLabelSupport = new System.Windows.Forms.LinkLabel();
            this.imageComboBoxEditLang = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.imageListLang = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxEditLang.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonClose.Location = new System.Drawing.Point(271, 515);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 27);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // richEditControlInfo
            // 
            this.richEditControlInfo.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.richEditControlInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richEditControlInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.richEditControlInfo.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Document;
            this.richEditControlInfo.Location = new System.Drawing.Point(2, 26);
            this.richEditControlInfo.Name = "richEditControlInfo";
            this.richEditControlInfo.ReadOnly = true;
            this.richEditControlInfo.Size = new System.Drawing.Size(596, 396);
            this.richEditControlInfo.TabIndex = 2;
            this.richEditControlInfo.ContentChanged += new System.EventHandler(this.richEditControlInfo_ContentChanged);
            // 
            // linkLabelDownload
            // 
            this.linkLabelDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelDownload.AutoSize = true;
            this.linkLabelDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelDownload.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.linkLabelDownload.Location = new System.Drawing.Point(12, 422);
            this.linkLabelDownload.Name = "linkLabelDownload";
            this.linkLabelDownload.Size = new System.Drawing.Size(154, 16);
            this.linkLabelDownload.TabIndex = 3;
            this.linkLabelDownload.TabStop = true;
            this.linkLabelDownload.Text = "http://downloads.vendor.example";
            this.linkLabelDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDownload_LinkClicked);
            // 
            // linkLabelSupport
            // 
            this.linkLabelSupport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelSupport.AutoSize = true;
            this.linkLabelSupport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelSupport.Location = new System.Drawing.Point(12, 457);
            this.linkLabelSupport.Name = "linkLabelSupport";
            this.linkLabelSupport.Size = new System.Drawing.Size(122, 16);
            this.linkLabelSupport.TabIndex = 4;
            this.linkLabelSupport.TabStop = true;
            this.linkLabelSupport.Text = "support@vendor.example";
            this.linkLabelSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSupport_LinkClicked);
            // 
            // imageComboBoxEditLang
            // 
            this.imageComboBoxEditLang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imageComboBoxEditLang.Location = new System.Drawing.Point(536, 5);
            this.imageComboBoxEditLang.Name = "imageComboBoxEditLang";
            this.imageComboBoxEditLang.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.imageComboBoxEditLang.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("en", ((object)(0)), 0),
             new DevExpress.XtraEditors.Controls.ImageComboBoxItem("sv", ((object)(1)), 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("no", ((object)(2)), 2)});
            this.imageComboBoxEditLang.Properties.SmallImages = this.imageListLang;
            this.imageComboBoxEditLang.Size = new System.Drawing.Size(59, 20);
            this.imageComboBoxEditLang.TabIndex = 5;
            this.imageComboBoxEditLang.SelectedIndexChanged += new System.EventHandler(this.imageComboBoxEditLang_SelectedIndexChanged);
            // 
            // imageListLang
            // 
            this.imageListLang.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLang.ImageStream")));
            this.imageListLang.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLang.Images.SetKeyName(0, "United-Kingdom-Flag.png");
            this.imageListLang.Images.SetKeyName(1, "Swedish.png");
            this.imageListLang.Images.SetKeyName(2, "Norway.png");
            // 
            // FLoginInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(610, 554);
            this.Controls.Add(this.imageComboBoxEditLang);
            this.Controls.Add(this.linkLabelSupport);
            this.Controls.Add(this.linkLabelDownload);
            this.Controls.Add(this.richEditControlInfo);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(616, 550);
            this.Name = "FLoginInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FLoginInfo_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxEditLang.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
