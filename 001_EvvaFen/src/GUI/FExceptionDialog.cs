/*
 * Shows an exception's message above a hidden, read-only box with the exception's full text. The
 * details button toggles that box and switches the window height between 150 and 420 pixels,
 * keeping the width. The copy button puts the full text on the clipboard even while the box is
 * hidden. Close, and Enter, end the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen.GUI
{
    /// <summary>
    /// Shows an exception that reached the top of the program: its message, and on request the
    /// details (type, stack trace and inner exceptions), which can be copied.
    /// </summary>
    public class FExceptionDialog : Form
    {
        private readonly TextBox textBoxDetails = new TextBox();

        public FExceptionDialog(Exception exception)
        {
            Text = CLicense.ProductName;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 150);
            MinimizeBox = false;
            MaximizeBox = false;
            Font = AppSetting.fontStandard;

            Label labelMessage = new Label { Dock = DockStyle.Top, Height = 80, Padding = new Padding(10), Text = exception.Message };
            textBoxDetails.Multiline = true;
            textBoxDetails.ReadOnly = true;
            textBoxDetails.ScrollBars = ScrollBars.Both;
            textBoxDetails.WordWrap = false;
            textBoxDetails.Dock = DockStyle.Fill;
            // ToString() holds the type, message, stack trace and inner exceptions; bare "\n"
            // breaks become Environment.NewLine so the multiline box puts each frame on its own
            // line.
            textBoxDetails.Text = exception.ToString().Replace("\n", Environment.NewLine);
            textBoxDetails.Visible = false;

            Button buttonDetails = new Button { Text = AppSetting.resourceManager.GetString("FExceptionDialog_buttonDetails"), AutoSize = true };
            Button buttonCopy = new Button { Text = AppSetting.resourceManager.GetString("FExceptionDialog_buttonCopy"), AutoSize = true };
            Button buttonClose = new Button { Text = AppSetting.resourceManager.GetString("FExceptionDialog_buttonClose"), AutoSize = true, DialogResult = DialogResult.OK };
            buttonDetails.Click += (s, e) =>
            {
                textBoxDetails.Visible = !textBoxDetails.Visible;
                ClientSize = new Size(ClientSize.Width, textBoxDetails.Visible ? 420 : 150);
            };
            buttonCopy.Click += (s, e) => Clipboard.SetText(textBoxDetails.Text);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            // The panel flows right to left, so the first control added (Close) sits at the right
            // edge, then Copy, then Details.
            buttons.Controls.AddRange(new Control[] { buttonClose, buttonCopy, buttonDetails });

            // Docking runs from the last added control to the first: the label takes the top, the
            // buttons the bottom, and the Fill box gets what is left.
            Controls.Add(textBoxDetails);
            Controls.Add(buttons);
            Controls.Add(labelMessage);
            AcceptButton = buttonClose;
        }
    }
}
