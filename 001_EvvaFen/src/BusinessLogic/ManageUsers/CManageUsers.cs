/*
 * Plain data shapes for user management: a user record with its profile, language and rights-group
 * details, plus profile, language, rights-group and user-to-rights-group rows that refer to each
 * other by integer IDs. None of them holds logic except User's shallow copy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace EvvaFen.BusinessLogic.ManageUsers
{
    public class CManageUsers
    {
        /// <summary>
        /// User record for property editors: properties without [Browsable(false)] are the ones a
        /// property grid shows, while the IDs, raw rights, history and rights-group list stay
        /// hidden. Most strings start empty, but the profile name and permission, language name and
        /// culture, and History start as null.
        /// </summary>
        public class User : System.ICloneable
        {
            public bool Activated { get; set; } = true;
            public bool WinAut { get; set; } = true;
            public string UserName { get; set; } = "";
            /// <summary>
            /// Asks property editors that honour PasswordPropertyText to mask this value.
            /// </summary>
            [PasswordPropertyText(true)]
            public string Password { get; set; } = "";
            public string FirstName { get; set; } = "";
            public string LastName { get; set; } = "";
            public string EmailAdress { get; set; } = "";
            public string FullName { get; set; } = "";
            public string UserProfileName { get; set; }
            public string UserProfilePermission { get; set; }
            public string RightsGroupsInfo { get; set; } = "";
            public string LanguageName { get; set; }
            public string LanguageCulture { get; set; }
            public DateTime? LastLogin { get; set; }
            /// <summary>
            /// Nullable, so null can stand for an unknown state; a new User starts as false.
            /// </summary>
            public bool? IsLogged { get; set; } = false;
            [Browsable(false)]
            public int UserID { get; set; }
            [Browsable(false)]
            public int UserProfileID { get; set; }
            [Browsable(false)]
            public string Rights { get; set; } = "";
            [Browsable(false)]
            public int LanguageID { get; set; }
            [Browsable(false)]
            public string History { get; set; }
            [Browsable(false)]
            public List<RightsGroup> RightsGroups { get; set; }

            /// <summary>
            /// MemberwiseClone copies value and string properties, but the RightsGroups list
            /// reference is shared, so a change to the clone's list also shows in the original.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }
        }

        public class UserProfile
        {
            public int UserProfileID { get; set; }
            public string UserProfileName { get; set; }
            public bool IsDefaultProfile { get; set; }
            public string UserProfilePermission { get; set; }
        }

        public class Language
        {
            public int LanguageID { get; set; }
            public string LanguageName { get; set; }
            public string LanguageCulture { get; set; }
        }

        public class RightsGroup
        {
            public int RightsGroupID { get; set; }
            public string RightsGroupName { get; set; }
        }

        /// <summary>
        /// Links a user to a rights group by ID and keeps the group name next to the IDs.
        /// </summary>
        public class UserRightsGroup
        {
            public int UserID { get; set; }
            public int RightsGroupID { get; set; }
            public string RightsGroupName { get; set; }
        }
    }
}
