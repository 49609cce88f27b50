/*
 * Every member is static, so the program has one copy of each value, and an assignment anywhere is
 * seen at once by every form and handler that reads it. The fonts, colours and resource manager
 * are created by field initialisers before any field is first used. Fields without an initialiser
 * hold their type's default (0, false, null, DateTime.MinValue) until some code sets them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using EvvaFen.BusinessLogic.UserCredentials;

namespace EvvaFen
{
    /// <summary>
    /// The program's global state: the connection, the settings read from GeneralSettings, the
    /// licence values, the signed-in user and the look shared by the forms. Values that nothing
    /// assigns carry the initial value their users expect.
    /// </summary>
    static class AppSetting
    {
        // Database and version
        public const short DBVersion = 1;
        public static string strConnectionString = "";
        public static string versionPostfix = "";
        public static string strPassWordKey = "Elravik.EvvaFen.PasswordKey.2024";
        /// <summary>
        /// The path ends with the directory separator, so callers append a bare file name, as
        /// CUser.HistoryFile does with "UserHistory" + id + ".xml". Nothing here creates the
        /// folder; CUser.SaveUserHistory creates it before writing.
        /// </summary>
        public static string strApplicationFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Elravik", "EvvaFen") + Path.DirectorySeparatorChar;
        public static bool boolDBCancel;
        public static bool boolDBChange;
        public static short shortReseller;

        // Signed-in user
        public static int intUserID;
        public static DateTime dateLogIn;
        /// <summary>
        /// Null until a user is signed in; FImportedTrans.SetButtons reads it through ?. and treats
        /// null as a profile that may not undo.
        /// </summary>
        public static CUserCredentials.UserCredentials userCredentials;
        public static bool DisableCheckUserLogInDate;
        public static int intSelectedEntity;
        public static int intSelectedReconGroup;

        // Licence (set only by CLicense.ValidateLic)
        public static int intLicenseNumberOfUsers;
        /// <summary>
        /// Until ValidateLic runs, these read 0, false and DateTime.MinValue.
        /// </summary>
        public static int intLicenseNumberOfEntities;
        public static bool boolLicenceOnlyWindowsAuthentication;
        public static DateTime dateLicenseEndDate;
        public static bool boolLicenseIsTransactionsLimited;
        public static int intLicenseTransactionsLimit;

        // Settings (GeneralSettings, read by CSettingsHandler.ReadSettings)
        public static bool boolActivateEmail;
        public static bool boolEnableMultiImpUser;
        public static bool boolGlobalLayoutAdminOnly;
        public static bool boolPBEnable;
        public static bool boolPBMailSendCompletedMessage;
        public static bool boolPBMailSendError;
        public static bool boolSMTPSSL;
        public static int intDBLogDeleteDaysBackInTime;
        public static int intLimitSearch;
        public static int intSMTPPort;
        /// <summary>
        /// These strings start as null, not "" as strConnectionString does, until ReadSettings
        /// fills them.
        /// </summary>
        public static string strEmailAdress;
        public static string strPBMailNotificationRecipient;
        public static string strSMTPPassword;
        public static string strSMTPServerName;
        public static string strSMTPUserName;

        // Batch jobs
        public static bool boolPBActive;
        public static bool boolBatchError;
        /// <summary>
        /// Starts at -1 rather than the default 0 that the other int fields get.
        /// </summary>
        public static int intBatchID = -1;

        // Reconciliation
        public static decimal decDeviation;
        public static decimal decDeviationAmount2;
        public static bool boolGridSplitHorizontal;

        // Look
        public static ResourceManager resourceManager = new ResourceManager("EvvaFen.Lang.Lang", typeof(AppSetting).Assembly);
        public static string DefaultDevExpressSkinStyle = "Office 2019 Colorful";
        public static int intFontSizeDataGridView = 10;
        /// <summary>
        /// FColumnFilter, FExportWaitInfo and FImportedTrans assign these same Font objects, so
        /// disposing one would change it for every form that uses it.
        /// </summary>
        public static Font fontStandard = new Font("Microsoft Sans Serif", 8.25F);
        public static Font fontStandardBold = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        public static Font fontStandardItalic = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic);
        public static Color colorAppColor1 = Color.FromArgb(0, 114, 198);
        public static Color colorBackground = Color.White;
        public static Color colorBank = Color.FromArgb(221, 235, 247);
        public static Color colorNotBank = Color.FromArgb(255, 242, 204);
        public static Color colorEntityBackColor = Color.FromArgb(189, 215, 238);
        public static Color colorReconGroupsBackColor = Color.FromArgb(226, 239, 218);
        public static Color colorGridSelection = Color.FromArgb(255, 230, 153);
        public static Color colorNegativeNumerics = Color.Red;
        public static Color colorPositiveNumerics = Color.Black;
    }
}
