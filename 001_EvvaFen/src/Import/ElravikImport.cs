using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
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
        public string GetMelteRelOAuth2AccessToken(string url, string clientId, string clientSecret)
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
        /// The types ElravikImp10 reads here. VHFAPI and LTTransactions are web APIs the engine has
        /// no reader for; OLEDB is left out because Mono has no OLE DB (its OleDbConnection throws
        /// NotImplementedException even from its finalizer, which ends the process).
        /// </summary>
        private static readonly string[] engineTypes = { "Delimited", "SDF", "Excel", "ExcelEDR", "XML", "XML2", "XML3", "XML4", "MSSQL", "ODBC", "NPG" };

        /// <summary>
        /// Runs the script on the result's file content (or FileName when no content is given).
        /// Errors do not throw: they set ExceptionType with GeneralException, or MethodException
        /// when the engine names the function and row that failed. A cancel request is honoured
        /// before the engine starts and after it returns (the engine itself cannot be stopped),
        /// and leaves Result empty.
        /// </summary>
        public void Execute(ImportResult result, string script, bool showErrors)
        {
            ElravikImp10.strErrorMessage = "";
            ElravikImp10.boolErrorMessage = false;
            ElravikImp10.boolSilentErrorMessage = !showErrors;
            string tempFolder = null;
            try
            {
                ElravikImp10 engine = new ElravikImp10();
                // ReadScriptInfo reports a missing name or type only through the message text.
                engine.ReadScriptInfo(script);
                if (ElravikImp10.strErrorMessage != "")
                {
                    result.Fail(ElravikImp10.strErrorMessage.Trim(), ElravikImp10.strName);
                    return;
                }
                if (Array.IndexOf(engineTypes, ElravikImp10.strType) < 0)
                {
                    result.Fail("Import type " + ElravikImp10.strType + " is not supported.", ElravikImp10.strName);
                    return;
                }
                if (result.CancelImportProcess)
                {
                    return;
                }

                string inputPath = result.FileName ?? "";
                if (result.FileContentByteArray != null)
                {
                    // The engine reads a path, so the content is written under the file's own name
                    // (the Excel readers go by its extension).
                    tempFolder = Path.Combine(Path.GetTempPath(), "EvvaFenImport" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(tempFolder);
                    inputPath = Path.Combine(tempFolder, Path.GetFileName(inputPath) == "" ? "import" : Path.GetFileName(inputPath));
                    File.WriteAllBytes(inputPath, result.FileContentByteArray);
                }

                DataTable table = engine.Import(script, inputPath);
                if (ElravikImp10.boolErrorMessage || ElravikImp10.strErrorMessage != "")
                {
                    result.Fail(ElravikImp10.strErrorMessage.Trim(), ElravikImp10.strName, script, table);
                    return;
                }
                if (result.CancelImportProcess)
                {
                    return;
                }
                result.Result = table;
                result.Processed = table.Rows.Count;
            }
            catch (System.Exception ex)
            {
                result.Fail(ex.Message, (ElravikImp10.strErrorMessage ?? "").Trim());
            }
            finally
            {
                ElravikImp10.boolSilentErrorMessage = false;
                if (tempFolder != null && Directory.Exists(tempFolder))
                {
                    Directory.Delete(tempFolder, true);
                }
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

        /// <summary>
        /// An engine message of the form "FormatDate, Row: 3" followed by the cause becomes a
        /// MethodException (ErrorRow zero-based). The column is the one script line that calls the
        /// function, and the content is that column's value in the rows the engine handed back.
        /// Any other message stays a GeneralException.
        /// </summary>
        internal void Fail(string message, string info, string script, DataTable rows)
        {
            Match match = Regex.Match(message, @"^(\w+), Row: (\d+)\r?\n(.*)$", RegexOptions.Singleline);
            if (!match.Success)
            {
                Fail(message, info);
                return;
            }
            ExceptionType = Exception.Method;
            MethodException = new MethodExceptionInfo
            {
                MethodType = match.Groups[1].Value,
                ErrorRow = Convert.ToInt32(match.Groups[2].Value) - 1,
                ExceptionMessage = match.Groups[3].Value.Trim(),
                Column = "",
                Content = ""
            };
            // Column lines continued with "] + [" are joined first, as the engine joins them.
            script = Regex.Replace(script, @"([]])\s*[+]\s*([[])", "$1$2", RegexOptions.Multiline);
            string[] columns = Regex.Matches(script, @"^\s*\[[^\]]*\]\s*\[([^\]]+)\].*\[\s*" + match.Groups[1].Value + @"\s*\(.*$", RegexOptions.Multiline)
                .Cast<Match>().Select(m => m.Groups[1].Value.Trim()).Distinct().ToArray();
            if (columns.Length == 1)
            {
                MethodException.Column = columns[0];
                int row = MethodException.ErrorRow;
                if (rows != null && rows.Columns.Contains(columns[0]) && row >= 0 && row < rows.Rows.Count && rows.Rows[row].RowState != DataRowState.Deleted)
                {
                    MethodException.Content = rows.Rows[row][columns[0]].ToString();
                }
            }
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
