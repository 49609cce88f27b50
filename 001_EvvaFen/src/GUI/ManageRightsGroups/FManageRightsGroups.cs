/*
 * Shows the stored rights groups and lets the user add, edit or delete one, each group having a
 * name, a filter condition over Entity and ReconGroup, and a set of member users.
 * RefreshRightsGroups loads the groups from CManageRightsGroupsHandler into the group list, and
 * GetSelectedRightGroup copies the selected group's name, FilterString and members into the
 * right-hand panels. Add and Edit call EnableEdit(true), which swaps the read-only member list for
 * a checked user list and locks the group list. Save or Cancel then reload the groups and call
 * EnableEdit(false). The _newRightsGroup flag, set by Add, tells Save whether to insert or update.
 */
using DevExpress.XtraEditors;
using EvvaFen.BusinessLogic.ManageRightsGroups;
using EvvaFen.GUI.StandardControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvvaFen.GUI.ManageRightsGroups
{
  public partial class FManageRightsGroups : Form
  {
    /// <summary>
    /// Checked member list used only while editing. It is created here in code rather than by the
    /// designer, placed in split4.Panel2 on top of listBoxSelectorMembers, and EnableEdit makes
    /// exactly one of the two visible.
    /// </summary>
    private CheckedListBoxSelector _checkedListBoxSelector;
    /// <summary>
    /// True from Add until a successful Save or a Cancel. buttonSave_Click uses it to choose
    /// between insert and update, and to skip reading the selected group's ID.
    /// </summary>
    private bool _newRightsGroup = false;
    public FManageRightsGroups()
    {
      InitializeComponent();
      SetupForm();
      SetupLang();
      // Runs after InitializeComponent so the panel and label widths already exist. The
      // SizeChanged handler of split5.Panel1 keeps it current afterwards; under Mono the panels
      // get their first size without a SizeChanged that fits, so it runs again once shown.
      CalculateTextBoxWidth();
      Shown += (s, e) => CalculateTextBoxWidth();
    }

    private void SetupForm()
    {
      // Main toolstrips
      toolStripRightsGroups.Renderer = new MySR();
      // Replaces the designer's ActiveCaption background on the three header strips and their
      // labels with the application colour; MySR removes the strip border.
      toolStripRightsGroups.BackColor = AppSetting.colorAppColor1;
      toolStripLabelRightsGroups.BackColor = AppSetting.colorAppColor1;

      toolStripConditions.Renderer = new MySR();
      toolStripConditions.BackColor = AppSetting.colorAppColor1;
      toolStripLabelConditions.BackColor = AppSetting.colorAppColor1;

      toolStripMembers.Renderer = new MySR();
      toolStripMembers.BackColor = AppSetting.colorAppColor1;
      toolStripLabelMembers.BackColor = AppSetting.colorAppColor1;

      // Builds a bold copy of the standard application font for the header labels; the buttons and
      // text box use the plain font.
      toolStripLabelRightsGroups.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
      toolStripLabelConditions.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
      toolStripLabelMembers.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);

      toolStripLabelRightsGroup.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
      toolStripTextBoxRightsGroup.Font = AppSetting.fontStandard;

      // Edit toolstrip for the rights groups
      toolStripButtonAdd.Font = AppSetting.fontStandard;
      toolStripButtonEdit.Font = AppSetting.fontStandard;
      toolStripButtonDelete.Font = AppSetting.fontStandard;

      // Bottom buttons
      buttonCancel.Font = AppSetting.fontStandard;
      buttonClose.Font = AppSetting.fontStandard;
      buttonSave.Font = AppSetting.fontStandard;

      // Setup filter control
      System.Data.DataTable dataTable = new System.Data.DataTable();
      // The table has columns but no rows. It only tells the filter control which fields exist and
      // their localized captions, so the user can build conditions on Entity and ReconGroup whose
      // FilterString is stored as the group's conditions.
      dataTable.Columns.Add("Entity", typeof(string));
      dataTable.Columns["Entity"].Caption = AppSetting.resourceManager.GetString("FManageRightsGroups_Entity");
      dataTable.Columns.Add("ReconGroup", typeof(string));
      dataTable.Columns["ReconGroup"].Caption = AppSetting.resourceManager.GetString("FManageRightsGroups_ReconciliationGroup");
      filterControlEntityReconGroup.SourceControl = dataTable.DefaultView;

      // Setup listboxselector for the rights groups
      listBoxSelectorRightsGroups.SetValueMember("RightsGroupID");
      listBoxSelectorRightsGroups.SetDisplayMember("RightsGroupName");

      listBoxSelectorMembers.SetValueMember("UserID");
      listBoxSelectorMembers.SetDisplayMember("Name");

      _checkedListBoxSelector = new CheckedListBoxSelector();
      _checkedListBoxSelector.SetValueMember("UserID");
      _checkedListBoxSelector.SetDisplayMember("Name");
      // IsMember sets each user's check state, so the same User objects serve for both membership
      // display and editing.
      _checkedListBoxSelector.SetCheckMember("IsMember");
      split4.Panel2.Controls.Add(_checkedListBoxSelector);
      _checkedListBoxSelector.Dock = DockStyle.Fill;
      _checkedListBoxSelector.Visible = false;

      // Refresh Rights group list
      RefreshRightsGroups();

      // Starts in view mode: the filter, the name box, Save and Cancel are disabled, and the
      // read-only member list is shown.
      EnableEdit(false);
      listBoxSelectorRightsGroups.SetListBoxSelectorInFocus();
    }

    private void SetupLang()
    {
      Text = AppSetting.resourceManager.GetString("FManageRightsGroups_Text");

      toolStripLabelRightsGroups.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_toolStripLabelRightsGroups");
      toolStripLabelConditions.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_toolStripLabelConditions");
      toolStripLabelMembers.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_toolStripLabelMembers");
      toolStripButtonAdd.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_toolStripButtonAdd");
      toolStripButtonEdit.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_toolStripButtonEdit");
      toolStripButtonDelete.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_toolStripButtonDelete");
      toolStripLabelRightsGroup.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_toolStripLabelRightsGroup");
      buttonCancel.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_buttonCancel");
      buttonSave.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_buttonSave");
      buttonClose.Text = AppSetting.resourceManager.GetString("FManageRightsGroups_buttonClose");
    }

    // This event is also trigger when empty the rights groups listbox
    private void listBoxSelectorRightsGroups_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Also fires when the list is emptied; GetSelectedRightGroup then finds no selection and
      // leaves the panels unchanged.
      GetSelectedRightGroup();
    }

    // Get the selected rights group and bind members and conditions
    private void GetSelectedRightGroup()
    {
      // With no selection the cast gives null, and the name, filter and member panels keep their
      // previous contents.
      CManageRightsGroups.RightsGroup rightsGroup = listBoxSelectorRightsGroups.GetSelected() as CManageRightsGroups.RightsGroup;
      if (rightsGroup != null)
      {
        toolStripTextBoxRightsGroup.Text = rightsGroup.RightsGroupName;

        // Filter condition
        filterControlEntityReconGroup.FilterString = rightsGroup.RightsGroupConditions;

        // Members
        listBoxSelectorMembers.RefreshData(CManageRightsGroupsHandler.GetRightsGroupsMembers(rightsGroup.RightsGroupID));
      }
    }

    // Bind the right groups
    // newRightsGroupID is set when saving a group, the list is refresh and the new created is selected
    private void RefreshRightsGroups(int? newRightsGroupID = null)
    {
      // After a save of a new group, newRightsGroupID makes the selector select that group; with
      // null the selection is left to RefreshData.
      List<CManageRightsGroups.RightsGroup> rightsGroups = CManageRightsGroupsHandler.GetRightsGroups();
      listBoxSelectorRightsGroups.RefreshData(rightsGroups, newRightsGroupID);

      // Enable the edit toolstrip
      toolStripButtonEdit.Enabled = true;
      toolStripButtonDelete.Enabled = true;
      toolStripButtonAdd.Enabled = true;
      listBoxSelectorRightsGroups.EnableListBoxSelector(true);

      // If we don't have any rights groups, disable manage options
      if (rightsGroups.Count == 0)
      {
        toolStripButtonEdit.Enabled = false;
        toolStripButtonDelete.Enabled = false;
        return;
      }

      // Enable the edit toolstrip
      toolStripEditRightsGroups.Enabled = true;

      GetSelectedRightGroup();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // Reset changes and disable gui manage
      RefreshRightsGroups();
      EnableEdit(false);
      _newRightsGroup = false;
    }

    private void buttonSave_Click(object sender, EventArgs e)
    {
      // Validations
      if (toolStripTextBoxRightsGroup.Text.Trim() == "")
      {
        MessageBox.Show(AppSetting.resourceManager.GetString("FManageRightsGroups_RightsGroupNameEmpty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        toolStripTextBoxRightsGroup.Focus();
        return;
      }

      // The ID passed to the name check is -1 for a new group and the selected group's own ID when
      // editing.
      int rightsGroupId = -1;
      if (!_newRightsGroup)
        rightsGroupId = (listBoxSelectorRightsGroups.GetSelected() as CManageRightsGroups.RightsGroup).RightsGroupID;

      if (CManageRightsGroupsHandler.RightsGroupNameExist(toolStripTextBoxRightsGroup.Text, rightsGroupId))
      {
        MessageBox.Show(AppSetting.resourceManager.GetString("FManageRightsGroups_RightsGroupNameExixt"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      // Get all checked items
      CheckedListBoxControl.CheckedItemCollection checkedItems = _checkedListBoxSelector.GetCheckedItems();
      List<CManageRightsGroups.User> checkedItemsList = new List<CManageRightsGroups.User>();
      foreach (CManageRightsGroups.User item in checkedItems)
      {
        checkedItemsList.Add(item);
      }


      // New rights group
      int? newRightsGroupID = null;
      if (_newRightsGroup)
      {
        CManageRightsGroups.RightsGroup rightsGroup = new CManageRightsGroups.RightsGroup();
        rightsGroup.RightsGroupName = toolStripTextBoxRightsGroup.Text;
        rightsGroup.RightsGroupConditions = filterControlEntityReconGroup.FilterString;
        // The returned ID is used to store memberships and later to reselect the new group in
        // RefreshRightsGroups.
        newRightsGroupID = CManageRightsGroupsHandler.AddRightsGroup(rightsGroup, checkedItemsList);
        CManageRightsGroupsHandler.DeleteOrAddMembers(newRightsGroupID.Value, checkedItemsList);

        _newRightsGroup = false;
      }

      else // Update rights group
      {
        // Get the current members of the rights group
        CManageRightsGroups.RightsGroup rightsGroupOld = (listBoxSelectorRightsGroups.GetSelected() as CManageRightsGroups.RightsGroup);
        // Reads the members as stored before this edit (users whose IsMember is true), so
        // UpdateRightsGroup receives both the old and new group and the old and new member lists.
        List<CManageRightsGroups.User> usersOldFilterMember = CManageRightsGroupsHandler.GetCheckedUsersListByRightGroup(rightsGroupOld.RightsGroupID).Where(x => x.IsMember).ToList();

        CManageRightsGroups.RightsGroup rightsGroup = new CManageRightsGroups.RightsGroup();
        rightsGroup.RightsGroupName = toolStripTextBoxRightsGroup.Text;
        rightsGroup.RightsGroupConditions = filterControlEntityReconGroup.FilterString;
        rightsGroup.RightsGroupID = rightsGroupOld.RightsGroupID;

        // Update database
        CManageRightsGroupsHandler.UpdateRightsGroup(rightsGroupOld, rightsGroup, usersOldFilterMember, checkedItemsList);
        // The helper collects the checked users again from the same checked list, giving the same
        // list as checkedItemsList above.
        DeleteOrAddMembers(rightsGroupOld.RightsGroupID);
      }

      // On an update newRightsGroupID is still null, so only a newly added group gets explicitly
      // selected.
      RefreshRightsGroups(newRightsGroupID);
      EnableEdit(false);
    }

    // Delete and insert the checked users rights group members
    private void DeleteOrAddMembers(int rightsGroupID)
    {
      // Get all checked items
      CheckedListBoxControl.CheckedItemCollection checkedItems = _checkedListBoxSelector.GetCheckedItems();
      List<CManageRightsGroups.User> checkedItemsList = new List<CManageRightsGroups.User>();
      foreach (CManageRightsGroups.User item in checkedItems)
      {
        checkedItemsList.Add(item);
      }

      // Save members
      CManageRightsGroupsHandler.DeleteOrAddMembers(rightsGroupID, checkedItemsList);
    }

    private void buttonClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    // Calculate text box width
    private void CalculateTextBoxWidth()
    {
      // Example: a panel 330 wide and a label 93 wide give 330 - 93 - 10 = 227 for the text box;
      // the 10 leaves some slack beside the label.
      int panelWidth = split5.Panel1.Width;
      int labelWidth = toolStripLabelRightsGroup.Width;
      int width = panelWidth - labelWidth - 10;
      toolStripTextBoxRightsGroup.Width = width;
      // Mono lays the box out at its text box's preferred width, which follows the text (none after Add).
      toolStripTextBoxRightsGroup.TextBox.MinimumSize = new Size(width, 0);
    }

    private void splitContainer1_Panel1_SizeChanged(object sender, EventArgs e)
    {
      // Wired to split5.Panel1.SizeChanged in the designer, so the name box follows the panel as
      // the form or splitters resize.
      CalculateTextBoxWidth();
    }

    private void toolStripButtonAdd_Click(object sender, EventArgs e)
    {
      // Clears the name and filter so the new group starts blank; the checked list below is loaded
      // with all users.
      toolStripTextBoxRightsGroup.Text = "";
      filterControlEntityReconGroup.FilterString = "";
      EnableEdit(true);

      // Set the state
      _newRightsGroup = true;

      // Focus name textbox
      this.toolStripTextBoxRightsGroup.Focus();

      // Disable edit buttons
      toolStripButtonEdit.Enabled = false;
      toolStripButtonDelete.Enabled = false;
      toolStripButtonAdd.Enabled = false;
      // Locking the group list stops the selection from changing mid-edit, since Save reads the
      // selected group when updating.
      listBoxSelectorRightsGroups.EnableListBoxSelector(false);

      _checkedListBoxSelector.RefreshData(CManageRightsGroupsHandler.GetAllUsers());
    }

    private void toolStripButtonEdit_Click(object sender, EventArgs e)
    {
      // Enable edit
      EnableEdit(true);

      // Disable edit buttons
      toolStripButtonEdit.Enabled = false;
      toolStripButtonDelete.Enabled = false;
      toolStripButtonAdd.Enabled = false;
      listBoxSelectorRightsGroups.EnableListBoxSelector(false);

      CManageRightsGroups.RightsGroup rightsGroup = listBoxSelectorRightsGroups.GetSelected() as CManageRightsGroups.RightsGroup;
      // Loads every user with IsMember set for this group, so the check marks show the group's
      // current membership.
      _checkedListBoxSelector.RefreshData(CManageRightsGroupsHandler.GetCheckedUsersListByRightGroup(rightsGroup.RightsGroupID));
    }

    private void toolStripButtonDelete_Click(object sender, EventArgs e)
    {
      CManageRightsGroups.RightsGroup rightsGroup = listBoxSelectorRightsGroups.GetSelected() as CManageRightsGroups.RightsGroup;

      // The group name is appended to the localized question; answering No leaves everything
      // unchanged.
      if (MessageBox.Show(AppSetting.resourceManager.GetString("FManageRightsGroups_DeleteRightsGroupQuestion") + " " + rightsGroup.RightsGroupName + "?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        return;

      // Both the ID and the name are handed to the handler. The reload that follows disables Edit
      // and Delete if no group remains.
      CManageRightsGroupsHandler.DeleteRightsGroup(rightsGroup.RightsGroupID, rightsGroup.RightsGroupName);
      RefreshRightsGroups();
    }

    // Controls which manages the group
    private void EnableEdit(bool enable)
    {
      // Rights condition filter control
      filterControlEntityReconGroup.Enabled = enable;
      
      // Rights group name textbox
      toolStripLabelRightsGroup.Enabled = enable;
      toolStripTextBoxRightsGroup.Enabled = enable;

      // Memeber checked list box
      if (enable)
      {
        // Editing shows the checked list of all users; view mode shows only the group's members.
        _checkedListBoxSelector.Visible = true;
        listBoxSelectorMembers.Visible = false;
      }
      else
      {
        _checkedListBoxSelector.Visible = false;
        listBoxSelectorMembers.Visible = true;
      }

      // Buttons
      buttonCancel.Enabled = enable;
      buttonSave.Enabled = enable;
      // Close is disabled while editing, so the user must first Save or Cancel.
      buttonClose.Enabled = !enable;
    }

    // Tool strip renderer without border
    public class MySR : ToolStripSystemRenderer
    {
      public MySR()
      {
      }

      protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
      {
      }
    }

  }
}
