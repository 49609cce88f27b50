/*
 * Reads application settings from the storage layer and copies them into the static AppSetting
 * fields. ReadSettings drives the flow: it fetches the settings record, parses its MailSettings
 * XML string with GetMailSettings, then assigns the general values and the mail values. The SMTP
 * password is decrypted with the key held in AppSetting. GetSettings and UpdateSettings show store
 * errors in an error box, while GetMailSettings lets parse and conversion errors reach its caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elravik;
using System.IO;
using System.Xml.Linq;

namespace EvvaFen.BusinessLogic.Settings
{ 
    class CSettingsHandler
    {
        /// <summary>
        /// On a store exception it returns a newly constructed Settings, so ReadSettings still goes
        /// on using whatever values a new Settings holds.
        /// </summary>
        public static CSettings.Settings GetSettings()
        {
            CSettings.Settings settings = new CSettings.Settings();

            try
            {
                Storage.Settings.CSettingsStore objSettingsStore = new Storage.Settings.CSettingsStore();
                settings = objSettingsStore.GetSettings();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error GetSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return settings;
        }

        /// <summary>
        /// Reads every MailSettings element in the XML and copies the known child elements by name.
        /// Unknown elements are ignored and missing ones keep their MailSettings defaults. If there
        /// are several MailSettings elements, later ones overwrite values from earlier ones.
        /// </summary>
        public static CSettings.MailSettings GetMailSettings(string mailSettings)
        {
            CSettings.MailSettings settings = new CSettings.MailSettings();

            if (mailSettings != null)
            {
                var xdoc = XDocument.Load(new StringReader(mailSettings));
                IEnumerable<XElement> address = xdoc.Descendants("MailSettings");
                foreach (XElement address2 in address)
                {
                    // Descendants() walks all nested levels, not just direct children, so a
                    // matching name deeper down is also read.
                    foreach (XElement child in address2.Descendants())
                    {
                        if (child.Name == "ActivateEmail")
                            settings.ActivateEmail = Convert.ToBoolean(child.Value);
                        if (child.Name == "SMTPUserName")
                            settings.SMTPUserName = child.Value;
                        if (child.Name == "SMTPPassword")
                            settings.SMTPPassword = child.Value;
                        if (child.Name == "SMTPServerName")
                            settings.SMTPServerName = child.Value;
                        if (child.Name == "EmailAdress")
                            settings.EmailAdress = child.Value;
                        if (child.Name == "SMTPPort")
                            settings.SMTPPort = Convert.ToInt32(child.Value);
                        if (child.Name == "SMTPSSL")
                            settings.SMTPSSL = Convert.ToBoolean(child.Value);
                    }
                }
            }
            else
            {
                // With no stored XML, email is turned off and the text fields are emptied;
                // SMTPPort, SMTPSSL and EmailAdress keep whatever a new MailSettings holds.
                settings.ActivateEmail = false;
                settings.SMTPUserName = "";
                settings.SMTPPassword = "";
                settings.SMTPServerName = "";
            }
            return settings;
        }

        public static void UpdateSettings(CSettings.Settings objSettings)
        {
            try
            {
                Storage.Settings.CSettingsStore objSettingsStore = new Storage.Settings.CSettingsStore();
                objSettingsStore.UpdateSettings(objSettings);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error UpdateSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Overwrites the AppSetting fields with a fresh read from storage each time it is called.
        /// </summary>
        public static void ReadSettings()
        {
            CSettings.Settings settings = new CSettings.Settings();
            CSettings.MailSettings mailSettings = new CSettings.MailSettings();

            settings = GetSettings();

            // Passes the raw XML string on. Malformed XML throws out of ReadSettings, because
            // neither method catches the error.
            mailSettings = CSettingsHandler.GetMailSettings(settings.MailSettings);

            AppSetting.intLimitSearch = settings.LimitSearch;
            AppSetting.boolEnableMultiImpUser = settings.EnableMultiImpUser;
            AppSetting.boolPBEnable = settings.PBEnable;
            AppSetting.strPBMailNotificationRecipient = settings.PBMailNotificationRecipient;
            AppSetting.boolPBMailSendCompletedMessage = settings.PBMailSendCompletedMessage;
            AppSetting.boolPBMailSendError = settings.PBMailSendError;
            AppSetting.intDBLogDeleteDaysBackInTime = settings.DBLogDeleteDaysBackInTime;
            AppSetting.boolGlobalLayoutAdminOnly = settings.GlobalLayoutAdminOnly;

            if (mailSettings != null)
            {
                AppSetting.boolActivateEmail = mailSettings.ActivateEmail;
                AppSetting.strSMTPUserName = mailSettings.SMTPUserName;
                // The stored password is decrypted with AppSetting.strPassWordKey and trimmed of
                // surrounding whitespace before it is stored.
                AppSetting.strSMTPPassword = CEncrypt.Decrypt(mailSettings.SMTPPassword, AppSetting.strPassWordKey).Trim();
                AppSetting.strSMTPServerName = mailSettings.SMTPServerName;
                AppSetting.strSMTPUserName = mailSettings.SMTPUserName;
                AppSetting.intSMTPPort = mailSettings.SMTPPort;
                AppSetting.boolSMTPSSL = mailSettings.SMTPSSL;
                AppSetting.strEmailAdress = mailSettings.EmailAdress;
            }
        }
    }
}
