/*
 * Checks the seat limit and the user-name checks that FManageUsers applies on Save, driving the
 * screen through Screen. AddThroughScreen opens the form, presses Add user, types a name, presses
 * Save and returns the name box's error text. Each test sets AppSetting.intLicenseNumberOfUsers
 * relative to the counted seats before adding, and sets it back to 0 at the end.
 */
using System.Linq;
using System.Windows.Forms;
using EvvaFen;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.GUI.ManageUsers;
using Xunit;

namespace Tests.Users
{
    /// <summary>FManageUsers' Save as a user presses it: the licence's seats, empty and taken user names.</summary>
    public class SeatTests
    {
        /// <summary>
        /// Counts the activated users outside profile 1 straight from dbo.Users; these tests set
        /// the licence limit relative to this count.
        /// </summary>
        private static int ActiveSeats() => System.Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.Users WHERE Activated = 1 AND UserProfileID != 1"));

        private static string AddThroughScreen(string userName, MessageBoxWatcher dialogs)
        {
            using (FManageUsers form = new FManageUsers())
            {
                form.Show();
                Application.DoEvents();
                Screen.Press(Screen.Get<UsersGrid>(form, "_usersGrid"), "toolStripButtonAddUser");
                SettingsUser settings = Screen.Get<SettingsUser>(form, "settingsUser");
                Screen.Get<Control>(settings, "textEditUserName").Text = userName;
                Screen.Press(form, "buttonSave");
                // Returns the DevExpress TextEdit's ErrorText, or an empty string when the name
                // box is some other control.
                return Screen.Get<Control>(settings, "textEditUserName") is DevExpress.XtraEditors.TextEdit edit ? edit.ErrorText : "";
            }
        }

        [Fact]
        public void Without_a_free_seat_a_new_user_is_refused_and_with_one_it_is_stored()
        {
            TestSession.SignIn();
            string userName = TestSession.Unique("seat");
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                // With the licence equal to the seats already taken, no seat is free and the add
                // must be refused with the NoUsersLeft message.
                AppSetting.intLicenseNumberOfUsers = ActiveSeats();
                AddThroughScreen(userName, dialogs);
                Assert.Contains(AppSetting.resourceManager.GetString("FManageUsers_NoUsersLeft"), dialogs.Texts);
                Assert.DoesNotContain(CManageUsersHandler.GetUsers(), u => u.UserName == userName);

                dialogs.Texts.Clear();
                // With one more seat than taken, the add succeeds and fills the last free seat,
                // leaving 0 available.
                AppSetting.intLicenseNumberOfUsers = ActiveSeats() + 1;
                AddThroughScreen(userName, dialogs);
                Assert.Empty(dialogs.Texts);
                Assert.Single(CManageUsersHandler.GetUsers(), u => u.UserName == userName);
                Assert.Equal(0, CManageUsersHandler.CountLicenseAvailableUsers());

                AppSetting.intLicenseNumberOfUsers = 0;
            }
        }

        [Fact]
        public void An_empty_or_taken_user_name_is_refused_with_the_screens_message()
        {
            TestSession.SignIn();
            using (MessageBoxWatcher dialogs = new MessageBoxWatcher(text => DialogResult.Yes))
            {
                // Five spare seats keep the seat check from refusing these adds.
                AppSetting.intLicenseNumberOfUsers = ActiveSeats() + 5;
                // A name of only spaces is refused through the box's error text, not a message
                // box.
                string error = AddThroughScreen("  ", dialogs);
                Assert.Equal(AppSetting.resourceManager.GetString("SettingsUser_UserNameIsEmpty"), error);

                // An existing name is refused with a message, and the stored user stays single.
                AddThroughScreen("sysadmin", dialogs);
                Assert.Contains(AppSetting.resourceManager.GetString("FManageUsers_UserNameExists"), dialogs.Texts);
                Assert.Single(CManageUsersHandler.GetUsers(), u => u.UserName == "sysadmin");
                AppSetting.intLicenseNumberOfUsers = 0;
            }
        }
    }
}
