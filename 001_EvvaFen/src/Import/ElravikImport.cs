using System;
using System.Collections.Specialized;
using System.Data;
using System.Net;
using System.Text;
using EvvaFen;
using Newtonsoft.Json.Linq;

namespace Elravik.Import
{
    /// <summary>
    /// The import engine as CImport calls it: Execute runs a settings script through ElravikImp10
    /// on the result's file and reports the rows and any script or file error in the result.
    /// </summary>
    public class Import
    {
        private string accessToken;

        /// <summary>
        /// OAuth2 client-credentials request; returns the access token from the JSON answer.
        /// </summary>
        public string GetMelteRelUAuth2AccessToken(string url, string clientId, string clientSecret)
        {
            using (WebClient client = new WebClient())
            {
                NameValueCollection form = new NameValueCollection
                {
                    { "grant_type", "client_credentials" },
                    { "client_id", clientId },
                    { "client_secret", clientSecret }
                };
                string answer = Encoding.UTF8.GetString(client.UploadValues(url, form));
                return (string)JObject.Parse(answer)["access_token"];
            }
        }

        public void SetMelteRelAccess(string token)
        {
            accessToken = token;
        }

        /// <summary>
        /// Runs the script. Errors do not throw: they set ExceptionType and GeneralException.
        /// </summary>
        public void Execute(ImportResult result, string script, bool showErrors)
        {
            ElravikImp10.strErrorMessage = "";
            ElravikImp10.boolErrorMessage = false;
            ElravikImp10.boolSilentErrorMessage = !showErrors;
            try
            {
                ElravikImp10 engine = new ElravikImp10();
                engine.ReadScriptInfo(script);
                if (ElravikImp10.strType == "VHFAPI" || ElravikImp10.strType == "LTTransactions")
                {
                    throw new NotSupportedException("Import type " + ElravikImp10.strType + " is not supported.");
                }

                result.Result = engine.Import(script, result.FileName ?? "");
                result.Processed = result.Result.Rows.Count;
                if (ElravikImp10.boolErrorMessage)
                {
                    result.Fail(ElravikImp10.strErrorMessage.Trim(), ElravikImp10.strName);
                }
            }
            catch (Exception ex)
            {
                result.Fail(ex.Message, ElravikImp10.strErrorMessage.Trim());
            }
            finally
            {
                ElravikImp10.boolSilentErrorMessage = false;
            }
        }
    }

    /// <summary>
    /// What an import run hands back: the rows, progress and cancel flags shared with the caller
    /// while it runs, and the error if there was one.
    /// </summary>
    public class ImportResult
    {
        public enum Exception { NoException, General, Method }

        public string FileName { get; set; }
        public byte[] FileContentByteArray { get; set; }
        public DataTable Result { get; set; } = new DataTable();
        public int Processed { get; set; }
        public bool CancelImportProcess { get; set; }
        public APIInfo APIProcessingInfo { get; set; } = new APIInfo();
        public Exception ExceptionType { get; set; } = Exception.NoException;
        public GeneralExceptionInfo GeneralException { get; set; } = new GeneralExceptionInfo();
        public MethodExceptionInfo MethodException { get; set; } = new MethodExceptionInfo();

        internal void Fail(string message, string info)
        {
            ExceptionType = Exception.General;
            GeneralException = new GeneralExceptionInfo { ExceptionMessage = message, Info = info };
        }

        public class APIInfo
        {
            public DateTime RequestDateFrom { get; set; }
            public DateTime RequestDateTo { get; set; }
            public int ProcessedTransactions { get; set; }
        }

        public class GeneralExceptionInfo
        {
            public string ExceptionMessage { get; set; }
            public string Info { get; set; }
        }

        public class MethodExceptionInfo
        {
            public string ExceptionMessage { get; set; }
            public string MethodType { get; set; }
            public int ErrorRow { get; set; }
            public string Column { get; set; }
            public string Content { get; set; }
        }
    }
}
