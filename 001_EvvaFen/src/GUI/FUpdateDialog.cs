using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen.GUI
{
    /// <summary>
    /// A small borderless window with a message and a running progress bar, shown while a long
    /// operation (loading, reconciling, anonymizing) runs, and closed by the caller when it ends.
    /// </summary>
    public class FUpdateDialog : Form
    {
        public enum UpdateDialogTypes { Pacman, Loading }

        private readonly Label labelMessage = new Label();
        private readonly ProgressBar progressBar = new ProgressBar();

        public FUpdateDialog(string message, UpdateDialogTypes type)
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, type == UpdateDialogTypes.Loading ? 60 : 80);
            BackColor = AppSetting.colorBackground;

            labelMessage.Dock = DockStyle.Fill;
            labelMessage.TextAlign = ContentAlignment.MiddleCenter;
            labelMessage.Font = AppSetting.fontStandard;
            labelMessage.Text = message;

            progressBar.Dock = DockStyle.Bottom;
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.Height = type == UpdateDialogTypes.Loading ? 10 : 18;

            Controls.Add(labelMessage);
            Controls.Add(progressBar);
        }

        public void UpdateProgressMessage(string message)
        {
            labelMessage.Text = message;
        }
    }
}
