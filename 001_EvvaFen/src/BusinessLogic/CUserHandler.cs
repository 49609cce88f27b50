/*
 * Gives shared access to CUserStore.Instance for listing users and logging one out, and defines
 * the user record those calls use.
 */
using EvvaFen.Storage;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic
{
    internal class CUser
    {
        public int ID { get; set; }
        public string UserName { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        /// <summary>
        /// Returns UserName, so wherever a CUser is turned into text it shows only the user name.
        /// </summary>
        public override string ToString()
        {
            return UserName;
        }
    }

    internal class CUserHandler
    {
        private static CUserHandler _instance = new CUserHandler();
        private CUserStore userStore;

        public static CUserHandler Instance
        {
            get
            {
                return _instance;
            }
        }

        private CUserHandler()
        {
            userStore = CUserStore.Instance;
        }

        public List<CUser> GetUsers()
        {
            return userStore.GetUsers();
        }

        public void LogoutUser(int userID)
        {
            try
            {
                userStore.LogoutUser(userID);
            }
            catch (Exception ex)
            {
                // Failures are shown in an error dialog and not rethrown, so the method returns
                // normally either way.
                MessageBox.Show(ex.Message, "Error LogoutUser", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
