/*
 * Saves the current transaction grid layout under a new or existing name, or renames a layout,
 * depending on Type. The caller sets Type, ReconGroupId and GridLayout or GridLayoutInfo before
 * showing the dialog. On load it fetches either the global layout list or the group's layout list,
 * fills the name combo box and builds a lowercased name list used to block duplicate names. Saving
 * and renaming go through the shared layout handler. The caller then reads DialogResult and, after
 * a save, the ID written back to GridLayout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EvvaFen.BusinessLogic;

namespace EvvaFen.GUI
{
    public partial class FSaveGridLayout : Form
    {
        public enum TYPE { SAVE, RENAME }
        public TYPE Type { get; set; }
        public int ReconGroupId { get; set; }
        public CTransactionGridLayout GridLayout
        {
            get => layout;
            // Setting the layout shows its name and marks the name as edited; in SAVE mode the
            // Load handler later resets both the text and the flag.
            set 
            { 
                layout = value;
                cbbName.Text = layout.Name;
                iscbbNameEdited = true;
            }
        }
        public CTransactionGridLayoutInfo GridLayoutInfo
        {
            get => layoutInfo;
            set
            {
                layoutInfo = value;
            }
        }

        private CTransactionGridLayout layout;
        private CTransactionGridLayoutInfo layoutInfo;
        /// <summary>
        /// False while the combo box shows placeholder text. The first text change after that
        /// enables Save, and Enter only triggers Save once this is true.
        /// </summary>
        private bool iscbbNameEdited;
        /// <summary>
        /// Holds the listed layout names plus "standard", all lowercased, and is rebuilt whenever
        /// the list source changes. The trimmed, lowercased typed name is checked against it to
        /// detect duplicates.
        /// </summary>
        private List<string> nameList;

        private static readonly CTransactionGridLayoutHandler layoutHandler = CTransactionGridLayoutHandler.Instance;

        public FSaveGridLayout()
        {
            InitializeComponent();
        }

        private void FSaveGridLayout_Load(object sender, EventArgs e)
        {
            SetupLang();

            // Global layouts are locked when the setting restricts them to admins and the user
            // lacks permission to all entities.
            bool disableGlobal = AppSetting.boolGlobalLayoutAdminOnly && !AppSetting.userCredentials.PermissionToAllEntities;

            if (GridLayout != null) 
            {
                // A restricted user who is saving starts with the box unchecked, so the group list
                // is loaded below; renaming keeps the layout's own global state.
                cbGlobal.Checked = GridLayout.IsGlobal && !(disableGlobal && Type == TYPE.SAVE); 
            }

            List<CTransactionGridLayoutInfo> layoutsInfo;
            if (this.cbGlobal.Checked)
            {
                layoutsInfo = layoutHandler.LoadGlobalGridLayoutList();
            }
            else 
            { 
                layoutsInfo = layoutHandler.LoadGridLayoutsList(this.ReconGroupId); 
            }
            nameList = layoutsInfo.ConvertAll(x => x.Name.ToLower());
            nameList.Add("Standard".ToLower());

            if (Type == TYPE.RENAME)
            {
                tbNewName.Visible = true;
                cbbName.Visible = false;
                cbGlobal.Enabled = false;
                // Rename mode edits only the text box, prefilled with the current name, and the
                // global flag cannot be changed.
                tbNewName.Text = this.layoutInfo.Name;
                iscbbNameEdited = true;
            }
            else
            {
                tbNewName.Visible = false;
                cbbName.Visible = true;
                cbbName.DataSource = layoutsInfo;
                cbbName.DisplayMember = "Name";
                cbbName.ValueMember = "ID";

                // Preselects the layout being saved: its global entry when global layouts are
                // allowed, otherwise its group entry when it has an ID. A new layout gets the
                // placeholder text with Save disabled until the name is edited, and so does a
                // global one a restricted user may not overwrite.
                if (this.GridLayout.IsGlobal && this.GridLayout.GlobalID != 0 && !disableGlobal) 
                {
                    cbbName.SelectedValue = this.GridLayout.GlobalID;
                    this.iscbbNameEdited = true;
                    this.btnSave.Enabled = true;
                }
                else if (this.GridLayout.ID != 0 && !this.GridLayout.IsGlobal)
                {
                    cbbName.SelectedValue = this.GridLayout.ID;
                    this.iscbbNameEdited = true;
                    this.btnSave.Enabled = true;
                }
                else
                {
                    cbbName.SelectedIndex = -1;
                    cbbName.Text = AppSetting.resourceManager.GetString("FSaveGridLayout_layout_name");
                    this.iscbbNameEdited = false;
                    this.btnSave.Enabled = false;
                }
            }

            if (disableGlobal)
            {
                cbGlobal.Enabled = false;
            }
        }
        
        private void SetupLang()
        {
            this.Text = AppSetting.resourceManager.GetString("FSaveGridLayout_title");
            this.lblInstruction.Text = AppSetting.resourceManager.GetString("FSaveGridLayout_instruction");
            this.lblName.Text = AppSetting.resourceManager.GetString("FSaveGridLayout_name");
            this.cbGlobal.Text = AppSetting.resourceManager.GetString("FSaveGridLayout_global");
            this.lblNotUnique.Text = AppSetting.resourceManager.GetString("FSaveGridLayout_not_unique");
            this.btnSave.Text = AppSetting.resourceManager.GetString("FSaveGridLayout_save");
            this.btnCancel.Text = AppSetting.resourceManager.GetString("FSaveGridLayout_cancel");

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (this.Type == TYPE.SAVE)
            {
                bool isNewLayout = true;
                // A non-null SelectedValue means an existing entry was picked, so the save
                // overwrites it and needs confirmation; a freely typed name leaves it null and is
                // saved as new.
                if (cbbName.SelectedValue != null)
                {
                    var res = MessageBox.Show(AppSetting.resourceManager.GetString("FSaveGridLayout_overwrite_dlg"), AppSetting.resourceManager.GetString("FSaveGridLayout_title"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (res != DialogResult.Yes)
                        return;
                    else
                    {
                        isNewLayout = false;
                        // The selected ID goes into GlobalID or ID to match the list shown; for
                        // example, overwriting global entry 7 sets GlobalID to 7.
                        if (cbGlobal.Checked)
                            layout.GlobalID = (int)cbbName.SelectedValue;
                        else
                            layout.ID = (int)cbbName.SelectedValue;
                    }
                }

                this.layout.Name = cbbName.Text.Trim();
                this.layout.IsGlobal = this.cbGlobal.Checked;
                // The handler returns the saved layout's ID, which is written back so the caller
                // can read it from GridLayout.
                int layoutID = layoutHandler.SaveGridLayout(ReconGroupId, this.GridLayout, isNewLayout);
                this.layout.ID = layoutID;
            }
            else
            {
                this.layoutInfo.Name = this.tbNewName.Text.Trim();
                layoutHandler.RenameLayout(this.layoutInfo);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cbGlobal_CheckedChanged(object sender, EventArgs e)
        {
            // Captured before the list is replaced and the selection cleared.
            string previousText = cbbName.Text;
            int previousSelectedIndex = cbbName.SelectedIndex;
            if (cbGlobal.Checked)
            {
                List<CTransactionGridLayoutInfo> layoutsInfo = layoutHandler.LoadGlobalGridLayoutList();
                nameList = layoutsInfo.ConvertAll(x => x.Name.ToLower());
                nameList.Add("Standard".ToLower());
                cbbName.DataSource = layoutsInfo;
                cbbName.SelectedIndex = -1;
                // A name the user typed freely (edited, nothing selected) is kept across the
                // switch. A picked entry or the placeholder falls back to the placeholder text
                // with Save disabled.
                if (iscbbNameEdited && previousSelectedIndex == -1)
                    cbbName.Text = previousText;
                else
                {
                    this.iscbbNameEdited = false;
                    cbbName.Text = "Layout name";
                    // Save is disabled after the text is set, because that text change runs
                    // cbbName_TextChanged, which enables it.
                    this.btnSave.Enabled = false;
                }
            }
            else
            {
                List<CTransactionGridLayoutInfo> layoutsInfo = layoutHandler.LoadGridLayoutsList(this.ReconGroupId);
                nameList = layoutsInfo.ConvertAll(x => x.Name.ToLower());
                nameList.Add("Standard".ToLower());
                cbbName.DataSource = layoutsInfo;
                cbbName.SelectedIndex = -1;
                if (iscbbNameEdited && previousSelectedIndex == -1)
                    cbbName.Text = previousText;
                else
                {
                    this.iscbbNameEdited = false;
                    cbbName.Text = "Layout name";
                    this.btnSave.Enabled = false;
                }
            }
        }

        private void nameFields_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter saves only once a name has been entered; Escape cancels from either name
            // field.
            switch (e.KeyData)
            {
                case Keys.Return:
                    if (this.iscbbNameEdited)
                        this.btnSave.PerformClick();
                    break;
                case Keys.Escape:
                    this.btnCancel.PerformClick();
                    break;
            }
        }

        private void cbbName_TextChanged(object sender, EventArgs e)
        {
            // Shared by the combo box and the rename text box, so the text is read from whichever
            // control raised the event.
            Control control = sender as Control;
            if (!this.iscbbNameEdited) 
            {
                this.btnSave.Enabled = true;
                this.iscbbNameEdited = true;
            }
            // A duplicate is only flagged when no list entry is selected, since a selected entry
            // means overwriting it. The check ignores case and surrounding spaces, so " Standard "
            // is rejected.
            if (this.cbbName.SelectedIndex == -1 && this.nameList != null && nameList.Contains(control.Text.Trim().ToLower()))
            {
                lblNotUnique.Visible = true;
                this.btnSave.Enabled = false;
            }
            else
            {
                lblNotUnique.Visible = false;
                this.btnSave.Enabled = true;
            }
        }
    }
}
