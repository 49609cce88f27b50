/*
 * Sits between the reconciliation-rule screens and CReconRuleStore, and also builds rule
 * structures in memory. SetupReconRule walks a recon group's import column settings and creates a
 * left and a right reference entry for each usable column. ConvertReconRuleToXML turns a
 * NewDataSet rule into indented XML text with no declaration and no namespace attributes, and
 * SetupDataSetReconRule builds an empty DataSet whose tables mirror a rule's general settings and
 * both reference lists. The storage wrappers each open a new store, forward the call and show any
 * exception in a message box rather than rethrow it, so callers get no error signal.
 * ReconTypeTranslation maps a transaction relationship to localized display text.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using EvvaFen.Storage.ManageReconRules;
using static EvvaFen.BusinessLogic.EditReconRule.CEditReconRule;

namespace EvvaFen.BusinessLogic.ManageReconRules
{
    class CReconRuleHandler
    {
        public static void SetupReconRule(int reconGroupID)
        {
            CReconRule.NewDataSet reconRule = new CReconRule.NewDataSet();

            CReconRuleStore store = new CReconRuleStore();
            // Each row of the group's column settings supplies a database column name and the grid
            // column name shown to users.
            DataTable importColumnSettings = store.GetColumnSettings(reconGroupID);

            for (int i = 0; i < importColumnSettings.Rows.Count; i++)
            {
                string columnName = importColumnSettings.Rows[i]["ColumnName"].ToString();
                string gridColumnName = importColumnSettings.Rows[i]["GridColumnName"].ToString();

                // Columns named here (ReconDate, UserName, Flag, ReconID, Date1, Date2, Period,
                // RSelect, Amount) get no reference entry. Every other column yields one LeftRef
                // and one RightRef, so both lists have the same length and follow the
                // column-settings order.
                if (columnName != "ReconDate" && columnName != "UserName" && columnName != "Flag" && columnName != "ReconID" &&
                    columnName != "Date1" && columnName != "Date2" && columnName != "Period" && columnName != "RSelect" && columnName != "Amount")
                {
                    // Each new entry defaults to an "Equal Content" comparison with an empty
                    // expression, and starts neither enabled nor checked.
                    CReconRule.LeftRef lr = new CReconRule.LeftRef();
                    lr.ColumnDBName = columnName;
                    lr.Column = gridColumnName;
                    lr.RefType = "Equal Content";
                    lr.Expression = "";
                    lr.Enable = false;
                    lr.Checked = false;

                    reconRule.LeftRef.Add(lr);
                    // The right entry repeats the left entry's values for the same column, so both
                    // sides start symmetric.
                    CReconRule.RightRef rr = new CReconRule.RightRef();
                    rr.ColumnDBName = columnName;
                    rr.Column = gridColumnName;
                    rr.RefType = "Equal Content";
                    rr.Expression = "";
                    rr.Enable = false;
                    rr.Checked = false;

                    reconRule.RightRef.Add(rr);
                }
            }
        }

        public static string ConvertReconRuleToXML(EvvaFen.BusinessLogic.ManageReconRules.CReconRule.NewDataSet reconRule)
        {
            using (StringWriter textWriter = new StringWriter())
            {
                // A namespace map holding only XmlQualifiedName.Empty stops XmlSerializer from
                // adding its default xmlns:xsi and xmlns:xsd attributes to the root element.
                var ns = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
                var serializer = new XmlSerializer(reconRule.GetType());
                // Indenting puts each element on its own line, and omitting the declaration makes
                // the text start directly at the root element.
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.OmitXmlDeclaration = true;
                using (StringWriter sw = new StringWriter())
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sw, xmlWriterSettings))
                {
                    serializer.Serialize(writer, reconRule, ns);
                    return sw.ToString(); 
                }
            }
        }

        /// <summary>
        /// Returns an empty NewDataSet when the store throws, so a failed read looks to the caller
        /// like a rule with no content.
        /// </summary>
        public static EvvaFen.BusinessLogic.ManageReconRules.CReconRule.NewDataSet GetReconRule(int reconGroupID, int reconRuleID, bool isStandardRule)
        {
            EvvaFen.BusinessLogic.ManageReconRules.CReconRule.NewDataSet reconRule = new EvvaFen.BusinessLogic.ManageReconRules.CReconRule.NewDataSet();
            try
            {
                CReconRuleStore store = new CReconRuleStore();

                reconRule = store.GetReconRule(reconGroupID, reconRuleID, isStandardRule);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error GetReconRule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return reconRule;
        }

        /// <summary>
        /// Saves a new rule under the given recon group; errors are only shown, not rethrown.
        /// </summary>
        public static void AddReconRule(EvvaFen.BusinessLogic.ManageReconRules.CReconRule.NewDataSet reconRule, int reconGroupID)
        {
            try
            {
                CReconRuleStore store = new CReconRuleStore();
                store.AddReconRule(reconRule, reconGroupID);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error AddReconRule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Links an existing standard rule, by its ID, to a recon group through the store.
        /// </summary>
        public static void AddStandardReconRuleToReconGroup(int sReconRuleID, int reconGroupID)
        {
            try
            {
                CReconRuleStore store = new CReconRuleStore();
                store.AddStandardReconRuleToReconGroup(sReconRuleID, reconGroupID);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error AddStandardReconRuleToReconGroup", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Stores the rule under the standard-rule group given by sReconRuleGroupID rather than
        /// under a recon group.
        /// </summary>
        public static void AddStandardReconRule(EvvaFen.BusinessLogic.ManageReconRules.CReconRule.NewDataSet reconRule, int sReconRuleGroupID)
        {
            try
            {
                CReconRuleStore store = new CReconRuleStore();
                store.AddStandardReconRule(reconRule, sReconRuleGroupID);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error AddStandardReconRule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Passes an EditInfo from the rule-editing layer straight to the store.
        /// </summary>
        public static void UpdateReconRule(EvvaFen.BusinessLogic.EditReconRule.CEditReconRule.EditInfo editInfo)
        {
            try
            {
                CReconRuleStore store = new CReconRuleStore();
                store.UpdateReconRule(editInfo);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error UpdateReconRule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Updates a standard rule's content and name together in one store call.
        /// </summary>
        public static void UpdateReconRuleStandard(EvvaFen.BusinessLogic.ManageReconRules.CReconRule.NewDataSet reconRule, int sReconRuleID, string sReconName)
        {
            try
            {
                CReconRuleStore store = new CReconRuleStore();
                store.UpdateReconRuleStandard(reconRule, sReconRuleID, sReconName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error UpdateReconRuleStandard", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Removes an ordinary rule through the store; errors are only shown, not rethrown.
        /// </summary>
        public static void DeleteReconRule(CManageReconRules.ReconRule reconRule)
        {
            try
            {
                CReconRuleStore store = new CReconRuleStore();
                store.DeleteReconRule(reconRule);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error DeleteReconRule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Removes a standard rule through the store; errors are only shown, not rethrown.
        /// </summary>
        public static void DeleteStandardReconRule(CManageStandardReconRules.StandardReconRule standardReconRule)
        {
            try
            {
                CReconRuleStore store = new CReconRuleStore();
                store.DeleteStandardReconRule(standardReconRule);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error DeleteStandardReconRule", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Builds display text from resource strings in AppSetting.resourceManager. A true
        /// reconType appends ", " and the debit/credit text to every relationship except Sum; for
        /// Sum, noDateCheck chooses between the SumSuper and Sum texts instead. Example:
        /// ("OneToMany", false, true) gives the OneToMany text followed by ", " and the DebetCredit
        /// text, while ("Sum", true, true) gives only the SumSuper text. Matching is
        /// case-sensitive, and an unknown relationship gives an empty string.
        /// </summary>
        public static string ReconTypeTranslation(string transRelationship, bool noDateCheck, bool reconType)
        {
            string reconTypePart = "";

            if (reconType)
            {
                reconTypePart = ", " + AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_DebetCredit");
            }
            else
            {
                reconTypePart = "";
            }

            // Sum is tested first and returns without reconTypePart, so the reconType flag never
            // affects the Sum texts.
            if (transRelationship == "Sum" && noDateCheck)
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_SumSuper");
            }

            if (transRelationship == "Sum" && noDateCheck == false)
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_Sum");
            }
            else if (transRelationship == "OneToOne")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_OneToOne") + reconTypePart;
            }
            else if (transRelationship == "OneToOneUnique")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_OneToOneUnique") + reconTypePart;
            }
            else if (transRelationship == "OneToOneUniqueReconWhenAllAmountCorrect")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_OneToOneUniqueWAAC") + reconTypePart;
            }
            else if (transRelationship == "OneToMany")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_OneToMany") + reconTypePart;
            }
            else if (transRelationship == "ManyToOne")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_ManyToOne") + reconTypePart;
            }
            else if (transRelationship == "ManyToMany")
            {
                return AppSetting.resourceManager.GetString("CAppFunctions_TranslationReconType_ManyToMany") + reconTypePart;
            }
            return "";
        }

        /// <summary>
        /// Creates the schema only, with no rows. ReconGeneral has one column per general rule
        /// setting; LeftRef and RightRef share the six columns that SetupReconRule fills on
        /// CReconRule entries.
        /// </summary>
        public static DataSet SetupDataSetReconRule()
        {
            DataSet ds = new DataSet();

            DataTable dtReconGeneral = new DataTable("ReconGeneral");
            dtReconGeneral.Columns.Add("Name", typeof(System.String));
            dtReconGeneral.Columns.Add("ReconType", typeof(System.Boolean));
            dtReconGeneral.Columns.Add("TransRelationship", typeof(System.String));
            // Date and bundle limits are ints, the amount limits MaxP and MaxN are decimals, and
            // Type is a short, so values put into these columns must convert to those types.
            dtReconGeneral.Columns.Add("DateDiv", typeof(int));
            dtReconGeneral.Columns.Add("DateDivAdvanced", typeof(bool));
            dtReconGeneral.Columns.Add("DateDivLeftN", typeof(int));
            dtReconGeneral.Columns.Add("DateDivRightP", typeof(int));
            dtReconGeneral.Columns.Add("DateDivBundleLeftN", typeof(int));
            dtReconGeneral.Columns.Add("DateDivBundleLeftR", typeof(int));
            dtReconGeneral.Columns.Add("DateDivBundleRightN", typeof(int));
            dtReconGeneral.Columns.Add("DateDivBundleRightP", typeof(int));
            dtReconGeneral.Columns.Add("DateUseDate2", typeof(bool));
            dtReconGeneral.Columns.Add("AmountDivType", typeof(String));
            dtReconGeneral.Columns.Add("MaxP", typeof(decimal));
            dtReconGeneral.Columns.Add("MaxN", typeof(decimal));
            dtReconGeneral.Columns.Add("KeepInfoFromNewset", typeof(Boolean));
            dtReconGeneral.Columns.Add("EqualRef", typeof(Boolean));
            dtReconGeneral.Columns.Add("LeftCheckRef", typeof(Boolean));
            dtReconGeneral.Columns.Add("LeftMultiColumnCheck", typeof(Boolean));
            dtReconGeneral.Columns.Add("LeftUniqueRef", typeof(Boolean));
            dtReconGeneral.Columns.Add("LeftBundleSizeFrom", typeof(int));
            dtReconGeneral.Columns.Add("LeftBundleSizeTo", typeof(int));
            dtReconGeneral.Columns.Add("LeftIgnoreCase", typeof(bool));
            dtReconGeneral.Columns.Add("RightCheckRef", typeof(Boolean));
            dtReconGeneral.Columns.Add("RightMultiColumnCheck", typeof(Boolean));
            dtReconGeneral.Columns.Add("RightUniqueRef", typeof(Boolean));
            dtReconGeneral.Columns.Add("RightBundleSizeFrom", typeof(int));
            dtReconGeneral.Columns.Add("RightBundleSizeTo", typeof(int));
            dtReconGeneral.Columns.Add("RightIgnoreCase", typeof(bool));
            dtReconGeneral.Columns.Add("MaxDiv", typeof(bool));
            dtReconGeneral.Columns.Add("NoDateCheck", typeof(bool));
            dtReconGeneral.Columns.Add("LedgerBankMandatory", typeof(bool));
            dtReconGeneral.Columns.Add("Type", typeof(short));
            ds.Tables.Add(dtReconGeneral);

            // LeftRef and RightRef have identical columns in identical order.
            DataTable dtLeftRef = new DataTable("LeftRef");
            dtLeftRef.Columns.Add("ColumnDBName", typeof(System.String));
            dtLeftRef.Columns.Add("Column", typeof(System.String));
            dtLeftRef.Columns.Add("RefType", typeof(System.String));
            dtLeftRef.Columns.Add("Expression", typeof(System.String));
            dtLeftRef.Columns.Add("Enable", typeof(System.Boolean));
            dtLeftRef.Columns.Add("Checked", typeof(System.Boolean));
            ds.Tables.Add(dtLeftRef);

            DataTable dtRightRef = new DataTable("RightRef");
            dtRightRef.Columns.Add("ColumnDBName", typeof(System.String));
            dtRightRef.Columns.Add("Column", typeof(System.String));
            dtRightRef.Columns.Add("RefType", typeof(System.String));
            dtRightRef.Columns.Add("Expression", typeof(System.String));
            dtRightRef.Columns.Add("Enable", typeof(System.Boolean));
            dtRightRef.Columns.Add("Checked", typeof(System.Boolean));
            ds.Tables.Add(dtRightRef);

            return ds;
        }

    }
}
