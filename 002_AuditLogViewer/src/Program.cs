using System;
using System.Windows.Forms;
using AuditLogViewer.UI;

namespace AuditLogViewer
{
    static class Program
    {
        /// <summary>
        /// The main window asks for the data source as soon as it is shown.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainView());
        }
    }
}
