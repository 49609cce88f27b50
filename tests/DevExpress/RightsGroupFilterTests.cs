using System.Collections.Generic;
using System.Linq;
using EvvaFen.BusinessLogic.ManageRightsGroups;
using EvvaFen.BusinessLogic.UserCredentials;
using Xunit;

namespace Tests.DevExpressStubs
{
    /// <summary>
    /// Rights groups restrict a user to the recon groups their conditions select: CUserCredentialsHandler applies each
    /// group's stored DevExpress filter string to the entity/recon-group view through FilterControl (CSecurityHandler.cs).
    /// The groups and their members are stored through CManageRightsGroupsHandler, as FManageRightsGroups saves them.
    /// </summary>
    public class RightsGroupFilterTests
    {
        private sealed class Data
        {
            public string Bank, Insurance;
            public int BankID, InsuranceID;
            public int Payments, Cards, Claims, Premiums;
            public string PaymentsName, CardsName, ClaimsName, PremiumsName;
            public int UserID;
        }

        /// <summary>Two entities with two recon groups each, and a user with the plain "user" profile.</summary>
        private static Data Setup()
        {
            TestSession.SignIn();
            Data d = new Data();
            string tag = TestSession.Unique("RG").Replace(" ", "");
            d.Bank = "Bank " + tag;
            d.Insurance = "Insurance " + tag;
            d.BankID = TestSession.NewEntity(d.Bank);
            d.InsuranceID = TestSession.NewEntity(d.Insurance);
            d.PaymentsName = tag + " Payments";
            d.CardsName = tag + " Cards";
            d.ClaimsName = tag + " Claims";
            d.PremiumsName = tag + " Premiums";
            d.Payments = TestSession.NewReconGroup(d.BankID, d.PaymentsName);
            d.Cards = TestSession.NewReconGroup(d.BankID, d.CardsName);
            d.Claims = TestSession.NewReconGroup(d.InsuranceID, d.ClaimsName);
            d.Premiums = TestSession.NewReconGroup(d.InsuranceID, d.PremiumsName);
            d.UserID = System.Convert.ToInt32(TestSession.Scalar(
                "INSERT INTO dbo.Users (UserProfileID, UserName, Password, FirstName, LastName, Activated, WinAut, IsLogged, LanguageID) " +
                "OUTPUT inserted.UserID " +
                "SELECT UserProfileID, @Name, 'WF4iTUXtwVUkTfnua0Tkzw==', 'Rita', 'Rights', 1, 0, 0, 1 FROM dbo.UserProfiles WHERE UserProfileName = 'user'",
                "@Name", "user " + tag));
            return d;
        }

        /// <summary>Stores a rights group with <paramref name="conditions"/> and the user as its only member.</summary>
        private static void AddRightsGroup(Data d, string conditions)
        {
            CManageRightsGroups.RightsGroup group = new CManageRightsGroups.RightsGroup
            {
                RightsGroupName = TestSession.Unique("Rights"),
                RightsGroupConditions = conditions,
            };
            List<CManageRightsGroups.User> members = new List<CManageRightsGroups.User> { new CManageRightsGroups.User { UserID = d.UserID, Name = "Rita Rights" } };
            int id = CManageRightsGroupsHandler.AddRightsGroup(group, members);
            Assert.True(id > 0);
            CManageRightsGroupsHandler.DeleteOrAddMembers(id, members);
        }

        /// <summary>The recon groups the user may see, as the login computes them.</summary>
        private static List<int> Rights(Data d) =>
            CUserCredentialsHandler.GetUserReconGroupsRights(d.UserID, CUserCredentialsHandler.GetEntitiesAndReconGroupInfo());

        [Fact]
        public void UserSeesOnlyTheReconGroupsItsRightsGroupsSelect()
        {
            Data d = Setup();
            AddRightsGroup(d, "[Entity] = '" + d.Bank.ToUpperInvariant() + "'");
            AddRightsGroup(d, "[ReconGroup] In ('" + d.ClaimsName + "', 'no such group')");

            CUserCredentials.UserCredentials credentials = CUserCredentialsHandler.GetUserCredentials(d.UserID);

            Assert.Equal(CUserCredentials.Profile.User, credentials.ProfileType);
            Assert.Equal(new[] { d.Payments, d.Cards, d.Claims }.OrderBy(i => i), credentials.ReconGroupsPermission.OrderBy(i => i));
            Assert.Contains(d.Premiums, credentials.ReconGroupsNoPermission);
            Assert.DoesNotContain(d.Claims, credentials.ReconGroupsNoPermission);
            Assert.Contains(d.BankID, credentials.EntitiesPermission);
            Assert.Contains(d.InsuranceID, credentials.EntitiesPermission);
        }

        [Fact]
        public void ConditionsBuiltWithNotStartsWithAndOrSelectExactly()
        {
            Data d = Setup();
            // (every group of the tag but the insurance ones) or the premiums group: precedence Not > And > Or
            AddRightsGroup(d, "StartsWith([ReconGroup], '" + d.PaymentsName.Split(' ')[0] + "') And Not [Entity] = '" + d.Insurance + "' Or [ReconGroup] = '" + d.PremiumsName + "'");

            Assert.Equal(new[] { d.Payments, d.Cards, d.Premiums }.OrderBy(i => i), Rights(d).OrderBy(i => i));
        }

        [Fact]
        public void LikeWithInnerWildcardsAndEndsWithSelectExactly()
        {
            Data d = Setup();
            string tag = d.PaymentsName.Split(' ')[0];
            // Like with a wildcard inside has no DataView equivalent: FilterControl filters on the recon group ID instead.
            AddRightsGroup(d, "[ReconGroup] Like '" + tag + " C_r%s' Or EndsWith([ReconGroup], 'MIUMS') And Contains([Entity], '" + tag.ToLowerInvariant() + "')");

            Assert.Equal(new[] { d.Cards, d.Premiums }.OrderBy(i => i), Rights(d).OrderBy(i => i));
        }

        [Fact]
        public void UserWithoutRightsGroupsKeepsTheStoredPerUserRights()
        {
            Data d = Setup();

            // null, not an empty list: CUserCredentialsHandler then falls back on the rights stored with the user
            Assert.Null(Rights(d));
        }

        [Fact]
        public void ConditionMatchingNothingGrantsNothing()
        {
            Data d = Setup();
            AddRightsGroup(d, "[Entity] = '" + d.Bank + "' And [ReconGroup] = '" + d.ClaimsName + "'");

            Assert.Empty(Rights(d));
            CUserCredentials.UserCredentials credentials = CUserCredentialsHandler.GetUserCredentials(d.UserID);
            Assert.Empty(credentials.ReconGroupsPermission);
            Assert.Contains(d.Payments, credentials.ReconGroupsNoPermission);
        }
    }
}
