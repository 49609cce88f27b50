/*
 * Writes and reads the AccessTokenURL, ClientID and ClientSecret columns of one
 * dbo.ImportInterfaces row. UpdateCredentials encrypts before writing and GetCredentials decrypts
 * after reading, each deriving its key through CEncrypt.GenerateAPassKey. Values written under one
 * SecretKey can therefore only be read back with the same one. Errors leave as plain Exception
 * objects carrying the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.BusinessLogic.OAuth2;

namespace EvvaFen.Storage.OAuth2
{
    /// <summary>
    /// Stores and reads import-interface client credentials, each field encrypted with a key
    /// derived from OAuth2Model.SecretKey.
    /// </summary>
    class OAuth2Store
    {
        #region Public methods
        /// <summary>
        /// Encryption happens before CheckUserLogInDate and the update, all inside the try, so any
        /// failure gets the OAuth2Store:UpdateCredentials prefix. An unknown importInterfaceID
        /// updates zero rows without error.
        /// </summary>
        public void UpdateCredentials(
            int importInterfaceID,
            OAuth2Model.ClientCredentials clientCredentials)
        {
            try
            {
                // The key is derived once per call and shared by all three fields.
                string aPassKey = CEncrypt.GenerateAPassKey(OAuth2Model.SecretKey);
                string clientID = CEncrypt.Encrypt(clientCredentials.ClientID, aPassKey);
                string clientSecret = CEncrypt.Encrypt(clientCredentials.ClientSecret, aPassKey);
                string accessTokenURL = CEncrypt.Encrypt(clientCredentials.AccessTokenURL, aPassKey);
                CLoginHandler.CheckUserLogInDate();
                SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand myCommand =
                    new SqlCommand(@"UPDATE dbo.ImportInterfaces set AccessTokenURL = @AccessTokenURL, ClientID = @ClientID, ClientSecret = @ClientSecret WHERE ImportInterfaceID = @ImportInterfaceID", myConnection);
                myCommand.Parameters.AddWithValue("@ImportInterfaceID", importInterfaceID);
                myCommand.Parameters.AddWithValue("@AccessTokenURL", accessTokenURL);
                myCommand.Parameters.AddWithValue("@ClientID", clientID);
                myCommand.Parameters.AddWithValue("@ClientSecret", clientSecret);               
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close(); 
            }
            catch (Exception ex)
            {
                throw new Exception("OAuth2Store:UpdateCredentials: " + ex.Message);
            }
        }
        /// <summary>
        /// Reads at most the first matching row. An unknown ID returns the freshly created
        /// ClientCredentials with default values, while a row with any of the three columns NULL
        /// throws the localized OAuth2Store_CredentialsMissing text.
        /// </summary>
        public OAuth2Model.ClientCredentials GetCredentials(int importInterfaceID)
        {
            OAuth2Model.ClientCredentials clientCredentials = new OAuth2Model.ClientCredentials();
            try
            {
                SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCommand = myConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = @"SELECT 
  AccessTokenURL AS 'AccessTokenURL',
  ClientID AS 'ClientID',
  ClientSecret AS 'ClientSecret'
FROM dbo.ImportInterfaces WHERE ImportInterfaceID = @ImportInterfaceID";
                sqlCommand.Parameters.AddWithValue("@ImportInterfaceID", importInterfaceID);
                myConnection.Open();
                SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
                while (sqlDataReader.Read())
                {
                    // All three columns are checked before any decryption, so partly filled
                    // credentials are never returned.
                    if (sqlDataReader["ClientID"] == DBNull.Value ||
                        sqlDataReader["ClientSecret"] == DBNull.Value ||
                        sqlDataReader["AccessTokenURL"] == DBNull.Value)
                    {
                        throw new Exception(AppSetting.resourceManager.GetString("OAuth2Store_CredentialsMissing"));
                    }
                    string aPassKey = CEncrypt.GenerateAPassKey(OAuth2Model.SecretKey);
                    clientCredentials.AccessTokenURL = CEncrypt.Decrypt(sqlDataReader["AccessTokenURL"].ToString(), aPassKey);
                    clientCredentials.ClientID = CEncrypt.Decrypt(sqlDataReader["ClientID"].ToString(), aPassKey);
                    clientCredentials.ClientSecret = CEncrypt.Decrypt(sqlDataReader["ClientSecret"].ToString(), aPassKey);
                    break;
                }
                sqlDataReader.Close();
                myConnection.Close();
            }
            catch (Exception ex)
            {
                // Rethrows only the message, so the credentials-missing text reaches the caller
                // unchanged and without a prefix.
                throw new Exception(ex.Message);
            }
            return clientCredentials;
        }
        #endregion
    }
}
