/*
 * Checks the pieces that rule-based reconciliation rests on, mostly by driving the real rule
 * editor and handlers and reading back what the engine receives. The editor tests open
 * FEditReconRule on a new group rule, set its private controls through the reflection helper Field
 * and invoke buttonOK_Click. They then find the saved rule by group and name and convert it
 * through CReconcileAutoHandler and ReconcileUtil. Other tests call VerifyText directly, share and
 * unshare a standard rule, choose a group for background reconciliation in the rules screen, and
 * run the engine twice to count deviation IDs. Every test that needs data builds its own group
 * through RuleData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Elravik;
using EvvaFen;
using EvvaFen.BusinessLogic.EditReconRule;
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.BusinessLogic.Reconcile;
using EvvaFen.GUI.EditReconRule;
using Xunit;

namespace Tests.Rules
{
    /// <summary>
    /// What the rule jobs rest on: the editor's reference page as the engine reads it, the
    /// verification of an expression, standard rules through their links, the background
    /// selection read by the batch, and deviation bookkeeping.
    /// </summary>
    public class RuleFoundationTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test signs in before it runs.
        /// </summary>
        public RuleFoundationTests()
        {
            RuleData.SignIn();
        }

        /// <summary>
        /// Reads a private instance field by name. A name that does not exist makes GetField return
        /// null and the call throw a NullReferenceException, and a wrong T makes the cast throw.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        /// <summary>Ticks the named columns on one side's reference page as a user does.</summary>
        private static void UseColumns(FEditReconRule form, string side, bool severalColumns, string type, params string[] columns)
        {
            // side is the name of the form's VerifyTexts field: verifyTextsLeft or
            // verifyTextsRight.
            VerifyTexts page = Field<VerifyTexts>(form, side);
            // Without this box ticked the side saves no conditions, as
            // Editor_WithReferencesOff_SavesNoConditions shows.
            Field<CheckBox>(page, "checkBoxCheckRef").Checked = true;
            Field<CheckBox>(page, "checkBoxMultiColumnCheck").Checked = severalColumns;
            DataGridView grid = Field<DataGridView>(page, "dataGridViewRefs");
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Cell 1 holds the column's display name, cell 2 the comparison type and cell 0
                // the tick. Rows that are not named keep their state.
                if (columns.Contains((string)row.Cells[1].Value))
                {
                    row.Cells[2].Value = type;
                    row.Cells[0].Value = true;
                }
            }
        }

        /// <summary>
        /// Converts the stored settings of a saved rule into a ReconRule, so the assertions see the
        /// conditions in the form the automatic handler passes on.
        /// </summary>
        private static ReconRule SavedRuleAsTheEngineReadsIt(int reconRuleID) =>
            ReconcileUtil.ConvertRuleDataSetToReconRule(CReconcileAutoHandler.GetReconRuleSettings(reconRuleID));

        [Fact]
        public void Editor_SavesTheReferencesTheUserTicks_AsConditionsTheEngineReads()
        {
            RuleData group = RuleData.NewGroup("Editor");
            CEditReconRule.EditInfo editInfo = new CEditReconRule.EditInfo
            {
                EditType = CEditReconRule.EditType.NewReconGroupRule,
                ReconGroupRuleInfo = new CEditReconRule.ReconGroupRuleInfo { ReconGroupID = group.ReconGroupID }
            };

            using (FEditReconRule form = new FEditReconRule(editInfo))
            {
                // The name is what the test uses afterwards to find the saved rule within the
                // group.
                Field<TextBox>(Field<Generally>(form, "generally"), "textBoxName").Text = group.Name;
                UseColumns(form, "verifyTextsLeft", false, "Equal", "Reference");
                UseColumns(form, "verifyTextsRight", true, "Equal Content (words)", "Reference", "Text");
                // Called directly with a null sender, in place of a click, because the form is
                // never shown.
                typeof(FEditReconRule).GetMethod("buttonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            }

            int ruleID = Convert.ToInt32(TestSession.Scalar("SELECT ReconRuleID FROM dbo.ReconRules WHERE ReconGroupID = @ID AND ReconName = @Name", "@ID", group.ReconGroupID, "@Name", group.Name));
            ReconRule rule = SavedRuleAsTheEngineReadsIt(ruleID);
            // The display name Reference is saved under its database column Ref, and Equal becomes
            // ConditionType.Equal.
            ReconRule.ColumnCondtion left = Assert.Single(rule.LeftCondtion);
            Assert.Equal("Ref", left.Column);
            Assert.Equal(ReconRule.ConditionType.Equal, left.TypeOfCondition);
            Assert.Equal(new[] { "Ref", "Text" }, rule.RightCondtion.Select(c => c.Column).OrderBy(c => c).ToArray());
            // Equal Content (words), set on both right-side columns, is read back as
            // FindSimilarWords.
            Assert.All(rule.RightCondtion, c => Assert.Equal(ReconRule.ConditionType.FindSimilarWords, c.TypeOfCondition));
        }

        [Fact]
        public void Editor_TakesTheDateDeviationTypedIntoItsBox_AndTheEngineReconcilesWithinIt()
        {
            RuleData group = RuleData.NewGroup("Deviation");
            // The R1 pair lies two days apart (1 and 3 March) and the R2 pair nine days apart (1
            // and 10 March), one inside and one outside the three days typed in below.
            long bank1 = group.Bank(1, 100m, "R1");
            long ledger1 = group.Ledger(3, -100m, "R1");
            long bank2 = group.Bank(1, 200m, "R2");
            long ledger2 = group.Ledger(10, -200m, "R2");
            CEditReconRule.EditInfo editInfo = new CEditReconRule.EditInfo
            {
                EditType = CEditReconRule.EditType.NewReconGroupRule,
                ReconGroupRuleInfo = new CEditReconRule.ReconGroupRuleInfo { ReconGroupID = group.ReconGroupID }
            };

            using (FEditReconRule form = new FEditReconRule(editInfo))
            {
                // The form is shown so that the focus changes below take effect and raise their
                // events.
                form.Show();
                TextBox name = Field<TextBox>(Field<Generally>(form, "generally"), "textBoxName");
                name.Text = group.Name;
                DateDeviation deviation = Field<DateDeviation>(form, "dateDeviation");
                // The simple days box sits in the first panel, which must be open for a user to
                // type into it.
                Assert.False(Field<SplitContainer>(deviation, "splitContainerFourth").Panel1Collapsed);

                // Typed into the simple box and left with Tab, as a user does.
                NumericUpDown days = Field<NumericUpDown>(deviation, "numericUpDownDateDiv");
                days.Focus();
                // The text is set while the box has focus. The test then moves focus to the name
                // box and runs the queued events, as leaving the box with Tab would.
                days.Text = "3";
                Application.DoEvents();
                name.Focus();
                Application.DoEvents();
                typeof(FEditReconRule).GetMethod("buttonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            }

            int ruleID = Convert.ToInt32(TestSession.Scalar("SELECT ReconRuleID FROM dbo.ReconRules WHERE ReconGroupID = @ID AND ReconName = @Name", "@ID", group.ReconGroupID, "@Name", group.Name));
            // This variant returns the engine's result as a table, so the ReconIDs are read from
            // its rows.
            DataTable result = CReconcileAutoHandler.StartReconcileAutoTest(group.ReconGroupID, SavedRuleAsTheEngineReadsIt(ruleID), new ReconInfo());
            // Rows with a null TransID are skipped before comparing IDs.
            object ReconIDOf(long transID) => result.Rows.Cast<DataRow>().Single(r => r["TransID"] != DBNull.Value && Convert.ToInt64(r["TransID"]) == transID)["ReconID"];
            Assert.NotEqual(DBNull.Value, ReconIDOf(bank1));
            Assert.Equal(ReconIDOf(bank1), ReconIDOf(ledger1));
            // Nine days exceed the three typed in, so R2 stays unreconciled on both sides.
            Assert.Equal(DBNull.Value, ReconIDOf(bank2));
            Assert.Equal(DBNull.Value, ReconIDOf(ledger2));
        }

        [Fact]
        public void Editor_WithReferencesOff_SavesNoConditions()
        {
            RuleData group = RuleData.NewGroup("Editor");
            CEditReconRule.EditInfo editInfo = new CEditReconRule.EditInfo
            {
                EditType = CEditReconRule.EditType.NewReconGroupRule,
                ReconGroupRuleInfo = new CEditReconRule.ReconGroupRuleInfo { ReconGroupID = group.ReconGroupID }
            };

            using (FEditReconRule form = new FEditReconRule(editInfo))
            {
                Field<TextBox>(Field<Generally>(form, "generally"), "textBoxName").Text = group.Name;
                UseColumns(form, "verifyTextsLeft", false, "Equal", "Reference");
                // Unticking the check box after the Reference row was chosen leaves the left side
                // with no saved conditions.
                Field<CheckBox>(Field<VerifyTexts>(form, "verifyTextsLeft"), "checkBoxCheckRef").Checked = false;
                typeof(FEditReconRule).GetMethod("buttonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            }

            int ruleID = Convert.ToInt32(TestSession.Scalar("SELECT ReconRuleID FROM dbo.ReconRules WHERE ReconGroupID = @ID AND ReconName = @Name", "@ID", group.ReconGroupID, "@Name", group.Name));
            Assert.Empty(SavedRuleAsTheEngineReadsIt(ruleID).LeftCondtion);
        }

        /// <summary>
        /// The expected values show what is taken from a value. Contains gives the first regex
        /// match. With a captured group it gives the whole match followed by the group. Begins With
        /// gives the match on "abc" in upper case. EqualWith gives null when nothing matches, as
        /// with the space in "INV 12". Equal Numeric gives the digit runs of "Ref 12-345" joined by
        /// a space.
        /// </summary>
        [Theory]
        [InlineData("Contains", @"\d+", "Payment INV 1001 ACME", "1001")]
        [InlineData("Contains", @"INV\s?(\d+)", "Payment INV 1001 ACME", "INV 10011001")]
        [InlineData("Begins With", "[A-Z]+", "abc 123", "ABC")]
        [InlineData("Ends With", @"\d+", "Order 77", "77")]
        [InlineData("EqualWith", @"INV(\d+)", "INV 12", null)]
        [InlineData("Is Empty", "", "", "")]
        [InlineData("Equal Numeric", "", "Ref 12-345", "12 345")]
        public void VerifyText_TakesWhatTheEngineTakesFromAValue(string type, string expression, string text, string expected)
        {
            CEditReconRule.CheckVerifySetting setting = new CEditReconRule.CheckVerifySetting { ColumnDBName = "Ref", Type = type, Expression = expression };
            // The third argument is true in every case here.
            Assert.Equal(expected, CEditReconRuleHandler.VerifyText(setting, text, true));
        }

        [Fact]
        public void VerifiedExpression_ReconcilesTheValuesItMatches()
        {
            // Two references the verification reads as the same number are matched by the engine.
            CEditReconRule.CheckVerifySetting setting = new CEditReconRule.CheckVerifySetting { Type = "Contains", Expression = @"\d+" };
            // Both texts give 1001 under Contains \d+: one from "Payment INV 1001 ACME" and one
            // from "inv1001".
            Assert.Equal(CEditReconRuleHandler.VerifyText(setting, "Payment INV 1001 ACME", true), CEditReconRuleHandler.VerifyText(setting, "inv1001", true));

            RuleData group = RuleData.NewGroup();
            long bank = group.Bank(1, 100m, "Payment INV 1001 ACME");
            long ledger = group.Ledger(1, -100m, "inv1001");
            // A decoy with the same amount but the number 1002, so the amount alone cannot pick
            // the payment.
            group.Ledger(1, -100m, "inv1002");
            // The rule goes from NewDataSet through XML to a DataSet, then to a ReconRule through
            // the same ReconcileUtil call used for saved rules, without being stored in the group.
            DataTable result = CReconcileAutoHandler.StartReconcileAutoTest(group.ReconGroupID,
                ReconcileUtil.ConvertRuleDataSetToReconRule(RuleData.RuleDataSet(RuleData.OneToOneOnRef("Verified", "Contains", @"\d+"))), new ReconInfo());
            DataRow Row(long transID) => result.Rows.Cast<DataRow>().Single(r => r["TransID"] != DBNull.Value && Convert.ToInt64(r["TransID"]) == transID);
            Assert.NotEqual(DBNull.Value, Row(bank)["ReconID"]);
            Assert.Equal(Row(bank)["ReconID"], Row(ledger)["ReconID"]);
        }

        [Fact]
        public void StandardRule_SharedWithAGroup_ReconcilesIt_AndUnsharingRemovesTheLink()
        {
            RuleData group = RuleData.NewGroup("Shared");
            long bank = group.Bank(1, 100m, "INV 1001");
            long ledger = group.Ledger(1, -100m, "INV 1001");

            // The name is unique, so the Single lookups below find exactly this standard group and
            // its one rule.
            string groupName = group.Name + " standard";
            CManageStandardReconRulesHandler.AddStandardReconRuleGroup(groupName, "");
            int sGroupID = CManageStandardReconRulesHandler.GetReconRulesStandardGroups().Single(g => g.SReconRuleGroupName == groupName).SReconRuleGroupID;
            // The rule is added to the standard group, so the recon group still has no rule of its
            // own.
            CReconRuleHandler.AddStandardReconRule(RuleData.OneToOneOnRef(groupName + " rule"), sGroupID);
            int sRuleID = CManageStandardReconRulesHandler.GetStandardReconRules(sGroupID).Single().SReconRuleID.Value;

            // Sharing creates a row in the group's ReconRules that carries the standard rule's ID
            // in SReconRuleID.
            CManageStandardReconRulesHandler.UpdateSharedTo(
                new List<CManageStandardReconRules.CheckedShare> { new CManageStandardReconRules.CheckedShare { ReconGroupID = group.ReconGroupID, SReconRuleID = sRuleID } },
                new List<CManageStandardReconRules.UncheckedShare>());
            // From here on, linkID stands in for the group rule ID wherever a handler expects one.
            int linkID = Convert.ToInt32(TestSession.Scalar("SELECT ReconRuleID FROM dbo.ReconRules WHERE ReconGroupID = @ID AND SReconRuleID = @S", "@ID", group.ReconGroupID, "@S", sRuleID));

            // The group's rule list shows the link by the standard rule, with its editor and date.
            using (new MessageBoxWatcher())
            {
                // Created above, the watcher answers any message box that the list call raises.
                CManageReconRules.ReconRule listed = CManageReconRulesHandler.GetReconRuleListForReconGroup(group.ReconGroupID).Single();
                // The full name starts with the standard rule's ID and the marker (S), and ends
                // with the standard rule's name.
                Assert.StartsWith(sRuleID + " - (S) ", listed.ReconRuleFullName);
                Assert.EndsWith(groupName + " rule", listed.ReconRuleFullName);
                Assert.Equal(DateTime.Today, listed.LastUpdated);
            }

            CEditReconRule.EditInfo editInfo = CEditReconRuleHandler.GetEditInfoByReconRuleID(linkID);
            // Opened through the link ID, the editor holds the standard rule's own settings.
            Assert.Equal(CEditReconRule.EditType.EditReconGroupStandardRule, editInfo.EditType);
            Assert.Equal(groupName + " rule", editInfo.StandardRuleInfo.SReconSettings.ReconGeneral.Name);

            // Unlike StartReconcileAutoTest, this call writes to the database, which the ReconID
            // queries then read.
            CReconcileAutoHandler.StartReconcileAuto(group.ReconGroupID, linkID, new ReconInfo(), new CReconcileAutoModel.UpdateReconciledInDBInfo());
            Assert.NotEqual(DBNull.Value, group.ReconID(bank));
            Assert.Equal(group.ReconID(bank), group.ReconID(ledger));

            CManageStandardReconRulesHandler.UpdateSharedTo(new List<CManageStandardReconRules.CheckedShare>(),
                new List<CManageStandardReconRules.UncheckedShare> { new CManageStandardReconRules.UncheckedShare { ReconGroupID = group.ReconGroupID, SReconRuleID = sRuleID } });
            // Unsharing deletes the link, the group's only rule, so none remain.
            Assert.Equal(0, Convert.ToInt32(TestSession.Scalar("SELECT COUNT(*) FROM dbo.ReconRules WHERE ReconGroupID = @ID", "@ID", group.ReconGroupID)));
        }

        [Fact]
        public void GroupsChosenForTheBackground_AreRunByTheBatch_InRuleOrder_WithTheirLeaveOutFlag()
        {
            RuleData group = RuleData.NewGroup("Background");
            CReconRule.NewDataSet leftOut = RuleData.OneToOneOnRef("Left out");
            // Type 1 is the leave-out flag. The batch reads it back as "1" below.
            leftOut.ReconGeneral.Type = 1;
            int first = group.AddRule(RuleData.OneToOneOnRef("First"));
            int second = group.AddRule(leftOut);
            // The rules are ordered so that the left-out rule runs first with ReconOrder 0, the
            // reverse of the order in which they were added.
            List<CManageReconRules.ReconRule> order = new List<CManageReconRules.ReconRule>
            {
                new CManageReconRules.ReconRule { ReconGroupID = group.ReconGroupID, ReconRuleID = second, ReconOrder = 0 },
                new CManageReconRules.ReconRule { ReconGroupID = group.ReconGroupID, ReconRuleID = first, ReconOrder = 1 },
            };
            CManageReconRulesHandler.ChangeReconRulesOrder(order);

            // The rules are loaded afresh on every call, keeping only this group's rows.
            Func<DataRow[]> batchRows = () => CBPReconcile.LoadReconRules().Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r["ReconGroupID"]) == group.ReconGroupID).ToArray();
            // The group has not been chosen for the background yet, so the batch loads none of its
            // rules.
            Assert.Empty(batchRows());

            // Chosen in the rules screen: Show background settings brings the tick boxes and Select all / Deselect all at once,
            // and ticking the group stores it; Hide takes them away.
            using (Form host = new Form { ClientSize = new System.Drawing.Size(1100, 700) })
            {
                EvvaFen.GUI.ManageReconRules.ReconRules screen = new EvvaFen.GUI.ManageReconRules.ReconRules { Dock = DockStyle.Fill };
                host.Controls.Add(screen);
                host.Show();
                Application.DoEvents();
                // The first press shows the background settings: the tick column and Select all
                // appear.
                Tests.Users.Screen.Press(screen, "toolStripButtonSetBackgroundSettings");
                GridView view = Tests.Users.Screen.Get<GridView>(screen, "gridViewReconGroups");
                DataGridView table = Tests.Users.Screen.Get<Control>(screen, "gridControlReconGroups").Controls.OfType<DataGridView>().Single();
                ToolStripItem selectAll = Tests.Users.Screen.Get<ToolStripItem>(screen, "toolStripButtonSelectAll");
                Assert.True(selectAll.Available);
                Assert.IsType<DataGridViewCheckBoxColumn>(table.Columns[0]);

                // The group's row is found by ReconGroupID, because the other groups decide where
                // it lies.
                int handle = Enumerable.Range(0, view.DataRowCount).Single(h => Convert.ToInt32(view.GetRowCellValue(h, "ReconGroupID")) == group.ReconGroupID);
                view.SelectRow(handle);   // what a tick on the row's box does (its place on screen depends on the other groups)
                Application.DoEvents();
                // The second press hides the settings again. The choice made in between is checked
                // in the database once the form is closed.
                Tests.Users.Screen.Press(screen, "toolStripButtonSetBackgroundSettings");
                Assert.False(selectAll.Available);
                Assert.IsNotType<DataGridViewCheckBoxColumn>(table.Columns[0]);
            }

            Assert.True(CManageReconRulesHandler.GetReconGroupsList().Single(g => g.ReconGroupID == group.ReconGroupID).ReconcileInBackground);
            DataRow[] rows = batchRows();
            // The rules come back in ReconOrder, so the left-out rule, added second, is read
            // first.
            Assert.Equal(new[] { second, first }, rows.Select(r => Convert.ToInt32(r["ReconRuleID"])).ToArray());
            Assert.Equal(new[] { "1", "0" }, rows.Select(r => r["Type"].ToString()).ToArray());
            // rows[1] is the rule named First, saved as OneToOne.
            Assert.Equal("OneToOne", rows[1]["ReconType"].ToString());
        }

        [Fact]
        public void Deviations_BookedInSeparateRuns_GetTheirOwnDeviationIDs()
        {
            RuleData group = RuleData.NewGroup("Deviation");
            CReconRule.NewDataSet rule = RuleData.OneToOneOnRef("Deviation");
            // With AmountDivType Max and MaxP 1, a pair whose amounts differ by 0.5 still matches.
            rule.ReconGeneral.AmountDivType = "Max";
            rule.ReconGeneral.MaxP = 1m;
            int ruleID = group.AddRule(rule);

            // The program reconciles a group with some other group selected in the window, or
            // none at all in the batch.
            AppSetting.intSelectedReconGroup = -1;
            // Each pass adds a new pair with its own reference and runs the rule once, so the two
            // deviations are booked in separate runs.
            foreach (string reference in new[] { "DEV 1", "DEV 2" })
            {
                group.Bank(1, 100m, reference);
                // 100 - 99.5 leaves 0.5.
                group.Ledger(1, -99.5m, reference);
                CReconcileAutoHandler.StartReconcileAuto(group.ReconGroupID, ruleID, new ReconInfo(), new CReconcileAutoModel.UpdateReconciledInDBInfo());
            }

            DataTable deviations = TestSession.Table("SELECT t.DevID, t.Amount, t.ReconID FROM dbo.Transactions t JOIN dbo.Accounts a ON a.AccountID = t.AccountID WHERE a.ReconGroupID = @ID AND t.DevID IS NOT NULL", "@ID", group.ReconGroupID);
            // Two rows per deviation, one inside its reconciliation and one left open.
            Assert.Equal(4, deviations.Rows.Count);
            // Four rows but two distinct DevIDs, one for each run.
            Assert.Equal(2, deviations.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["DevID"])).Distinct().Count());
            // Each deviation balances its reconciliation and leaves its counterpart open.
            Assert.Equal(2, deviations.Rows.Cast<DataRow>().Count(r => r["ReconID"] == DBNull.Value && Convert.ToDecimal(r["Amount"]) == 0.5m));
        }
    }
}
