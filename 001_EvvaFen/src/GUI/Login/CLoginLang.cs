/*
 * Holds the localizable text set for the login screens: a nested property bag with one string per
 * message, button or label, and an enum of the three supported languages. Callers pick a Lang
 * value and have CLoginLangHandler fill a Tags instance for it.
 */
namespace EvvaFen.GUI.Login
{
    public class CLoginLang
    {
        public CLoginLang() { }

        /// <summary>
        /// Plain container with no defaults, so every property stays null until a language is
        /// applied. The WrongVerions_ and SoftInfo_ entries are sentence fragments that the handler
        /// joins with version numbers and connection values.
        /// </summary>
        public class Tags
        {
            public string WrongVerions_DifferentVersions { get; set; }
            public string WrongVerions_VersionsMustMatch { get; set; }
            public string WrongVerions_NewerDBInstallationInfo1 { get; set; }
            public string WrongVerions_NewerDBInstallationInfo2 { get; set; }
            public string WrongVerions_NewerDBInstallationInfo3 { get; set; }
            public string WrongVerions_DBSameVersionOnAllClientsInfo { get; set; }
            public string WrongVerions_OlderDBInstallationInfo1 { get; set; }
            public string WrongVerions_OlderDBInstallationInfo2 { get; set; }
            public string WrongVerions_MediaDownload { get; set; }
            public string DatabaseServer { get; set; }
            public string DatabaseName { get; set; }
            public string YourSoftwareVersionIs { get; set; }
            public string YourDatabaseVersionIs { get; set; }


            public string ButtonClose { get; set; }

            public string ButtonOK { get; set; }
            public string labelUsername { get; set; }
            public string labelPassword { get; set; }
            public string Login { get; set; }
            public string WrongPasswordOrUserNameInfo { get; set; }
            public string PasswordMissing { get; set; }
            public string ConnectionErrorConfigInfo { get; set; }
            public string ConnectionErrorWindowsRegistryInfo { get; set; }
            public string SoftInfo_SoftwareInformation { get; set; }
            public string SoftInfo_MediaDownload { get; set; }
            public string SoftInfo_Support { get; set; }
            public string UserAlredyLoggedIn { get; set; }


        }

        /// <summary>
        /// Each member selects one block of texts in the handler; a value outside these three gets
        /// no texts at all.
        /// </summary>
        public enum Lang
        {
            English,
            Swedish,
            Norwegian
        }
    }
}
