/*
 * Sorts syntax highlight tokens by ascending start position by subtracting the two Start values:
 * negative, zero or positive.
 */
using System.Collections.Generic;
using DevExpress.XtraRichEdit.API.Native;

namespace EvvaFen.GUI.EditScript
{
    public class SyntaxHighlightTokenComparer : IComparer<SyntaxHighlightToken>
    {
        #region IComparer<SyntaxHighlightToken> Members
        public int Compare(SyntaxHighlightToken x, SyntaxHighlightToken y)
        {
            return x.Start - y.Start;
        }
        #endregion
    }
}
