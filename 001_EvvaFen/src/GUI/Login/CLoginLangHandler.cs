/*
 * Fills the login text set for a chosen language and turns it into HTML pages about the
 * installation. GetLangTags is called first, and its Tags result is passed to one of two page
 * builders. SetupInfo shows the database server, database name, client version and database
 * version. SetupWrongVersionInfo shows the same facts plus advice that depends on whether the
 * database version is lower or higher than AppSetting.DBVersion. Both builders read the connection
 * string and license version the same way and query the current database version on each call.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace EvvaFen.GUI.Login
{
    class CLoginLangHandler
    {
        /// <summary>
        /// Runs independent checks for each language and fills every property for the one that
        /// matches. Since new Tags() starts with null properties, an enum value outside English,
        /// Swedish and Norwegian, such as one cast from an integer, returns a set whose texts are
        /// all null. StringBuilder.Append writes nothing for those, so the HTML builders print
        /// blanks.
        /// </summary>
        public static CLoginLang.Tags GetLangTags(CLoginLang.Lang lang)
        {
            CLoginLang.Tags tags = new CLoginLang.Tags();
            if (lang == CLoginLang.Lang.English)
            {
                tags.WrongVerions_DifferentVersions = "Database version does not match client version";
                tags.WrongVerions_VersionsMustMatch = "For the software to work, the versions must match";
                // Ends with the word for version because SetupWrongVersionInfo appends the client
                // version right after it. NewerDBInstallationInfo2 and 3 likewise bracket an
                // inserted version, and OlderDBInstallationInfo1 and 2 are each followed by one.
                tags.WrongVerions_NewerDBInstallationInfo1 = "You can choose to update the database. Information on how to update the database can be found in \"ReadMe Install and Update.txt\" which can be found in the installation media for version";
                tags.WrongVerions_NewerDBInstallationInfo2 = "Alternatively, install the version";
                tags.WrongVerions_NewerDBInstallationInfo3 = "on the client.";
                tags.WrongVerions_DBSameVersionOnAllClientsInfo = "NOTE! Always make sure that the same version is installed on other clients.";
                tags.WrongVerions_OlderDBInstallationInfo1 = "Client version is older than the database version";
                tags.WrongVerions_OlderDBInstallationInfo2 = "Instead, install version";
                tags.WrongVerions_MediaDownload = "Installation media can be downloaded via the link below or contact our support";
                tags.DatabaseServer = "Database server";
                tags.DatabaseName = "Database name";
                tags.YourSoftwareVersionIs = "Your software version is";
                tags.YourDatabaseVersionIs = "Your database version is";
                tags.ButtonClose = "Close";
                tags.ButtonOK = "OK";
                tags.labelUsername = "Username";
                tags.labelPassword = "Password";
                tags.Login = "Login";
                tags.SoftInfo_SoftwareInformation = "Software Information";
                tags.SoftInfo_MediaDownload = "Installation media for the latest version can be found via the link below";
                tags.SoftInfo_Support = "or contact our support if you need help.";
                tags.WrongPasswordOrUserNameInfo = "You have entered wrong username or password. Try again.";
                tags.PasswordMissing = "Password missing! Try again.";
                tags.ConnectionErrorConfigInfo = "SQL Server connection error! Check connection string in config file.";
                tags.ConnectionErrorWindowsRegistryInfo = "Alternatively, you can press YES if you want to save the database connection in the Windows registry.";
                tags.UserAlredyLoggedIn = "The user you are trying to log in with is already logged in. This may be because the program has not been closed properly, or because the same user is logged in through a different device. Press 'Yes' if you want to log in.";

            }
            if (lang == CLoginLang.Lang.Swedish)
            {
                tags.WrongVerions_DifferentVersions = "Databasversion stämmer inte överens med klientversion";
                tags.WrongVerions_VersionsMustMatch = "För att programmet ska fungera måste versionerna överensstämma";
                tags.WrongVerions_NewerDBInstallationInfo1 = "Du kan välja uppdatera databasen. Information om hur man uppdaterar databasen hittar ni i \"ReadMe Install and Update.txt\" som finns i installationsmedian för version";
                tags.WrongVerions_NewerDBInstallationInfo2 = "Alternativ installerar ni version";
                tags.WrongVerions_NewerDBInstallationInfo3 = "på klienten.";
                tags.WrongVerions_DBSameVersionOnAllClientsInfo = "OBS! Se alltid till att ha samma version är installerad på övriga klienter.";
                tags.WrongVerions_OlderDBInstallationInfo1 = "Klientversion är äldre än databasversionen";
                tags.WrongVerions_OlderDBInstallationInfo2 = "Installera istället version";
                tags.WrongVerions_MediaDownload = "Installationsmedia finns att ladda hem på via nedan länk eller kontakta vår support";
                tags.DatabaseServer = "Databasserver";
                tags.DatabaseName = "Databasnamn";
                tags.YourSoftwareVersionIs = "Din programversion är";
                tags.YourDatabaseVersionIs = "Din databasversion är";
                tags.ButtonClose = "Stäng";
                tags.ButtonOK = "OK";
                tags.labelUsername = "Användarnamn";
                tags.labelPassword = "Lösenord";
                tags.Login = "Logga In";
                tags.SoftInfo_SoftwareInformation = "Information Om Programvara";
                tags.SoftInfo_MediaDownload = "Installationsmedia för den senaste versionen hittar du via länken nedan";
                tags.SoftInfo_Support = "eller kontakta vår support om du behöver hjälp.";
                tags.WrongPasswordOrUserNameInfo = "Du har angett fel användarnamn eller lösenord. Försök igen.";
                tags.PasswordMissing = "Lösenord saknas! Försök igen.";
                tags.ConnectionErrorConfigInfo = "SQL Server-anslutningsfel! Kontrollera kopplingssträngen i config-filen.";
                tags.ConnectionErrorWindowsRegistryInfo = "Alternativt kan du trycka på JA om du vill spara databasanslutningen i Windows-registret.";
                tags.UserAlredyLoggedIn = "Användaren du försöker logga in med är redan inloggad. Detta kan bero på att programmet inte har avslutats korrekt, eller att samma användare är inloggad via en annan enhet. Tryck 'Ja' om du vill logga in.";
            }
            if (lang == CLoginLang.Lang.Norwegian)
            {
                tags.WrongVerions_DifferentVersions = "Databaseversjonen samsvarer ikke med klientversjonen";
                tags.WrongVerions_VersionsMustMatch = "For at programvaren skal fungere, må versjonene samsvare";
                tags.WrongVerions_NewerDBInstallationInfo1 = "Du kan velge å oppdatere databasen. Informasjon om hvordan du oppdaterer databasen finner du i \"ReadMe Install and Update.txt\" som finnes i installasjonsmediet for versjon";
                tags.WrongVerions_NewerDBInstallationInfo2 = "Alternativt kan du installere versjonen";
                tags.WrongVerions_NewerDBInstallationInfo3 = "på klienten.";
                tags.WrongVerions_DBSameVersionOnAllClientsInfo = "MERK! Sørg alltid for at samme versjon er installert på andre klienter.";
                tags.WrongVerions_OlderDBInstallationInfo1 = "Klientversjonen er eldre enn databaseversjonen";
                tags.WrongVerions_OlderDBInstallationInfo2 = "Installer i stedet versjonen";
                tags.WrongVerions_MediaDownload = "Installasjonsmedier kan lastes ned via lenken nedenfor eller kontakt vår support";
                tags.DatabaseServer = "Database server";
                tags.DatabaseName = "Databasenavn";
                tags.YourSoftwareVersionIs = "Din programvareversjon er";
                tags.YourDatabaseVersionIs = "Din databaseversjon er";
                tags.ButtonClose = "Lukk";
                tags.ButtonOK = "OK";
                tags.labelUsername = "Brukernavn";
                tags.labelPassword = "Passord";
                tags.Login = "Logg Inn";
                tags.SoftInfo_SoftwareInformation = "Informasjon Om Programvare";
                tags.SoftInfo_MediaDownload = "Installasjonsmedier for siste versjon finner du via lenken nedenfor";
                tags.SoftInfo_Support = "eller ta kontakt med vår support hvis du trenger hjelp.";
                tags.WrongPasswordOrUserNameInfo = "Du har skrevet inn feil brukernavn eller passord. Prøv igjen.";
                tags.PasswordMissing = "Passord mangler! Prøv igjen.";
                tags.ConnectionErrorConfigInfo = "SQL Server-tilkoblingsfeil! Kontroller koblingsstrengen i config-filen.";
                tags.ConnectionErrorWindowsRegistryInfo = "Alternativt kan du trykke JA hvis du vil lagre databasetilkoblingen i Windows-registeret.";
                tags.UserAlredyLoggedIn = "Brukeren du prøver å logge på med er allerede pålogget. Dette kan skyldes at programmet ikke har blitt lukket på riktig måte, eller at samme bruker er logget på gjennom en annen enhet. Trykk 'Ja' hvis du vil logge inn.";
            }
            return tags;
        }
        /// <summary>
        /// Builds the software information page: a title, then server, database name, client
        /// version and database version as separate lines in one h2 block, then the download and
        /// support text. The database version is read through GetDBVersion every time the page is
        /// built.
        /// </summary>
        public static string SetupInfo(CLoginLang.Tags tags)
        {

            short currentDBVersion = EvvaFen.BusinessLogic.Login.CLoginHandler.GetDBVersion();
            // Pulls the Data Source value out of the connection string. If the pattern finds no
            // match, the value is left empty.
            Match serverMatch = Regex.Match(AppSetting.strConnectionString, "(?:^|;)\\s*(?:Data Source|Server|Address|Addr|Network Address)\\s*[=]\\s*([^;]*?)\\s*(?:;|$)", RegexOptions.IgnoreCase);
            // Example: "Data Source = SRV\SQL ;Initial Catalog=Fen" gives SRV\SQL, because the \s*
            // around '=' and the lazy group followed by \s* drop the surrounding spaces.
            // Regex.Match returns the leftmost match, so when the string holds both a Server and a
            // Data Source key, the one written first wins.
            string world = serverMatch.Success ? serverMatch.Groups[1].Value : "";
            // A server value that is missing or only whitespace is replaced by a fixed placeholder
            // text, so the server line is never blank.
            if (world.Trim() == "")
                world = "Loacal Host";
            // Requires at least one character, so an empty catalog value does not match and the
            // name is left empty. The value may be followed by ';' or end the string.
            Match catalogMatch = Regex.Match(AppSetting.strConnectionString, "(?:^|;)\\s*(?:Initial Catalog|Database)\\s*[=]\\s*([^;]+?)\\s*(?:;|$)", RegexOptions.IgnoreCase);
            // Stays empty when no Initial Catalog or Database key is present, and that empty text
            // is written into the page as is.
            string dbInstanceName = catalogMatch.Success ? catalogMatch.Groups[1].Value : "";


            // The version text is Major.Minor, with Build added only when it is not zero, followed
            // by a space and AppSetting.versionPostfix. For a postfix P, 2.4.0 gives "2.4 P" and
            // 2.4.3 gives "2.4.3 P".
            string version = string.Format("{0}.{1}", CLicense.Version.Major, CLicense.Version.Minor);
            if (CLicense.Version.Build != 0)
                version += "." + CLicense.Version.Build;
            version = version + " " + AppSetting.versionPostfix;

            StringBuilder sb = new StringBuilder();
            // Separator for every line in the page: an HTML break for display plus CRLF so the
            // generated source keeps one item per line. Two in a row leave a blank line between
            // items.
            string n = "<br>\r\n";
            sb.Append("<!DOCTYPE html> <html> <head> <style> h1 {font - size: 22px;font - weight:bold;text-decoration: underline;} h2 {font - size: 17px;font - weight:bold;} p {font - size: 15px;font - weight:italic;} </style></head><body>");
            sb.Append("<h1>");
            sb.Append(tags.SoftInfo_SoftwareInformation);
            sb.Append("</h1>");
            sb.Append("<h2>");
            sb.Append(n);

            sb.Append(tags.DatabaseServer);
            sb.Append(": ");
            sb.Append(world);
            sb.Append(n);
            sb.Append(n);
            sb.Append(tags.DatabaseName);
            sb.Append(": ");
            sb.Append(dbInstanceName);
            sb.Append(n);
            sb.Append(n);
            sb.Append(tags.YourSoftwareVersionIs);
            sb.Append(": ");
            sb.Append(version);
            sb.Append(n);
            sb.Append(n);
            sb.Append(tags.YourDatabaseVersionIs);
            sb.Append(": ");
            // Appended as a number, so the short is written in plain decimal form.
            sb.Append(currentDBVersion);
            sb.Append(n);
            sb.Append("</h2>");

            sb.Append("<p>");
            sb.Append(tags.SoftInfo_MediaDownload);
            sb.Append(n);
            sb.Append(tags.SoftInfo_Support);
            sb.Append("</p>");

            sb.Append("</body></html>");
            return sb.ToString();
        }
        /// <summary>
        /// Builds the mismatch page: a heading and the must-match note, the same four facts as
        /// SetupInfo, then advice chosen by comparing the current database version with
        /// AppSetting.DBVersion, and finally the same-version and download notes. When both
        /// versions are equal, neither advice branch runs and only the closing notes follow.
        /// </summary>
        public static string SetupWrongVersionInfo(CLoginLang.Tags tags)
        {

            short currentDBVersion = EvvaFen.BusinessLogic.Login.CLoginHandler.GetDBVersion();
            // Same extraction of server and database name as in SetupInfo; a change to either
            // pattern has to be made in both methods to keep the two pages consistent.
            Match serverMatch = Regex.Match(AppSetting.strConnectionString, "(?:^|;)\\s*(?:Data Source|Server|Address|Addr|Network Address)\\s*[=]\\s*([^;]*?)\\s*(?:;|$)", RegexOptions.IgnoreCase);
            string world = serverMatch.Success ? serverMatch.Groups[1].Value : "";
            if (world.Trim() == "")
                world = "Loacal Host";
            Match catalogMatch = Regex.Match(AppSetting.strConnectionString, "(?:^|;)\\s*(?:Initial Catalog|Database)\\s*[=]\\s*([^;]+?)\\s*(?:;|$)", RegexOptions.IgnoreCase);
            string dbInstanceName = catalogMatch.Success ? catalogMatch.Groups[1].Value : "";


            // Client version built the same way as in SetupInfo; it appears in the facts block and
            // again inside the update advice.
            string version = string.Format("{0}.{1}", CLicense.Version.Major, CLicense.Version.Minor);
            if (CLicense.Version.Build != 0)
                version += "." + CLicense.Version.Build;
            version = version + " " + AppSetting.versionPostfix;

            StringBuilder sb = new StringBuilder();
            string n = "<br>\r\n";
            sb.Append("<!DOCTYPE html> <html> <head> <style> h1 {font - size: 19px;font - weight:bold;} h2 {font - size: 15px;font - weight:bold;} p {font - size: 15px;font - weight:italic;} </style></head><body>");
            sb.Append("<h1>");
            sb.Append(tags.WrongVerions_DifferentVersions);
            sb.Append("</h1>");
            sb.Append("<p>");
            sb.Append(tags.WrongVerions_VersionsMustMatch);
            sb.Append("</p>");

            sb.Append("<h2>");
            sb.Append(tags.DatabaseServer);
            sb.Append(": ");
            sb.Append(world);
            sb.Append(n);
            sb.Append(n);
            sb.Append(tags.DatabaseName);
            sb.Append(": ");
            sb.Append(dbInstanceName);
            sb.Append(n);
            sb.Append(n);
            sb.Append(tags.YourSoftwareVersionIs);
            sb.Append(": ");
            sb.Append(version);
            sb.Append(n);
            sb.Append(n);
            sb.Append(tags.YourDatabaseVersionIs);
            sb.Append(": ");
            sb.Append(currentDBVersion);
            sb.Append("</h2>");

            sb.Append("<p>");

            // The database version is lower than this client expects. The text offers two options:
            // update the database using the instructions in this client version's media, or
            // install the client that matches the database. Example: with database 17 and
            // AppSetting.DBVersion 18, the mapping gives "23", shown as " 2.3.x " between
            // NewerDBInstallationInfo2 and 3.
            if (currentDBVersion < AppSetting.DBVersion)
            {
                sb.Append(tags.WrongVerions_NewerDBInstallationInfo1);
                sb.Append(" " + version + ". ");

                sb.Append(tags.WrongVerions_NewerDBInstallationInfo2);
                string softwareVersion = TranslateDBVersionToSoftwareVersion(currentDBVersion);
                // Takes the first and second characters of the mapped text and joins them with a
                // dot, so "21" reads 2.1.x.
                sb.Append(" " + softwareVersion.Substring(0, 1) + "." + softwareVersion.Substring(1, 1) + ".x ");
                sb.Append(tags.WrongVerions_NewerDBInstallationInfo3 + " ");
            }
            else if (currentDBVersion > AppSetting.DBVersion)
            {
                // The database version is higher than this client expects. A break separates the
                // advice from the facts, then the database version is shown as a plain number and
                // the user is told which client version to install instead.
                sb.Append(n);
                sb.Append(tags.WrongVerions_OlderDBInstallationInfo1);
                sb.Append(" " + currentDBVersion.ToString() + ". ");
                sb.Append(tags.WrongVerions_OlderDBInstallationInfo2);
                // Maps the database version to a software version as above; a one-character
                // result is shown as it is.
                string newerSoftwareVersion = TranslateDBVersionToSoftwareVersion(currentDBVersion);
                // Example: database version 16 maps to "22" and yields " 2.2.x. ", and an unmapped
                // version 19 falls through to "19" and yields " 1.9.x. ".
                sb.Append(" " + (newerSoftwareVersion.Length > 1 ? newerSoftwareVersion.Substring(0, 1) + "." + newerSoftwareVersion.Substring(1, 1) : newerSoftwareVersion) + ".x. ");
            }

            // Closing notes written for every outcome of the comparison above, including equal
            // versions.
            sb.Append(n);
            sb.Append(n);
            sb.Append(tags.WrongVerions_DBSameVersionOnAllClientsInfo);
            sb.Append(n);
            sb.Append(n);
            sb.Append(tags.WrongVerions_MediaDownload);
            sb.Append("</p>");

            sb.Append("</body></html>");
            return sb.ToString();
        }
        /// <summary>
        /// Maps database versions 15 to 18 onto the client version texts 21 to 24. Any other value,
        /// including a negative one, comes back as its own decimal text, so callers can get strings
        /// of other lengths such as "19", "9" or "-1".
        /// </summary>
        private static string TranslateDBVersionToSoftwareVersion(short currentDatabaseVersion)
        {

            switch (currentDatabaseVersion)
            {
                case 18: return "24";
                case 17: return "23";
                case 16: return "22";
                case 15: return "21";
                default: return currentDatabaseVersion.ToString();
            }
        }
    }
}
