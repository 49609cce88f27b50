/*
 * Drives the rule jobs against the test database through the program's own handlers, then checks
 * the result with direct SQL through TestSession.Scalar and TestSession.Table. Each test makes a
 * fresh group with RuleData, so rows from earlier runs never enter its assertions. Saving, editing
 * and deleting a rule are checked both in dbo.ReconRules and in dbo.AuditLog, where the JSON
 * payload is matched with LIKE. The test run must leave transactions unreconciled, while the real
 * run writes ReconIDs. The import test writes an encrypted rule file and feeds it to the
 * manage-rules screen through reflection.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Elravik;
using EvvaFen;
using EvvaFen.BusinessLogic.EditReconRule;
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.BusinessLogic.Reconcile;
using EvvaFen.GUI.ManageReconRules;
using Xunit;

namespace Tests.Rules
{
    /// <summary>
    /// The rule jobs on data in the database: save and read back, test a rule, reconcile
    /// automatically, import a rule file into another group.
    /// </summary>
    public class RuleJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this sign-in runs before each one and the
        /// handlers see a signed-in session.
        /// </summary>
        public RuleJobTests()
        {
            RuleData.SignIn();
        }

        [Fact]
        public void SavedRule_ReadsBackWithTheSameSettings_AndIsAudited()
        {
            RuleData group = RuleData.NewGroup();
            // The pattern matches "INV 1001" as well as "INV1001", since \s? allows at most one
            // whitespace character, and it captures the digits.
            CReconRule.NewDataSet rule = RuleData.OneToOneOnRef(group.Name + " rule", "Contains", @"INV\s?(\d+)");
            CReconRule.ReconGeneral g = rule.ReconGeneral;
            // The settings below reach the general, date, amount and side options, so the XML
            // comparison after the read-back covers all of them.
            g.ReconType = true;
            g.TransRelationship = "ManyToOne";
            g.DateDiv = 3;
            g.DateDivAdvanced = true;
            g.DateDivLeftN = -2;
            g.DateDivRightP = 4;
            g.DateDivBundleLeftN = -1;
            g.DateDivBundleLeftR = 1;
            g.DateUseDate2 = true;
            g.AmountDivType = "MaxPN";
            g.MaxN = -1.25m;
            g.MaxP = 2.5m;
            g.KeepInfoFromNewset = true;
            g.EqualRef = true;
            g.LeftMultiColumnCheck = true;
            g.LeftUniqueRef = false;
            g.LeftBundleSizeTo = 5;
            g.RightIgnoreCase = false;
            g.Type = 1;
            // A reference entry is added so that the lists inside the rule also go through the
            // save and the read-back.
            rule.LeftRef.Add(new CReconRule.LeftRef { ColumnDBName = "Text", Column = "Text", RefType = "Equal Content", Expression = "", Enable = true });

            int ruleID = group.AddRule(rule);

            CEditReconRule.EditInfo editInfo = CEditReconRuleHandler.GetEditInfoByReconRuleID(ruleID);
            Assert.Equal(CEditReconRule.EditType.EditReconGroupRule, editInfo.EditType);
            Assert.Equal(group.ReconGroupID, editInfo.ReconGroupRuleInfo.ReconGroupID);
            // Serialising both rules to XML compares every setting in one string, so a single
            // field that was lost or changed makes the strings differ.
            Assert.Equal(CReconRuleHandler.ConvertReconRuleToXML(rule), CReconRuleHandler.ConvertReconRuleToXML(editInfo.ReconGroupRuleInfo.ReconSettings));
            Assert.Equal(rule.ReconGeneral.Name, TestSession.Scalar("SELECT ReconName FROM dbo.ReconRules WHERE ReconRuleID = @ID", "@ID", ruleID));
            // The trailing comma in the pattern keeps rule 12 from matching an entry for rule 123,
            // and the count must be exactly one.
            Assert.Equal(1, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.AuditLog WHERE EntryType = 'Info' AND JsonData LIKE @Like", "@Like", "%\"ToReconRuleId\":" + ruleID + ",%")));

            // Edited and saved as the editor's OK does for a group rule.
            editInfo.ReconGroupRuleInfo.ReconSettings.ReconGeneral.Name = group.Name + " edited";
            // MaxP goes from 2.5 to 7, so the read-back below can only match if the update was
            // written.
            editInfo.ReconGroupRuleInfo.ReconSettings.ReconGeneral.MaxP = 7m;
            CReconRuleHandler.UpdateReconRule(editInfo);

            // The rule is read again from the database rather than reusing editInfo, which already
            // holds the edited values.
            CReconRule.NewDataSet reread = CEditReconRuleHandler.GetEditInfoByReconRuleID(ruleID).ReconGroupRuleInfo.ReconSettings;
            Assert.Equal(CReconRuleHandler.ConvertReconRuleToXML(editInfo.ReconGroupRuleInfo.ReconSettings), CReconRuleHandler.ConvertReconRuleToXML(reread));
            Assert.Equal(group.Name + " edited", TestSession.Scalar("SELECT ReconName FROM dbo.ReconRules WHERE ReconRuleID = @ID", "@ID", ruleID));
            // The quote before ReconRuleId stops the pattern from matching "ToReconRuleId" in the
            // insert's Info entry.
            Assert.Equal(1, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.AuditLog WHERE EntryType = 'ConfigChanged' AND JsonData LIKE @Like", "@Like", "%\"ReconRuleId\":" + ruleID + ",%")));
        }

        [Fact]
        public void DeletedRule_LeavesTheGroup_AndIsAudited()
        {
            RuleData group = RuleData.NewGroup();
            int keep = group.AddRule(RuleData.OneToOneOnRef("Keep"));
            // With two rules in the group, the check below shows that only the named rule is
            // removed.
            int delete = group.AddRule(RuleData.OneToOneOnRef("Delete"));

            CReconRuleHandler.DeleteReconRule(new CManageReconRules.ReconRule { ReconGroupID = group.ReconGroupID, ReconRuleID = delete, ReconRuleName = "Delete" });

            // The group must hold exactly the kept rule, so deleting both rules, or neither, fails
            // here.
            Assert.Equal(new[] { keep }, TestSession.Table("SELECT ReconRuleID FROM dbo.ReconRules WHERE ReconGroupID = @ID", "@ID", group.ReconGroupID).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray());
            Assert.Equal(1, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.AuditLog WHERE EntryType = 'ConfigDeleted' AND JsonData LIKE @Like", "@Like", "%\"FromReconRuleId\":" + delete + ",%")));
        }

        [Fact]
        public void RuleTest_ReportsThePairsThatMatch_WithoutWritingThem()
        {
            RuleData group = RuleData.NewGroup();
            // Pair 1 has equal references and amounts that cancel (100 and -100). Pair 2 differs
            // by 10 (250 and -240). The last row has pair 1's amount but a different reference, so
            // only pair 1 should match.
            long bank1 = group.Bank(1, 100m, "INV 1001");
            long ledger1 = group.Ledger(1, -100m, "INV 1001");
            long bank2 = group.Bank(2, 250m, "INV 1002");
            long ledger2 = group.Ledger(2, -240m, "INV 1002");
            long other = group.Ledger(1, -100m, "INV 9999");

            // The rule is never saved; it is converted straight from its data set, as the rule
            // test needs no ReconRuleID.
            ReconRule rule = ReconcileUtil.ConvertRuleDataSetToReconRule(RuleData.RuleDataSet(RuleData.OneToOneOnRef("Test")));
            ReconInfo info = new ReconInfo();
            DataTable result = CReconcileAutoHandler.StartReconcileAutoTest(group.ReconGroupID, rule, info);

            // Rows with no TransID are skipped before the conversion, since Convert.ToInt64 throws
            // on DBNull. Single fails unless exactly one row carries the ID.
            object ReconIDOf(long transID) => result.Rows.Cast<DataRow>().Single(r => r["TransID"] != DBNull.Value && Convert.ToInt64(r["TransID"]) == transID)["ReconID"];
            Assert.NotEqual(DBNull.Value, ReconIDOf(bank1));
            // Both sides of pair 1 get the same ReconID in the result, which is how they are shown
            // as one match.
            Assert.Equal(ReconIDOf(bank1), ReconIDOf(ledger1));
            Assert.Equal(DBNull.Value, ReconIDOf(bank2));
            Assert.Equal(DBNull.Value, ReconIDOf(ledger2));
            Assert.Equal(DBNull.Value, ReconIDOf(other));
            // Two transactions means the single pair 1001, and nothing else.
            Assert.Equal(2, info.ReconciledTransactions);
            // The database still has no ReconID for the bank row, so the test run reported the
            // match without writing it.
            Assert.Equal(DBNull.Value, group.ReconID(bank1));
        }

        [Fact]
        public void AutoReconcile_WritesTheMatchingPair_AndLeavesTheRestOpen()
        {
            RuleData group = RuleData.NewGroup();
            long bank1 = group.Bank(1, 100m, "INV 1001");
            // The lower-case reference still matches, as the assertion on ledger1 below shows.
            long ledger1 = group.Ledger(1, -100m, "inv 1001");
            long bank2 = group.Bank(2, 250m, "INV 1002");
            // The amounts cancel, but the references 1002 and 2002 differ, so this pair stays
            // open.
            long ledger2 = group.Ledger(2, -250m, "INV 2002");
            // The rule is saved here because the real run takes a ReconRuleID rather than a rule
            // object.
            int ruleID = group.AddRule(RuleData.OneToOneOnRef("Auto"));

            ReconInfo info = new ReconInfo();
            CReconcileAutoHandler.StartReconcileAuto(group.ReconGroupID, ruleID, info, new CReconcileAutoModel.UpdateReconciledInDBInfo());

            object reconID = group.ReconID(bank1);
            Assert.NotEqual(DBNull.Value, reconID);
            Assert.Equal(reconID, group.ReconID(ledger1));
            Assert.Equal(DBNull.Value, group.ReconID(bank2));
            Assert.Equal(DBNull.Value, group.ReconID(ledger2));
            // Exactly one ReconTrans row must exist for the match, carrying the signed-in user and
            // the rule that made it.
            DataTable reconTrans = TestSession.Table("SELECT UserID, ReconRuleID FROM dbo.ReconTrans WHERE ReconID = @ID", "@ID", reconID);
            Assert.Equal(AppSetting.intUserID, Convert.ToInt32(reconTrans.Rows.Cast<DataRow>().Single()["UserID"]));
            Assert.Equal(ruleID, Convert.ToInt32(reconTrans.Rows[0]["ReconRuleID"]));
            // Every reconciled transaction must be stamped with the rule, the user and a date.
            DataTable trans = TestSession.Table("SELECT ReconRuleID, ReconUserID, ReconDate FROM dbo.Transactions WHERE ReconID = @ID", "@ID", reconID);
            Assert.All(trans.Rows.Cast<DataRow>(), r => Assert.Equal(ruleID, Convert.ToInt32(r["ReconRuleID"])));
            Assert.All(trans.Rows.Cast<DataRow>(), r => Assert.Equal(AppSetting.intUserID, Convert.ToInt32(r["ReconUserID"])));
            Assert.All(trans.Rows.Cast<DataRow>(), r => Assert.NotEqual(DBNull.Value, r["ReconDate"]));
            Assert.Equal(2, info.ReconciledTransactions);
        }

        [Fact]
        public void ImportedRuleFile_LandsInTheTargetGroup()
        {
            RuleData from = RuleData.NewGroup("Export");
            RuleData to = RuleData.NewGroup("Import");
            CReconRule.NewDataSet rule = RuleData.OneToOneOnRef(from.Name + " rule", "Begins With", "INV");
            from.AddRule(rule);

            // The file as the export writes it: the rule's XML encrypted with the program's key.
            CReconRule.NewDataSet exported = CReconRuleHandler.GetReconRule(from.ReconGroupID, Convert.ToInt32(TestSession.Scalar("SELECT MAX(ReconRuleID) FROM dbo.ReconRules WHERE ReconGroupID = @ID", "@ID", from.ReconGroupID)), false);
            // Unique adds eight hex characters, so reruns never reuse an earlier file name in the
            // temp folder.
            string file = Path.Combine(Path.GetTempPath(), TestSession.Unique("000 - rule") + ".txt");
            using (StreamWriter sw = new StreamWriter(file))
            {
                sw.WriteLine(CEncrypt.Encrypt(CReconRuleHandler.ConvertReconRuleToXML(exported), AppSetting.strPassWordKey));
            }

            // The watcher closes any box the import shows and keeps its text; a Yes/No question
            // gets No.
            using (MessageBoxWatcher boxes = new MessageBoxWatcher())
            using (ReconRules reconRules = new ReconRules())
            {
                // The grid field is private and is read through reflection; if the name does not
                // match, GetField returns null and the call fails.
                var groupsView = (DevExpress.XtraGrid.Views.Grid.GridView)typeof(ReconRules).GetField("gridViewReconGroups", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(reconRules);
                int row = Enumerable.Range(0, groupsView.RowCount).Single(i => Convert.ToInt32(groupsView.GetRowCellValue(i, "ReconGroupID")) == to.ReconGroupID);
                // Focusing the row picks the target group, as a user's click on it would.
                groupsView.FocusedRowHandle = row;

                // Dropped and pasted files both come here.
                typeof(ReconRules).GetMethod("AddReconRuleFilesToReconGroup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(reconRules, new object[] { new[] { file } });
                // That text would appear in a box if the import could not read the file.
                Assert.DoesNotContain("Incorrect file format!", boxes.Texts);
            }

            DataTable imported = TestSession.Table("SELECT ReconRuleID, ReconName, ReconSettings FROM dbo.ReconRules WHERE ReconGroupID = @ID", "@ID", to.ReconGroupID);
            // The target group must hold exactly one rule, carrying the exported rule's name.
            Assert.Equal(rule.ReconGeneral.Name, imported.Rows.Cast<DataRow>().Single()["ReconName"]);
            Assert.Equal(CReconRuleHandler.ConvertReconRuleToXML(rule), CReconRuleHandler.ConvertReconRuleToXML(CReconRuleHandler.GetReconRule(to.ReconGroupID, Convert.ToInt32(imported.Rows[0]["ReconRuleID"]), false)));
        }
    }
}
