/*
 * Reads the running assembly's version and metadata, and loads and checks the license stored in
 * dbo.GeneralSettings. LoadLicense fetches the customer number and the encrypted license text and
 * passes them to ValidateLic. ValidateLic derives a key from the customer number with
 * GenerateAPassKey, decrypts with DecryptTest, parses the XML into the dtLicense schema and copies
 * the limits into AppSetting. The LicenseCount and LicenseCalculateTrans helpers query current
 * usage to compare against those limits. Each query method calls CLoginHandler.CheckUserLogInDate
 * first, shows database errors in a message box and then falls back to 0 or false.
 */
using Newtonsoft.Json.Linq;
using EvvaFen.BusinessLogic.Login;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace EvvaFen

{
    class CLicense
    {
        /// <summary>
        /// Taken from the assembly that contains this class, whatever assembly asks for it.
        /// </summary>
        public static Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// The attribute is read from the assembly that calls this getter. When it is absent or
        /// empty, the fallback is the file name, without extension, of the assembly that contains
        /// this class.
        /// </summary>
        public static string Title
        {
            get
            {
                object[] objAttrs = Assembly.GetCallingAssembly().
                   GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (objAttrs.Length > 0)
                {
                    AssemblyTitleAttribute objAttr = (AssemblyTitleAttribute)objAttrs[0];
                    if (objAttr.Title.Length > 0)
                        return objAttr.Title;
                }
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// This and the three getters below follow one pattern: they return the first matching
        /// attribute of the calling assembly, or an empty string when the attribute is absent.
        /// </summary>
        public static string ProductName
        {
            get
            {
                object[] objAttrs = Assembly.GetCallingAssembly().
                    GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (objAttrs.Length > 0)
                {
                    AssemblyProductAttribute objAttr = (AssemblyProductAttribute)objAttrs[0];
                    return objAttr.Product;
                }
                return "";
            }
        }

        public static string Description
        {
            get
            {
                object[] objAttrs = Assembly.GetCallingAssembly().
                    GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (objAttrs.Length > 0)
                {
                    AssemblyDescriptionAttribute objAttr =
                            (AssemblyDescriptionAttribute)objAttrs[0];
                    return objAttr.Description;
                }
                return "";
            }
        }

        public static string CopyrightHolder
        {
            get
            {
                object[] objAttrs = Assembly.GetCallingAssembly().
                  GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (objAttrs.Length > 0)
                {
                    AssemblyCopyrightAttribute objAttr = (AssemblyCopyrightAttribute)objAttrs[0];
                    return objAttr.Copyright;
                }
                return "";
            }
        }

        public static string CompanyName
        {
            get
            {
                object[] objAttrs = Assembly.GetCallingAssembly().
                    GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (objAttrs.Length > 0)
                {
                    AssemblyCompanyAttribute objAttr = (AssemblyCompanyAttribute)objAttrs[0];
                    return objAttr.Company;
                }
                return "";
            }
        }


        /// <summary>
        /// Static, so each ValidateLic call rebuilds it. Its last parsed license stays readable
        /// here until the next call.
        /// </summary>
        private static DataTable dtLicense;

        /// <summary>
        /// The table name and column types act as the schema for ReadXml. Only row elements with
        /// this table's name are loaded, and their values are converted to the declared types.
        /// </summary>
        private static void SetupDataTableLicens()
        {
            dtLicense = new DataTable("EvvaFen");
            dtLicense.Columns.Add("CustomerNumber", typeof(string));
            dtLicense.Columns.Add("EndDate", typeof(DateTime));
            dtLicense.Columns.Add("NumberOfUsers", typeof(Int32));
            dtLicense.Columns.Add("NumberOfEntities", typeof(Int32));
            dtLicense.Columns.Add("OnlyWindowsAuthentication", typeof(Boolean));
            dtLicense.Columns.Add("IsTransactionsLimit", typeof(Boolean));
            dtLicense.Columns.Add("TransactionsLimit", typeof(Int32));
            dtLicense.Columns.Add("UsedTransactions", typeof(Int32));
            dtLicense.Columns.Add("CreationDate", typeof(DateTime));

        }

        /// <summary>
        /// Returns the days left from today's date to the end date, negative once it has passed.
        /// Convert.ToInt32 rounds the fractional days from any time part to the nearest integer,
        /// with ties to even: an end date 10 days ahead at noon gives 10.5, which becomes 10.
        /// </summary>
        public static Int32 CheckEndDate(DateTime dateEndDate)
        {

            TimeSpan a = dateEndDate - DateTime.Now.Date;
            return Convert.ToInt32(a.TotalDays);

        }
        /// <summary>
        /// Returns false for blank input and for any failure in key derivation, base64 decoding,
        /// decryption or XML parsing. On success it overwrites six license values in AppSetting.
        /// </summary>
        public static Boolean ValidateLic(String strLicens, String strCustomerNR)
        {

            if (strLicens.ToString().Trim() == "")
            {

                return false;

            }

            // Recreated before each parse, so values from an earlier license cannot linger in the
            // table.
            SetupDataTableLicens();

            try
            {
                string strPassKey;
                // The customer number is the only key input, so a license decrypts only for the
                // customer number it was made for.
                strPassKey = GenerateAPassKey(strCustomerNR.Trim());
                string strDecrLicense;
                strDecrLicense = DecryptTest(strLicens.Trim(), strPassKey);
                dtLicense.Rows.Clear();
                StringReader reader = new StringReader(strDecrLicense);
                // The decrypted text must be XML whose row elements match the table name and
                // columns defined in SetupDataTableLicens.
                dtLicense.ReadXml(reader);

            }
            catch
            {

                return false;
            }

            // Only the first license row is used. CustomerNumber, UsedTransactions and
            // CreationDate are parsed but not copied.
            AppSetting.intLicenseNumberOfUsers = Convert.ToInt32(dtLicense.Rows[0]["NumberOfUsers"]);
            AppSetting.intLicenseNumberOfEntities = Convert.ToInt32(dtLicense.Rows[0]["NumberOfEntities"]);
            AppSetting.boolLicenceOnlyWindowsAuthentication = Convert.ToBoolean(dtLicense.Rows[0]["OnlyWindowsAuthentication"]);
            AppSetting.dateLicenseEndDate = Convert.ToDateTime(dtLicense.Rows[0]["EndDate"]);
            AppSetting.boolLicenseIsTransactionsLimited = Convert.ToBoolean(dtLicense.Rows[0]["IsTransactionsLimit"]);
            AppSetting.intLicenseTransactionsLimit = Convert.ToInt32(dtLicense.Rows[0]["TransactionsLimit"]);
            return true;

        }

        /// <summary>
        /// Returns false when the query fails or finds no row, or when the License value is NULL or
        /// blank. Otherwise the result comes from ValidateLic on the first row.
        /// </summary>
        public static Boolean LoadLicense()
        {

            // This local table holds the raw query result; it is separate from the static
            // dtLicense field that ValidateLic fills.
            DataTable dtLicense = new DataTable();

            try
            {

                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlcon = new SqlConnection(AppSetting.strConnectionString);
                sqlcon.Open();
                SqlCommand sqlcmd = sqlcon.CreateCommand();
                // The timeout is in seconds, so this allows one hour.
                sqlcmd.CommandTimeout = 3600;
                sqlcmd.CommandText =
                "SELECT " +
                "  GeneralSettings.CustomerNumber AS 'CustomerNumber'," +
                "  GeneralSettings.License AS 'License'" +
                "FROM dbo.GeneralSettings";
                sqlcmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(dtLicense);
                sqlcon.Close();
                da.Dispose();
            }
            catch (Exception a)
            {
                // After the message the method goes on with an empty table, which the row count
                // check below turns into false.
                MessageBox.Show(a.Message, "Error",
               MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

            if (dtLicense.Rows.Count == 0)
            {
                return false;
            }

            if (dtLicense.Rows[0]["License"] == DBNull.Value)
            {
                return false;
            }

            if (dtLicense.Rows[0]["License"].ToString().Trim() == "")
            {
                return false;
            }

            if (ValidateLic(dtLicense.Rows[0]["License"].ToString(), dtLicense.Rows[0]["CustomerNumber"].ToString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sums UpdateTrans.DV over the year that ends just before dateEndDate. Returns 0 when no
        /// rows fall in the window, because SUM then yields NULL, or when the query fails.
        /// </summary>
        public static Int32 LicenseCalculateTrans(DateTime dateEndDate)
        {

            DataTable dtDV = new DataTable();

            try
            {

                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlcon = new SqlConnection(AppSetting.strConnectionString);
                sqlcon.Open();
                SqlCommand sqlcmd = sqlcon.CreateCommand();
                sqlcmd.CommandText =
                "SELECT " +
                "  SUM(UpdateTrans.DV) AS 'DVSum'" + System.Environment.NewLine +
                "FROM dbo.UpdateTrans"+ System.Environment.NewLine +
                "WHERE"+ System.Environment.NewLine +
                "  (UpdateTrans.UpdateDate < @EndDate AND "+ System.Environment.NewLine +
                "  UpdateTrans.UpdateDate >= @StartDate)";
                sqlcmd.CommandType = CommandType.Text;

                // The window is half-open: it includes the start instant and excludes the end, so
                // a row dated exactly at dateEndDate is not counted.
                DateTime dateStartDate = dateEndDate.AddYears(-1);
                sqlcmd.Parameters.AddWithValue("@EndDate", dateEndDate);
                sqlcmd.Parameters.AddWithValue("@StartDate", dateStartDate);

                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(dtDV);
                sqlcon.Close();
                da.Dispose();
            }
            catch (Exception a)
            {
                MessageBox.Show(a.Message, "Error",
               MessageBoxButtons.OK, MessageBoxIcon.Error);
                
            }
            if (dtDV.Rows.Count == 0)
            {
                return 0;
            }
            if (dtDV.Rows[0]["DVSum"] == DBNull.Value)
            {
                return 0;
            }
            else
            {
               return Convert.ToInt32(dtDV.Rows[0]["DVSum"]);
            }
            


        }

        /// <summary>
        /// Counts activated users, leaving out every user whose UserProfileID is 1. Returns 0 when
        /// the query fails.
        /// </summary>
        public static Int32 LicenseCountUser()
        {

            DataTable dtDV = new DataTable();

            try
            {
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlcon = new SqlConnection(AppSetting.strConnectionString);
                sqlcon.Open();
                SqlCommand sqlcmd = sqlcon.CreateCommand();
                sqlcmd.CommandText =

                "SELECT " +
                "  COUNT(Users.UserID) AS 'CountUser'" + System.Environment.NewLine +
                "FROM dbo.Users" + System.Environment.NewLine +
                "WHERE" + System.Environment.NewLine +
                "  Users.UserProfileID != 1 AND " + System.Environment.NewLine +
                "  Users.Activated = 1";
                sqlcmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(dtDV);
                sqlcon.Close();
                da.Dispose();
            }
            catch (Exception a)
            {
                MessageBox.Show(a.Message, "Error",
               MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            if (dtDV.Rows.Count == 0)
            {
                return 0;
            }
            if (dtDV.Rows[0]["CountUser"] == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(dtDV.Rows[0]["CountUser"]);
            }



        }

        /// <summary>
        /// Counts every row in dbo.Entities with no filter. Returns 0 when the query fails.
        /// </summary>
        public static Int32 LicenseCountEntities()
        {

            DataTable dtDV = new DataTable();

            try
            {
                CLoginHandler.CheckUserLogInDate();
                SqlConnection sqlcon = new SqlConnection(AppSetting.strConnectionString);
                sqlcon.Open();
                SqlCommand sqlcmd = sqlcon.CreateCommand();
                sqlcmd.CommandText =

               "SELECT " +
               "  COUNT(Entities.EntityID) AS 'CountEntity'" + System.Environment.NewLine +
               "FROM dbo.Entities"+ System.Environment.NewLine;
                sqlcmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(dtDV);
                sqlcon.Close();
                da.Dispose();
            }
            catch (Exception a)
            {
                MessageBox.Show(a.Message, "Error",
               MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            if (dtDV.Rows.Count == 0)
            {
                return 0;
            }
            if (dtDV.Rows[0]["CountEntity"] == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(dtDV.Rows[0]["CountEntity"]);
            }
        }

        #region GenPass

        /// <summary>
        /// The passphrase also serves as its own salt, as ASCII bytes. keySize / 11 uses integer
        /// division, so 256 / 11 yields 23 derived bytes. 23 bytes are 7 full 3-byte groups plus 2
        /// bytes, giving 7×4 + 4 = 32 base64 characters with one '=' pad. DecryptTest turns those
        /// 32 ASCII characters into 32 UTF-8 bytes, which is exactly the 256-bit key its cipher
        /// expects.
        /// </summary>
        internal static string GenerateAPassKey(String passphrase)
        {

            string saltValue = passphrase;
            string hashAlgorithm = "SHA1";

            int passwordIterations = 2;

            int keySize = 256;


            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

            string res;

            // PasswordDeriveBytes extends SHA1 output to produce more than 20 bytes, so the
            // 23-byte request is met.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passphrase, saltValueBytes, hashAlgorithm, passwordIterations);


            byte[] keyBytes =password.GetBytes(keySize / 11);
            
            res = Convert.ToBase64String(keyBytes);
            return res;

        }

        /// <summary>
        /// The key is the UTF-8 bytes of KeyString, so it must encode to 16, 24 or 32 bytes or
        /// setting Key throws. The output is base64 text that DecryptTest reverses with the same
        /// key string.
        /// </summary>
        internal static string EncryptTest(string plainStr, string KeyString)
        {
            var encryption = new RijndaelManaged()
            {
                KeySize = 256,
                BlockSize = 128,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.ISO10126
            };

            var key = Encoding.UTF8.GetBytes(KeyString);
            encryption.Key = key;
            var Data = Encoding.UTF8.GetBytes(plainStr);
            string a;
            a = Convert.ToBase64String(encryption.CreateEncryptor().TransformFinalBlock(Data, 0, Data.Length));
            return a;

        }

        /// <summary>
        /// Returns an empty string for blank input. The cipher settings must match EncryptTest
        /// exactly. In ECB mode no IV is needed, so the key alone decrypts. A wrong key can fail
        /// the ISO10126 padding check and throw, which ValidateLic turns into false.
        /// </summary>
        internal static string DecryptTest(string encryptedText, string KeyString)
        {



            if (encryptedText.ToString().Trim() == "")
            {
                return "";
            }
            var encryption = new RijndaelManaged()
            {
                KeySize = 256,
                BlockSize = 128,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.ISO10126
            };
            var key = Encoding.UTF8.GetBytes(KeyString);


            encryption.Key = key;

            var ttt = encryption.CreateDecryptor();

            // The whole string must be valid base64, or FormatException is thrown.
            var enData = Convert.FromBase64CharArray(encryptedText.ToCharArray(), 0, encryptedText.Length);
            string a;
            a= Encoding.UTF8.GetString(ttt.TransformFinalBlock(enData, 0, enData.Length));
            return a;

        }
        #endregion
    }
}
