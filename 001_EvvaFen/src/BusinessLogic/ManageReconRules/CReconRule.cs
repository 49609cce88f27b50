/*
 * Describes the XML shape of a recon rule's settings. NewDataSet is the root, and it holds one
 * ReconGeneral element plus any number of LeftRef and RightRef elements. XmlSerializer maps each
 * public field through the element name in its attribute, so renaming a field leaves the XML
 * unchanged, while changing an attribute name does change it. The handlers read
 * ReconGeneral.TransRelationship, NoDateCheck and ReconType to build rule display names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace EvvaFen.BusinessLogic.ManageReconRules
{
    /// <summary>
    /// CReconRule holds only nested types and has no members of its own.
    /// </summary>
    public class CReconRule
    {
            /// <summary>
            /// XmlRoot applies only when ReconGeneral is serialized on its own. Inside NewDataSet,
            /// the element name comes from the XmlElement attribute on the field.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("ReconGeneral")]
            public   class ReconGeneral
        {
            [System.Xml.Serialization.XmlElementAttribute("Name")]
            public string Name;

            /// <summary>
            /// ReconType is passed together with TransRelationship and NoDateCheck to
            /// CReconRuleHandler.ReconTypeTranslation.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ReconType")]
            public bool ReconType;

            [System.Xml.Serialization.XmlElementAttribute("TransRelationship")]
            public string TransRelationship;

            /// <summary>
            /// No range is checked here. If an element is missing from the XML, XmlSerializer
            /// leaves the field at its default, 0 for int and false for bool.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("DateDiv")]
            public int DateDiv;

            [System.Xml.Serialization.XmlElementAttribute("DateDivAdvanced")]
            public bool DateDivAdvanced;

            [System.Xml.Serialization.XmlElementAttribute("DateDivLeftN")]
            public int DateDivLeftN;

            [System.Xml.Serialization.XmlElementAttribute("DateDivRightP")]
            public int DateDivRightP;

            [System.Xml.Serialization.XmlElementAttribute("DateDivBundleLeftN")]
            public int DateDivBundleLeftN;

            /// <summary>
            /// Each of the four DateDivBundle fields is its own element, and every one defaults to
            /// 0 when absent.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("DateDivBundleLeftR")]
            public int DateDivBundleLeftR;

            [System.Xml.Serialization.XmlElementAttribute("DateDivBundleRightN")]
            public int DateDivBundleRightN;

            [System.Xml.Serialization.XmlElementAttribute("DateDivBundleRightP")]
            public int DateDivBundleRightP;

            [System.Xml.Serialization.XmlElementAttribute("DateUseDate2")]
            public bool DateUseDate2;

            [System.Xml.Serialization.XmlElementAttribute("AmountDivType")]
            public string AmountDivType;

            /// <summary>
            /// MaxP and MaxN are decimal. Both default to 0 when the element is absent.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("MaxP")]
            public decimal MaxP;

            [System.Xml.Serialization.XmlElementAttribute("MaxN")]
            public decimal MaxN;

            [System.Xml.Serialization.XmlElementAttribute("KeepInfoFromNewset")]
            public bool KeepInfoFromNewset;

            [System.Xml.Serialization.XmlElementAttribute("EqualRef")]
            public bool EqualRef;

            [System.Xml.Serialization.XmlElementAttribute("LeftCheckRef")]
            public bool LeftCheckRef;

            [System.Xml.Serialization.XmlElementAttribute("LeftMultiColumnCheck")]
            public bool LeftMultiColumnCheck;

            [System.Xml.Serialization.XmlElementAttribute("LeftUniqueRef")]
            public bool LeftUniqueRef;

            /// <summary>
            /// There is no check that LeftBundleSizeFrom is not greater than LeftBundleSizeTo. Any
            /// pair of ints deserializes.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("LeftBundleSizeFrom")]
            public int LeftBundleSizeFrom;

            [System.Xml.Serialization.XmlElementAttribute("LeftBundleSizeTo")]
            public int LeftBundleSizeTo;

            [System.Xml.Serialization.XmlElementAttribute("LeftIgnoreCase")]
            public bool LeftIgnoreCase;

            [System.Xml.Serialization.XmlElementAttribute("RightCheckRef")]
            public bool RightCheckRef;

            [System.Xml.Serialization.XmlElementAttribute("RightMultiColumnCheck")]
            public bool RightMultiColumnCheck;

            [System.Xml.Serialization.XmlElementAttribute("RightUniqueRef")]
            public bool RightUniqueRef;

            /// <summary>
            /// There is no check that RightBundleSizeFrom is not greater than RightBundleSizeTo.
            /// Any pair of ints deserializes.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("RightBundleSizeFrom")]
            public int RightBundleSizeFrom;

            [System.Xml.Serialization.XmlElementAttribute("RightBundleSizeTo")]
            public int RightBundleSizeTo;

            [System.Xml.Serialization.XmlElementAttribute("RightIgnoreCase")]
            public bool RightIgnoreCase;

            [System.Xml.Serialization.XmlElementAttribute("MaxDiv")]
            public bool MaxDiv;

            /// <summary>
            /// NoDateCheck is one of the three fields the handlers pass to ReconTypeTranslation.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("NoDateCheck")]
            public bool NoDateCheck;

            [System.Xml.Serialization.XmlElementAttribute("LedgerBankMandatory")]
            public bool LedgerBankMandatory;

            /// <summary>
            /// Type is a short, so an XML value outside the short range fails deserialization.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Type")]
            public short Type;

        }

        /// <summary>
        /// LeftRef and RightRef have the same fields. Keeping them as separate types keeps the left
        /// and right lists distinct in code.
        /// </summary>
        [Serializable()]
         [System.Xml.Serialization.XmlRoot("LeftRef")]
        public  class LeftRef
        {
            [System.Xml.Serialization.XmlElementAttribute("ColumnDBName")]
            public string ColumnDBName;

            [System.Xml.Serialization.XmlElementAttribute("Column")]
            public string Column;

            [System.Xml.Serialization.XmlElementAttribute("RefType")]
            public string RefType;

            [System.Xml.Serialization.XmlElementAttribute("Expression")]
            public string Expression;

            /// <summary>
            /// Enable and Checked are separate flags, and each defaults to false when absent.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Enable")]
            public bool Enable;

            [System.Xml.Serialization.XmlElementAttribute("Checked")]
            public bool Checked;
        }

        [Serializable()]
         [System.Xml.Serialization.XmlRoot("RightRef")]
        public  class RightRef
        {
            [System.Xml.Serialization.XmlElementAttribute("ColumnDBName")]
            public string ColumnDBName;

            [System.Xml.Serialization.XmlElementAttribute("Column")]
            public string Column;

            [System.Xml.Serialization.XmlElementAttribute("RefType")]
            public string RefType;

            [System.Xml.Serialization.XmlElementAttribute("Expression")]
            public string Expression;

            [System.Xml.Serialization.XmlElementAttribute("Enable")]
            public bool Enable;

            [System.Xml.Serialization.XmlElementAttribute("Checked")]
            public bool Checked;


        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("NewDataSet")]
        public  class NewDataSet
        {
            [System.Xml.Serialization.XmlElementAttribute("ReconGeneral")]
            public  CReconRule.ReconGeneral ReconGeneral= new CReconRule.ReconGeneral();

            /// <summary>
            /// XmlElement on a list writes each item as its own LeftRef element directly under
            /// NewDataSet, with no wrapper element. The initialized list is what XmlSerializer
            /// fills on read.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("LeftRef")]
            public   List<CReconRule.LeftRef> LeftRef  = new List<CReconRule.LeftRef>();

            /// <summary>
            /// RightRef items are written the same way, each as a RightRef element directly under
            /// NewDataSet, with no wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("RightRef")]
            public  List<CReconRule.RightRef> RightRef = new List<CReconRule.RightRef>();
        }
}
}
