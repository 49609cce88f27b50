/*
 * Declares the data classes passed between the rights-group handler and its store: groups, their
 * members, users offered for membership, and recon groups tied to an entity.
 */
namespace EvvaFen.BusinessLogic.ManageRightsGroups
{
    class CManageRightsGroups
    {

        public class RightsGroup
        {
            public int RightsGroupID { get; set; }
            public string RightsGroupName { get; set; }
            public string RightsGroupConditions { get; set; }
            public bool IsSelected { get; set; }
        }

        public class RightsGroupMember
        {
            public int UserID { get; set; }
            public string Name { get; set; }
        }

        public class User
        {
            public int UserID { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Set to true by GetCheckedUsersListByRightGroup when the user is already in the
            /// chosen group.
            /// </summary>
            public bool IsMember { get; set; }
            /// <summary>
            /// JSON permission text; GetAllUsers skips parsing when it is blank and otherwise drops
            /// users whose parsed permission grants rights to all entities.
            /// </summary>
            public string UserProfilePermission { get; set; }
        }

        public class ReconGroup
        {
            public int EntityID { get; set; }
            public string EntityName { get; set; }
            public int ReconGroupID { get; set; }
            public string ReconGroupName { get; set; }
        }

    } //CManageRightsGroups
}
