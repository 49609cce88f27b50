using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EvvaFen;
using EvvaFen.BusinessLogic.ManageReconRules;

namespace Tests.Rules
{
    /// <summary>
    /// A recon group with a bank and a ledger account and their open transactions, and rules as
    /// the rule editor builds them.
    /// </summary>
    internal class RuleData
    {
        public int EntityID, ReconGroupID, BankID, LedgerID, UpdateID;
        public string Name;

        public static void SignIn()
        {
            TestSession.SignIn();
            // Other sessions sign the same user in meanwhile; the check would end the test run.
            AppSetting.DisableCheckUserLogInDate = true;
        }

        public static RuleData NewGroup(string prefix = "Rules")
        {
            RuleData data = new RuleData { Name = TestSession.Unique(prefix) };
            data.EntityID = TestSession.NewEntity(data.Name);
            data.ReconGroupID = TestSession.NewReconGroup(data.EntityID, data.Name);
            data.BankID = TestSession.NewAccount(data.ReconGroupID, "Bank", 2);
            data.LedgerID = TestSession.NewAccount(data.ReconGroupID, "Ledger", 1);
            data.UpdateID = TestSession.NewUpdate();
            return data;
        }

        public long Bank(int day, decimal amount, string reference) => Trans(BankID, day, amount, reference);
        public long Ledger(int day, decimal amount, string reference) => Trans(LedgerID, day, amount, reference);

        private long Trans(int accountID, int day, decimal amount, string reference)
        {
            long transID = TestSession.NewTransaction(accountID, UpdateID, new DateTime(2024, 3, day), amount, reference);
            TestSession.Scalar("UPDATE dbo.Transactions SET [Ref] = @Ref WHERE TransID = @TransID", "@Ref", reference, "@TransID", transID);
            return transID;
        }

        /// <summary>A new rule as FEditReconRule starts it, matching one to one where both sides' Ref agree.</summary>
        public static CReconRule.NewDataSet OneToOneOnRef(string name, string refType = "Equal", string expression = "")
        {
            CReconRule.NewDataSet rule = new CReconRule.NewDataSet();
            rule.ReconGeneral.Name = name;
            rule.ReconGeneral.TransRelationship = "OneToOne";
            rule.ReconGeneral.LeftBundleSizeFrom = rule.ReconGeneral.LeftBundleSizeTo = 2;
            rule.ReconGeneral.RightBundleSizeFrom = rule.ReconGeneral.RightBundleSizeTo = 2;
            rule.ReconGeneral.LeftUniqueRef = rule.ReconGeneral.RightUniqueRef = true;
            rule.ReconGeneral.LeftIgnoreCase = rule.ReconGeneral.RightIgnoreCase = true;
            rule.ReconGeneral.MaxDiv = true;
            rule.ReconGeneral.LeftCheckRef = rule.ReconGeneral.RightCheckRef = true;
            rule.ReconGeneral.EqualRef = true;
            rule.LeftRef.Add(new CReconRule.LeftRef { ColumnDBName = "Ref", Column = "Reference", RefType = refType, Expression = expression, Checked = true });
            rule.RightRef.Add(new CReconRule.RightRef { ColumnDBName = "Ref", Column = "Reference", RefType = refType, Expression = expression, Checked = true });
            return rule;
        }

        /// <summary>The rule's DataSet as FEditReconRule hands it to the test and the engine.</summary>
        public static DataSet RuleDataSet(CReconRule.NewDataSet rule)
        {
            DataSet ds = CReconRuleHandler.SetupDataSetReconRule();
            ds.ReadXml(new System.IO.StringReader(CReconRuleHandler.ConvertReconRuleToXML(rule)));
            return ds;
        }

        /// <summary>Adds the rule to the group through the handler ReconRules uses and returns its ID.</summary>
        public int AddRule(CReconRule.NewDataSet rule)
        {
            CReconRuleHandler.AddReconRule(rule, ReconGroupID);
            return Convert.ToInt32(TestSession.Scalar("SELECT MAX(ReconRuleID) FROM dbo.ReconRules WHERE ReconGroupID = @ID", "@ID", ReconGroupID));
        }

        public object ReconID(long transID) => TestSession.Scalar("SELECT ReconID FROM dbo.Transactions WHERE TransID = @ID", "@ID", transID);
    }
}
