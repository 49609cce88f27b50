// Replacement for DevExpress.Utils appearance and format objects (not served by any registry here): only the members
// 001_EvvaFen calls. Colours, fonts and text options are stored so callers can read them back; drawing code may use them.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        Color backColor, foreColor;
        Font font;

        public Color BackColor { get => backColor; set { backColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get => foreColor; set { foreColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color BorderColor { get; set; }
        /// <summary>Never null when read: falls back to the default control font, as callers read Font.Size.</summary>
        public Font Font { get => font ?? System.Windows.Forms.Control.DefaultFont; set { font = value; Changed?.Invoke(this, EventArgs.Empty); } }
        /// <summary>True when a font was set (Font otherwise reads the default control font).</summary>
        internal bool HasFont => font != null;
        /// <summary>Raised when BackColor, ForeColor or Font is set, so an owning control can apply them.</summary>
        internal event EventHandler Changed;
        public int FontSizeDelta { get; set; }
        public FontStyle FontStyleDelta { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds)
        {
            if (cache?.Graphics == null || text == null) return;
            using (var brush = new SolidBrush(ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor))
                cache.Graphics.DrawString(text, Font, brush, bounds);
        }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
    }

    public class TextOptions
    {
        public Trimming Trimming { get; set; }
        public WordWrap WordWrap { get; set; }
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
    }

    /// <summary>Display format of a column or editor: FormatType plus a .NET format string ("N2", "d", "yyyy-MM-dd HH:mm").</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        string formatString = "";
        public string FormatString { get => formatString; set => formatString = value ?? ""; }

        public string Format(object value)
        {
            if (value == null || value is DBNull) return "";
            if (string.IsNullOrEmpty(FormatString) || FormatType == FormatType.None) return value.ToString();
            if (FormatString.Contains("{")) return string.Format(FormatString, value);
            return value is IFormattable f ? f.ToString(FormatString, null) : value.ToString();
        }
    }

    /// <summary>Image settings of a button or menu item (icons only).</summary>
    public class ImageOptions
    {
        public int ImageIndex { get; set; } = -1;
        public Image Image { get; set; }
        public object SvgImage { get; set; }
    }
}
