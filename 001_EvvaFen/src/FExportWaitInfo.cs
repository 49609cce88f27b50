using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// A small window that tells the user an export is being written; the caller places it and
    /// closes it when the file is done.
    /// </summary>
    public class FExportWaitInfo : Form
    {
        public FExportWaitInfo()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(260, 60);
            BackColor = AppSetting.colorBackground;
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = AppSetting.fontStandard,
                Text = AppSetting.resourceManager.GetString("FExportWaitInfo_Text")
            });
        }
    }
}
