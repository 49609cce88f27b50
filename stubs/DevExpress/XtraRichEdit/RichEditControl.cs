// Replacement for DevExpress.XtraRichEdit and DevExpress.XtraRichEdit.API.Native (not served by any registry here):
// a System.Windows.Forms.RichTextBox with the members 001_EvvaFen calls. HTML inserted through the Document is shown as
// readable plain text. VerticalScrollBar is non-public on purpose: FLoginInfo.cs reads it by reflection.
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { PrintLayout, Draft, Simple }
    public enum DocumentLayoutUnit { Document, Twip, Pixel }
    public enum RichEditScrollbarVisibility { Auto, Visible, Hidden }

    public static class RichEditControlCompatibility
    {
        /// <summary>Font of new documents; RichEditControl uses it when set.</summary>
        public static string DefaultFontName { get; set; }
    }

    public class RichEditControl : RichTextBox
    {
        readonly ScrollBarBase verticalScrollBar = new ScrollBarBase();

        public RichEditControl()
        {
            Document = new Document(this);
            ActiveView = new RichEditView(this);
            Options = new RichEditControlOptions(this);
            if (!string.IsNullOrEmpty(RichEditControlCompatibility.DefaultFontName))
                Font = new System.Drawing.Font(RichEditControlCompatibility.DefaultFontName, Font.Size);
        }

        public Document Document { get; }
        public RichEditView ActiveView { get; }
        public RichEditControlOptions Options { get; }
        public RichEditViewType ActiveViewType { get; set; }
        public DocumentLayoutUnit LayoutUnit { get; set; }

        public new BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
        }

        bool contentChangedPending;

        /// <summary>Raised when the text changes; changes made before the control has a window (FLoginInfo fills it in its
        /// constructor, and its handler calls BeginInvoke) are reported once, when the window is created.</summary>
        public event EventHandler ContentChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (IsHandleCreated) ContentChanged?.Invoke(this, EventArgs.Empty);
            else contentChangedPending = true;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!contentChangedPending) return;
            contentChangedPending = false;
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The vertical scroll bar; Enabled when the text is taller than the control.</summary>
        ScrollBarBase VerticalScrollBar
        {
            get
            {
                // Measured from the first character, so it holds however far the text is scrolled.
                int height = TextLength == 0 ? 0 : GetPositionFromCharIndex(TextLength - 1).Y - GetPositionFromCharIndex(0).Y + Font.Height;
                verticalScrollBar.Enabled = height > ClientSize.Height;
                return verticalScrollBar;
            }
        }

        internal static string HtmlToText(string html)
        {
            if (string.IsNullOrEmpty(html)) return "";
            string s = Regex.Replace(html, @"<\s*(script|style)[^>]*>.*?<\s*/\s*\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\r?\n", " ");
            s = Regex.Replace(s, @"<\s*br\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<\s*/\s*(p|div|li|tr|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<\s*li[^>]*>", "• ", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]*>", "");
            s = Regex.Replace(s, @"[ \t]+", " ");
            s = Regex.Replace(s, @" ?\n ?", "\n");
            s = Regex.Replace(s, @"\n{3,}", "\n\n");
            return WebUtility.HtmlDecode(s).Trim();
        }
    }

    public class RichEditView
    {
        readonly RichEditControl owner;
        internal RichEditView(RichEditControl owner) { this.owner = owner; }
        public System.Drawing.Color BackColor { get => owner.BackColor; set => owner.BackColor = value; }
    }

    public class RichEditControlOptions
    {
        internal RichEditControlOptions(RichEditControl owner) { VerticalScrollbar = new ScrollbarOptions(owner); }
        public ScrollbarOptions VerticalScrollbar { get; }
    }

    public class ScrollbarOptions
    {
        readonly RichEditControl owner;
        RichEditScrollbarVisibility visibility;
        internal ScrollbarOptions(RichEditControl owner) { this.owner = owner; }
        public RichEditScrollbarVisibility Visibility
        {
            get => visibility;
            set
            {
                visibility = value;
                owner.ScrollBars = value == RichEditScrollbarVisibility.Hidden ? RichTextBoxScrollBars.None
                    : value == RichEditScrollbarVisibility.Visible ? RichTextBoxScrollBars.ForcedVertical : RichTextBoxScrollBars.Vertical;
            }
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>The text of a RichEditControl.</summary>
    public class Document
    {
        readonly RichEditControl owner;
        internal Document(RichEditControl owner) { this.owner = owner; }

        /// <summary>The whole text.</summary>
        public DocumentRange Range => new DocumentRange(new DocumentPosition(0), owner.TextLength);
        public DocumentPosition CaretPosition => new DocumentPosition(owner.SelectionStart);

        public void Delete(DocumentRange range)
        {
            bool ro = owner.ReadOnly;
            owner.ReadOnly = false;
            owner.Select(range.Start.ToInt(), range.Length);
            owner.SelectedText = "";
            owner.ReadOnly = ro;
        }

        /// <summary>Inserts HTML as readable text at <paramref name="position"/>.</summary>
        public DocumentRange InsertHtmlText(DocumentPosition position, string html)
        {
            string text = RichEditControl.HtmlToText(html);
            bool ro = owner.ReadOnly;
            owner.ReadOnly = false;
            owner.Select(position.ToInt(), 0);
            owner.SelectedText = text;
            owner.ReadOnly = ro;
            return new DocumentRange(position, text.Length);
        }
    }

    public class DocumentPosition
    {
        readonly int offset;
        internal DocumentPosition(int offset) { this.offset = offset; }
        public int ToInt() => offset;
    }

    public class DocumentRange
    {
        internal DocumentRange(DocumentPosition start, int length) { Start = start; Length = length; }
        public DocumentPosition Start { get; }
        public int Length { get; }
    }

    /// <summary>A highlighted span of a script editor (only ordered by Start in 001_EvvaFen).</summary>
    public class SyntaxHighlightToken
    {
        public SyntaxHighlightToken(int start, int length) { Start = start; Length = length; }
        public int Start { get; }
        public int Length { get; }
    }
}
