/*
 * Sends mail through the SMTP server, port, SSL flag and credentials held in AppSetting.
 * SendMailFromClient sends a plain message. SendLogInfo reads the DBLog rows of the current
 * AppSetting.intBatchID, writes them into a DevExpress workbook, and sends it to the notification
 * recipients through SendMailFromClientWithWorkbookAttachment. Each method catches its own
 * exceptions and shows them in a message box. The send methods then return false, and SendLogInfo
 * simply stops.
 */
using DevExpress.Spreadsheet;
using EvvaFen.BusinessLogic.Login;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

namespace EvvaFen
{
    class CMail
    {

        /// <summary>
        /// Returns true once SmtpClient.Send completes without throwing. An invalid address, an
        /// unknown server or a rejected login all end in a message box and false.
        /// </summary>
        public static Boolean SendMailFromClient(String strRecipients, String strSubject, String strBody, String strBody_format, String strImportance)
        {
            try
            {
                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
                // Line breaks and semicolons both separate recipients. Doubled or trailing
                // separators leave empty entries, which the split drops, so they add no blank
                // addresses.
                strRecipients = strRecipients.Replace("\r\n", ";");
                String[] array = strRecipients.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String element in array)
                {
                    mail.To.Add(element);
                }

                mail.Subject = strSubject;
                mail.From = new System.Net.Mail.MailAddress(AppSetting.strEmailAdress, "EvvaFen");
                mail.Body = strBody;

                // Only these exact strings, case included, set a priority. Any other value leaves
                // the MailMessage default.
                if (strImportance == "Low")
                {
                    mail.Priority = System.Net.Mail.MailPriority.Low;
                }
                if (strImportance == "Normal")
                {
                    mail.Priority = System.Net.Mail.MailPriority.Normal;
                }
                if (strImportance == "High")
                {
                    mail.Priority = System.Net.Mail.MailPriority.High;
                }

                // Any value other than exactly "HTML" sends the body as plain text.
                if (strBody_format == "HTML")
                {
                    mail.IsBodyHtml = true;
                }
                else
                {
                    mail.IsBodyHtml = false;
                }

                mail.DeliveryNotificationOptions =
                System.Net.Mail.DeliveryNotificationOptions.OnFailure;

                // The SMTP client is built on each call from the current AppSetting values, so
                // changed settings apply to the next send.
                System.Net.Mail.SmtpClient smtpClient =
                    new System.Net.Mail.SmtpClient(AppSetting.strSMTPServerName);

                smtpClient.EnableSsl = AppSetting.boolSMTPSSL;
                smtpClient.Port = AppSetting.intSMTPPort;
                smtpClient.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                smtpClient.Credentials = new System.Net.NetworkCredential(AppSetting.strSMTPUserName, AppSetting.strSMTPPassword);
                
                smtpClient.Send(mail);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error SendMailFromClient",
               MessageBoxButtons.OK, MessageBoxIcon.Error);
              
                
            }
            return false;
        }

        /// <summary>
        /// When boolError is true, only log rows with a negative TypeID are written, the file name
        /// gets an "Error " prefix and the mail is sent with high importance. When the batch has no
        /// log rows at all, nothing is sent.
        /// </summary>
        public static void SendLogInfo(Boolean boolError)
        {
            DataTable dtDBLog = new DataTable();
            try
            {
                SqlConnection sqlcon = new SqlConnection(AppSetting.strConnectionString);
                sqlcon.Open();
                SqlCommand sqlcmd = sqlcon.CreateCommand();
                // ISNULL turns missing counts and durations into 0, so the Convert.ToInt32 calls
                // below get a number for those columns.
                sqlcmd.CommandText =
                "SELECT \r\n" +
                "  DBLog.BatchID AS 'BatchID',\r\n" +
                "  ISNULL(DBLog.ExcludedTrans, 0) AS 'ExcludedTrans',\r\n" +
                "  ISNULL(DBLog.ImportedTrans, 0) AS 'ImportedTrans',\r\n" +
                "  DBLog.ImportName AS 'ImportName',\r\n" +
                "  DBLog.LogDate AS 'LogDate',\r\n" +
                "  DBLog.Message AS 'Message',\r\n" +
                "  DBLog.MovedTrans AS 'MovedTrans',\r\n" +
                "  ISNULL(DBLog.OpenTrans, 0) AS 'OpenTrans',\r\n" +
                "  DBLog.PathInfo AS 'PathInfo',\r\n" +
                "  ISNULL(DBLog.PHours, 0) AS 'PHours',\r\n" +
                "  ISNULL(DBLog.PMinutes, 0) AS 'PMinutes',\r\n" +
                "  ISNULL(DBLog.PSeconds, 0) AS 'PSeconds',\r\n" +
                "  ISNULL(DBLog.ReconciledTrans, 0) AS 'ReconciledTrans',\r\n" +
                "  DBLog.ReconName AS 'ReconName',\r\n" +
                "  DBLog.TypeID AS 'TypeID',\r\n" +
                "  DBLog.Type AS 'Type'\r\n" +
                "FROM dbo.DBLog\r\n" +
                "WHERE\r\n" +
                "  DBLog.BatchID = @BatchID\r\n" +
                "ORDER BY DBLog.LogDate";
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.Parameters.AddWithValue("@BatchID", AppSetting.intBatchID);

                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(dtDBLog);
                sqlcon.Close();
                da.Dispose();

                DevExpress.Spreadsheet.Workbook workbook = new DevExpress.Spreadsheet.Workbook();
                DevExpress.Spreadsheet.Worksheet worksheet = workbook.Worksheets[0];
                workbook.Unit = DevExpress.Office.DocumentUnit.Point;
                // The date part follows the current culture's short date format. For batch 42 the
                // name is that date followed by " Log 42.xlsx", or it begins with "Error " in
                // error mode.
                String workbookFileName = DateTime.Now.ToShortDateString() + " Log " + AppSetting.intBatchID.ToString() + ".xlsx";

                if (boolError)
                {
                    workbookFileName = "Error " + workbookFileName;
                }

                if (dtDBLog.Rows.Count > 0)
                {

                    // Batches the cell writes. The EndUpdate in the finally block releases the
                    // workbook even if a row conversion throws.
                    workbook.BeginUpdate();

                    worksheet.Rows[0][0].Value = "Batch ID";
                    worksheet.Rows[0][1].Value = "Log Date";
                    worksheet.Rows[0][2].Value = "Operation Time";
                    worksheet.Rows[0][3].Value = "Type";
                    worksheet.Rows[0][4].Value = "Imported Trans";
                    worksheet.Rows[0][5].Value = "Excluded Trans";
                    worksheet.Rows[0][6].Value = "Open Trans";
                    worksheet.Rows[0][7].Value = "Reconciled Trans";
                    worksheet.Rows[0][8].Value = "Reconciliation Rule";
                    worksheet.Rows[0][9].Value = "Path Info";
                    worksheet.Rows[0][10].Value = "Messsage";
                    
                    try
                    {
                        // Row 0 is the header, so data starts at row 1. In error mode, skipped
                        // rows do not advance the counter, so written rows stay contiguous.
                        Int32 intCounter = 1;
                        foreach (DataRow dr in dtDBLog.Rows)
                        {
                            Boolean boolAddRow = true;
                            if (boolError)
                            {
                                if (Convert.ToInt32(dr["TypeID"]) >= 0)//positiv TypeID = not an error type
                                {
                                    boolAddRow = false;
                                }
                            }
                            if (boolAddRow)
                            {
                                worksheet.Rows[intCounter][0].Value = Convert.ToInt32(dr["BatchID"]);
                                DateTime dateDT1 = Convert.ToDateTime(dr["LogDate"]);
                                worksheet.Rows[intCounter][1].Value = dateDT1;
                                worksheet.Rows[intCounter][1].NumberFormat = "yyyy-mm-dd hh:mm:ss";
                                // Rebuilds the operation time from the separate hours, minutes and
                                // seconds columns into one TimeSpan cell.
                                System.TimeSpan tDT1=new System.TimeSpan(Convert.ToInt32(dr["PHours"]), Convert.ToInt32(dr["PMinutes"]), Convert.ToInt32(dr["PSeconds"]));
                                worksheet.Rows[intCounter][2].Value = tDT1;
                                
                                worksheet.Rows[intCounter][2].NumberFormat = "hh:mm:ss";
                                worksheet.Rows[intCounter][3].Value = dr["Type"].ToString();
                                worksheet.Rows[intCounter][4].Value = Convert.ToInt32(dr["ImportedTrans"]);
                                worksheet.Rows[intCounter][5].Value = Convert.ToInt32(dr["ExcludedTrans"]);
                                worksheet.Rows[intCounter][6].Value = Convert.ToInt32(dr["OpenTrans"]);
                                worksheet.Rows[intCounter][7].Value = Convert.ToInt32(dr["ReconciledTrans"]);
                                worksheet.Rows[intCounter][8].Value = dr["ReconName"].ToString();
                                worksheet.Rows[intCounter][9].Value = dr["PathInfo"].ToString();
                                worksheet.Rows[intCounter][10].Value = dr["Message"].ToString();
                                intCounter++;
                            }


                        }

                        worksheet.Range["A1:K1"].FillColor = AppSetting.colorAppColor1;

                        // After the loop the counter equals the header plus the rows written.
                        // Three data rows leave it at 4, so the range is A1:K4, and the filter and
                        // column fitting cover exactly the filled rows. In error mode with no
                        // error rows it is A1:K1.
                        CellRange range = worksheet.Range["A1:K" + intCounter.ToString()];
                        worksheet.AutoFilter.Apply(range);
                        range.AutoFitColumns();

                    }
                    finally
                    {
                        workbook.EndUpdate();
                    }

                    string subject = "";
                    string body = "EvvaFen Background Job Report ID: " + AppSetting.intBatchID.ToString();
                    // In error mode these values are replaced below, which is why the file name
                    // prefix and the importance both depend on boolError.
                    string importance = "Normal";

                    if(boolError)
                    {
                        body = "Error EvvaFen Background Job ReportID: " + AppSetting.intBatchID.ToString();
                        importance = "High";
                    }

                    // "Text" selects a plain-text body, since only "HTML" enables HTML. A send
                    // failure is reported inside that method and not in this one.
                    SendMailFromClientWithWorkbookAttachment(AppSetting.strPBMailNotificationRecipient, body, subject, "Text", importance, workbook, workbookFileName);


                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error SendLogInfo",
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
               
            }
        }

        #region SendMailFromClientWithWorkbookAttachment
        /// <summary>
        /// Builds the message exactly as SendMailFromClient does, then attaches the workbook as an
        /// .xlsx file under workbookFileName. Returns true once the send completes without
        /// throwing.
        /// </summary>
        public static Boolean SendMailFromClientWithWorkbookAttachment(String strRecipients, String strSubject, String strBody, String strBody_format, String strImportance, Workbook workbook, string workbookFileName)
        {
            try
            {
                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
                strRecipients = strRecipients.Replace("\r\n", ";");
                String[] array = strRecipients.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String element in array)
                {
                    mail.To.Add(element);
                }

                mail.Subject = strSubject;
                mail.From = new System.Net.Mail.MailAddress(AppSetting.strEmailAdress, "EvvaFen");
                mail.Body = strBody;

                if (strImportance == "Low")
                {
                    mail.Priority = System.Net.Mail.MailPriority.Low;
                }
                if (strImportance == "Normal")
                {
                    mail.Priority = System.Net.Mail.MailPriority.Normal;
                }
                if (strImportance == "High")
                {
                    mail.Priority = System.Net.Mail.MailPriority.High;
                }

                if (strBody_format == "HTML")
                {
                    mail.IsBodyHtml = true;
                }
                else
                {
                    mail.IsBodyHtml = false;
                }

                mail.DeliveryNotificationOptions =
                System.Net.Mail.DeliveryNotificationOptions.OnFailure;

                System.Net.Mail.SmtpClient smtpClient =
                    new System.Net.Mail.SmtpClient(AppSetting.strSMTPServerName);

                smtpClient.EnableSsl = AppSetting.boolSMTPSSL;
                smtpClient.Port = AppSetting.intSMTPPort;
                smtpClient.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                smtpClient.Credentials = new System.Net.NetworkCredential(AppSetting.strSMTPUserName, AppSetting.strSMTPPassword);

                // The send has to happen inside this block: the attachment reads from the stream,
                // and the stream is disposed when the block ends.
                using (MemoryStream stream = new MemoryStream())
                {
                   
                    // Saving leaves the stream position at the end, which is why it is rewound
                    // before the Attachment reads it.
                    workbook.SaveDocument(stream, DevExpress.Spreadsheet.DocumentFormat.Xlsx);

                    // Prepare the stream for reading.
                    stream.Seek(0, SeekOrigin.Begin);

                    // Create an e-mail attachment.
                    System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(stream, workbookFileName);

                    // Specify the attachment's media type.
                    attachment.ContentType = new System.Net.Mime.ContentType("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");

                    // Attach the attachment to the message object.
                    mail.Attachments.Add(attachment);
                    smtpClient.Send(mail);
                }

                

                return true;
            }
            catch (Exception ex)
            {
                // Reports failures from saving the workbook as well as from sending, and then the
                // method returns false.
                MessageBox.Show(ex.Message, "Error SendMailFromClient",
               MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
 
        #endregion
    }
}
