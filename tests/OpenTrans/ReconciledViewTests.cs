/*
 * Seeds a group with one bank and ledger pair reconciled under a rule added through
 * CReconRuleHandler and one pair reconciled by hand. It then opens the group's tab with reconciled
 * rows shown. It left-clicks the internalField cell of each pair while a DialogWatcher reads the
 * rule text of any FReconcileInfo dialog and closes it. A null text after a click means no dialog
 * opened.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.GUI.ReconInfo;
using Xunit;

namespace Tests.OpenTrans
{
    /// <summary>
    /// The reconciled view: a click on the rule mark of a reconciliation made by a rule shows
    /// which rule made it; a reconciliation made by hand has no rule to show.
    /// </summary>
    public class ReconciledViewTests
    {
        [Fact]
        public void TheRuleMarkOfAReconciliationShowsTheRuleThatMadeIt()
        {
            TestSession.SignIn();
            int entity = TestSession.NewEntity(TestSession.Unique("Entity"));
            int group = TestSession.NewReconGroup(entity, "Bank 1930");
            int bank = TestSession.NewAccount(group, "1930", 2);
            int ledger = TestSession.NewAccount(group, "L1930", 1);
            int update = TestSession.NewUpdate();
            string ruleName = TestSession.Unique("Rule");
            CReconRule.NewDataSet rule = new CReconRule.NewDataSet();
            rule.ReconGeneral.Name = ruleName;
            rule.ReconGeneral.TransRelationship = "OneToOne";
            CReconRuleHandler.AddReconRule(rule, group);
            // AddReconRule hands back no ID, so it is read back from the table; the group is new,
            // so the largest rule ID in it belongs to the rule just added.
            int ruleID = Convert.ToInt32(TestSession.Scalar("SELECT MAX(ReconRuleID) FROM dbo.ReconRules WHERE ReconGroupID = @G", "@G", group));

            // One pair reconciled by the rule, one by hand (ReconRuleID -1), as the engine and
            // CReconcile write them.
            void Reconciled(string text, decimal amount, int reconRuleID)
            {
                object reconID = TestSession.Scalar("INSERT INTO dbo.ReconTrans (UserID, ReconRuleID) OUTPUT inserted.ReconID VALUES (@U, @R)", "@U", 1, "@R", reconRuleID);
                foreach (int account in new[] { bank, ledger })
                {
                    // The bank side gets +amount and the ledger side -amount, for example 100 and
                    // -100 for "By rule", so each pair balances.
                    long trans = TestSession.NewTransaction(account, update, DateTime.Today, account == bank ? amount : -amount, text);
                    TestSession.Scalar("UPDATE dbo.Transactions SET ReconID = @ID, ReconRuleID = @R, ReconUserID = 1, ReconDate = @D WHERE TransID = @T",
                        "@ID", reconID, "@R", reconRuleID, "@D", DateTime.Now, "@T", trans);
                }
            }

            Reconciled("By rule", 100m, ruleID);
            Reconciled("By hand", 70m, -1);

            using (OpenTransTab tab = OpenTransTab.Open(entity, group))
            {
                // Checking the box reloads the grid behind the update dialog, so WaitIdle must
                // come before rows are counted: four, two per pair.
                tab.Control<CheckBox>("chkbShowReconciled").Checked = true;
                tab.WaitIdle();
                Assert.Equal(4, tab.View.DataRowCount);
                // The columns are narrowed so that the rule mark, the last one, is in sight.
                foreach (DevExpress.XtraGrid.Columns.GridColumn column in tab.View.VisibleColumns.Where(c => c.FieldName != "internalField"))
                {
                    column.Width = 50;
                }

                // Only the watcher sets this, so it stays null unless the dialog opened.
                string shown = null;
                using (DialogWatcher<FReconcileInfo> info = new DialogWatcher<FReconcileInfo>(dialog =>
                {
                    shown = dialog.Controls.Find("richTextBoxRuleInfo", true).Single().Text;
                    ((Button)dialog.Controls.Find("buttonClose", true).Single()).PerformClick();
                }))
                {
                    tab.ClickCell("By hand", "internalField", MouseButtons.Left);
                    Assert.Null(shown);

                    // The dialog is modal, so ClickCell returns only after the watcher has read
                    // its text and closed it; the text must hold the rule's ID followed by " - ",
                    // and its name.
                    tab.ClickCell("By rule", "internalField", MouseButtons.Left);
                    Assert.Contains(ruleID + " - ", shown);
                    Assert.Contains(ruleName, shown);
                }
            }
        }
    }
}
