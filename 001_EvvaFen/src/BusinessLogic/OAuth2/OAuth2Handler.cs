/*
 * Saves and reads OAuth2 client credentials (token URL, client ID and client secret) for one
 * import interface, creating a new OAuth2Store on each call.
 */
using System;
using EvvaFen.Storage.OAuth2;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.OAuth2
{
    internal class OAuth2Model
    {
        public static string SecretKey = "<SECRET_KEY>";

        public class ClientCredentials
        {
            public string AccessTokenURL { get; set; }
            public string ClientID { get; set; }
            public string ClientSecret { get; set; }
        }

    }

    internal class OAuth2Handler
    {

        public static void UpdateCredentials(int importInterfaceID, OAuth2Model.ClientCredentials clientCredentials)
        {
            try
            {
                OAuth2Store store = new OAuth2Store();
                store.UpdateCredentials(importInterfaceID, clientCredentials);
            }
            catch (Exception ex)
            {
                // Errors are shown in a dialog and not rethrown, so callers cannot tell whether
                // the credentials were saved.
                MessageBox.Show(ex.Message, "Error UpdateClientIdAndClientSecret", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static OAuth2Model.ClientCredentials GetCredentials(int importInterfaceID)
        {
            OAuth2Model.ClientCredentials clientCredentials = new OAuth2Model.ClientCredentials();
            try
            {
                clientCredentials = new OAuth2Store().GetCredentials(importInterfaceID);
            }
            catch (Exception ex)
            {
                // A store error is rethrown as a plain Exception that carries only the original
                // message, with no inner exception attached.
                throw new Exception(ex.Message);
            }
            return clientCredentials;
        }
    }
}
