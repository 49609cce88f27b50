/*
 * Defines an empty CLogin class whose nested ActiveUser holds a user's ID, name, password and
 * WinAut flag, with IsLogged starting null rather than false.
 */
using EvvaFen.BusinessLogic.AuditLogHelper;
using MiteVio;

namespace EvvaFen.BusinessLogic.Login
{
    public class CLogin
    {
        public CLogin()
        {

        }

        public class ActiveUser
        {
            public int UserID { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
            public bool WinAut { get; set; }
            public bool? IsLogged { get; set; } = null;
        }
    }
}
