/*
 * Holds the data shapes used by profile management: a profile row that carries its permissions
 * both as stored JSON text and as a parsed ProfilePermission object, the permission flags
 * themselves, and user entries for listing members or marking membership. The handler fills
 * UserProfilePermission from UserProfilePermissionJSON on read, and serializes a ProfilePermission
 * back into that text on write.
 */
using Newtonsoft.Json;
using System;

namespace EvvaFen.BusinessLogic.ManageProfiles
{
    public class CManageProfiles
    {
        public CManageProfiles()
        {

        }

        public class Profile
        {
            public int UserProfileID { get; set; }
            public string UserProfileName { get; set; }
            public bool IsDefaultProfile { get; set; }
            public string UserProfilePermissionJSON { get; set; }
            public ProfilePermission UserProfilePermission { get; set; }
        }

        public class ProfilePermission : ICloneable
        {
            public int UserProfileID { get; set; }
            public string UserProfileName { get; set; } = "";
            public bool HasRightsToAllEntites { get; set; }
            public bool HandleEntitiesReconGroupsAccounts { get; set; }
            public bool HandleUsersSettings { get; set; }
            public bool HandleStandardReconRules { get; set; }
            public bool HandleReconRules { get; set; }

            /// <summary>
            /// Several flags start true, so a new ProfilePermission grants these rights until they
            /// are set false. JSON that omits one of these properties also leaves it true, because
            /// Newtonsoft keeps constructor defaults for missing properties. The other flags start
            /// false.
            /// </summary>
            public bool HandleUndoUpdateBalance { get; set; } = true; 
            public bool HandleUndoUpdateBalanceOnlyForTheirOwnImports { get; set; }
            public bool HandleUpdateBalance { get; set; } = true; 
            public bool HandleManageImports { get; set; }
            public bool HandleSearchTrans { get; set; } = true; 
            public bool HandleManageReports { get; set; }
            public bool HandleAutoReconcile { get; set; } = true; 
            public bool HandleLicence { get; set; }
            public bool HandleOptions { get; set; }
            public bool HandleMoveTransactions { get; set; }
            public bool HandleRegisterTransactions { get; set; }
            public bool HandleDeviationSettings { get; set; } = true; 
            public bool HandleReconcileManually { get; set; } = true; 
            public bool HandleUndoReconciled { get; set; } = true; 
            public bool HandleUpdateCells { get; set; } = true; 

            /// <summary>
            /// Returns a field-by-field copy; since every property is an int, bool or string,
            /// changing the copy's flags leaves the original untouched.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone() as ProfilePermission;
            }
        }

        public class ProfileMember
        {
            public int UserID { get; set; }
            public string Name { get; set; }
        }

        public class User
        {
            public int UserID { get; set; }
            public string Name { get; set; }
            public bool IsMember { get; set; }
        }
    }
}
