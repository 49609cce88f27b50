/*
 * Holds application settings as plain data classes with no behaviour. Settings carries a search
 * limit, on/off switches, notification options and two log clean-up numbers, and MailSettings
 * carries SMTP connection details. Settings.MailSettings is a string, separate from the
 * MailSettings class, and nothing here converts between them.
 */
using System.Windows.Forms;
using EvvaFen.Storage.Settings;

namespace EvvaFen.BusinessLogic.Settings
{
    public class CSettings
    {
        public class Settings
        {
            public int LimitSearch { get; set; }
            public bool EnableMultiImpUser { get; set; }
            public bool GlobalLayoutAdminOnly { get; set; }
            public bool PBEnable { get; set; }
            public bool PBMailSendError { get; set; }
            public bool PBMailSendCompletedMessage { get; set; }
            public string PBMailNotificationRecipient { get; set; }
            public int DBLogDeleteDaysBackInTime { get; set; }
            public int RemoveAuditLogsOlderThan { get; set; }
            public string MailSettings { get; set; }
        }

        public class MailSettings
        {
            public bool ActivateEmail { get; set; }
            public string SMTPUserName { get; set; }
            public string SMTPPassword { get; set; }
            public string SMTPServerName { get; set; }
            public string EmailAdress { get; set; }
            public int SMTPPort { get; set; }
            public bool SMTPSSL { get; set; }
        }
    }
}
