using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using EvvaFen;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests.DevExpressStubs
{
    /// <summary>
    /// CMail.SendLogInfo, the batch jobs' report: it reads the batch's dbo.DBLog rows, builds the log workbook with the
    /// DevExpress Spreadsheet replacement and mails it as an .xlsx attachment. The mail is received here by a minimal SMTP
    /// listener, and the attachment is read back with NPOI.
    /// </summary>
    public class LogWorkbookMailTests
    {
        /// <summary>Accepts one SMTP session on 127.0.0.1 and keeps the message text (DATA).</summary>
        private sealed class SmtpCapture : IDisposable
        {
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Thread thread;
            public readonly ManualResetEventSlim Received = new ManualResetEventSlim();
            public string Message;
            public readonly List<string> Recipients = new List<string>();

            public SmtpCapture()
            {
                listener.Start();
                thread = new Thread(Serve) { IsBackground = true };
                thread.Start();
            }

            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

            private void Serve()
            {
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        Encoding latin1 = Encoding.GetEncoding(28591);
                        StreamReader reader = new StreamReader(stream, latin1);
                        StreamWriter writer = new StreamWriter(stream, latin1) { NewLine = "\r\n", AutoFlush = true };
                        writer.WriteLine("220 localhost test SMTP");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string command = line.ToUpperInvariant();
                            if (command.StartsWith("EHLO")) { writer.WriteLine("250-localhost"); writer.WriteLine("250 8BITMIME"); }
                            else if (command.StartsWith("AUTH")) writer.WriteLine("235 accepted");
                            else if (command.StartsWith("RCPT")) { Recipients.Add(line.Substring(line.IndexOf(':') + 1).Trim()); writer.WriteLine("250 ok"); }
                            else if (command.StartsWith("DATA"))
                            {
                                writer.WriteLine("354 go ahead");
                                StringBuilder data = new StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                {
                                    data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                                }
                                Message = data.ToString();
                                writer.WriteLine("250 queued");
                            }
                            else if (command.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                            else writer.WriteLine("250 ok");
                        }
                    }
                }
                catch (Exception) { }
                finally { Received.Set(); }
            }

            public void Dispose() => listener.Stop();
        }

        /// <summary>Decodes the base64 .xlsx part of the mail.</summary>
        private static byte[] Attachment(string message)
        {
            int part = message.IndexOf("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", StringComparison.OrdinalIgnoreCase);
            Assert.True(part >= 0, "the mail has no .xlsx attachment:\n" + message);
            int bodyStart = message.IndexOf("\r\n\r\n", part) + 4;
            string headers = message.Substring(part, bodyStart - part);
            Assert.Contains("base64", headers, StringComparison.OrdinalIgnoreCase);
            int bodyEnd = message.IndexOf("\r\n--", bodyStart);
            string body = message.Substring(bodyStart, (bodyEnd < 0 ? message.Length : bodyEnd) - bodyStart);
            return Convert.FromBase64String(Regex.Replace(body, @"\s", ""));
        }

        private static void InsertLog(int batchID, DateTime logDate, int typeID, string type, int imported, int hours, int minutes, int seconds, string reconName, string message)
        {
            TestSession.Scalar(
                "INSERT INTO dbo.DBLog (LogDate, UserID, Message, TypeID, [Type], BatchID, PathInfo, ImportedTrans, ExcludedTrans, OpenTrans, ReconciledTrans, PHours, PMinutes, PSeconds, ReconName) " +
                "VALUES (@LogDate, 1, @Message, @TypeID, @Type, @BatchID, @PathInfo, @Imported, 2, 3, 4, @H, @M, @S, @ReconName)",
                "@LogDate", logDate, "@Message", message, "@TypeID", typeID, "@Type", type, "@BatchID", batchID, "@PathInfo", "/import/" + type,
                "@Imported", imported, "@H", hours, "@M", minutes, "@S", seconds, "@ReconName", reconName);
        }

        /// <summary>Runs SendLogInfo with the SMTP settings pointing at a capture, and returns the mailed workbook. The
        /// settings it changes are put back afterwards.</summary>
        private static XSSFWorkbook SendLog(int batchID, bool error, out SmtpCapture capture)
        {
            var saved = (AppSetting.strConnectionString, AppSetting.intBatchID, AppSetting.strSMTPServerName, AppSetting.boolSMTPSSL,
                AppSetting.strSMTPUserName, AppSetting.strSMTPPassword, AppSetting.strEmailAdress, AppSetting.strPBMailNotificationRecipient, AppSetting.intSMTPPort);
            capture = new SmtpCapture();
            try
            {
                AppSetting.strConnectionString = TestSession.ConnectionString;
                AppSetting.intBatchID = batchID;
                AppSetting.strSMTPServerName = "127.0.0.1";
                AppSetting.boolSMTPSSL = false;
                AppSetting.strSMTPUserName = "";
                AppSetting.strSMTPPassword = "";
                AppSetting.strEmailAdress = "evvafen@test.example";
                AppSetting.strPBMailNotificationRecipient = "ops@test.example\r\nlead@test.example";
                AppSetting.intSMTPPort = capture.Port;

                // On a failure SendLogInfo shows a message box and waits: it runs on its own thread, and a box still open
                // after the wait is closed (an open box would hold up the tests after this one) and reported.
                Thread job = new Thread(() => CMail.SendLogInfo(error)) { IsBackground = true };
                job.SetApartmentState(ApartmentState.STA);
                job.Start();
                if (!job.Join(TimeSpan.FromSeconds(30)))
                {
                    List<string> boxes = new List<string>();
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.InvokeRequired).ToList())
                    {
                        boxes.Add("\"" + box.Text + "\"");
                        box.BeginInvoke((MethodInvoker)box.Close);
                    }
                    job.Join(TimeSpan.FromSeconds(10));
                    Assert.Fail("SendLogInfo did not finish; it showed " + (boxes.Count == 0 ? "nothing" : string.Join(", ", boxes)) + ". " +
                        "Under Mono the cause is CMail setting SmtpClient.UseDefaultCredentials = true, which Mono refuses " +
                        "(\"Default credentials are not supported\").");
                }
                Assert.True(capture.Received.Wait(TimeSpan.FromSeconds(5)) && capture.Message != null, "no mail was sent");
                return new XSSFWorkbook(new MemoryStream(Attachment(capture.Message)));
            }
            finally
            {
                capture.Dispose();
                (AppSetting.strConnectionString, AppSetting.intBatchID, AppSetting.strSMTPServerName, AppSetting.boolSMTPSSL,
                    AppSetting.strSMTPUserName, AppSetting.strSMTPPassword, AppSetting.strEmailAdress, AppSetting.strPBMailNotificationRecipient, AppSetting.intSMTPPort) = saved;
            }
        }

        private static int NewBatchID() => Convert.ToInt32(TestSession.Scalar("SELECT ISNULL(MAX(BatchID), 0) + 1000 FROM dbo.DBLog"));

        [Fact]
        public void LogWorkbookHoldsTheBatchRowsWithTheirFormats()
        {
            int batchID = NewBatchID();
            DateTime start = new DateTime(2024, 3, 1, 6, 30, 5);
            InsertLog(batchID, start, 1, "Import", 120, 0, 1, 30, "", "Imported bank file");
            InsertLog(batchID, start.AddMinutes(2), 2, "Reconcile", 0, 1, 2, 3, "Amount and date", "Reconciled");
            InsertLog(batchID, start.AddMinutes(5), -1, "Error", 0, 0, 0, 7, "", "File missing");

            XSSFWorkbook workbook = SendLog(batchID, false, out SmtpCapture capture);

            Assert.Equal(new[] { "<ops@test.example>", "<lead@test.example>" }, capture.Recipients);
            ISheet sheet = workbook.GetSheetAt(0);
            Assert.Equal("Sheet1", sheet.SheetName);
            Assert.Equal(new[] { "Batch ID", "Log Date", "Operation Time", "Type", "Imported Trans", "Excluded Trans", "Open Trans", "Reconciled Trans", "Reconciliation Rule", "Path Info", "Messsage" },
                Enumerable.Range(0, 11).Select(c => sheet.GetRow(0).GetCell(c).StringCellValue));
            Assert.Equal(3, sheet.LastRowNum);

            IRow second = sheet.GetRow(2);
            Assert.Equal(batchID, second.GetCell(0).NumericCellValue);
            Assert.Equal(start.AddMinutes(2), second.GetCell(1).DateCellValue);
            Assert.Equal("yyyy-mm-dd hh:mm:ss", second.GetCell(1).CellStyle.GetDataFormatString());
            Assert.Equal(new TimeSpan(1, 2, 3).TotalDays, second.GetCell(2).NumericCellValue, 9);
            Assert.Equal("hh:mm:ss", second.GetCell(2).CellStyle.GetDataFormatString());
            Assert.Equal("Reconcile", second.GetCell(3).StringCellValue);
            Assert.Equal(new double[] { 0, 2, 3, 4 }, Enumerable.Range(4, 4).Select(c => second.GetCell(c).NumericCellValue));
            Assert.Equal("Amount and date", second.GetCell(8).StringCellValue);
            Assert.Equal("/import/Reconcile", second.GetCell(9).StringCellValue);
            Assert.Equal("Reconciled", second.GetCell(10).StringCellValue);
            Assert.Equal(120, sheet.GetRow(1).GetCell(4).NumericCellValue);
            Assert.Equal("File missing", sheet.GetRow(3).GetCell(10).StringCellValue);

            // the header row is filled with the application colour, and the auto filter spans header and rows
            XSSFCellStyle header = (XSSFCellStyle)sheet.GetRow(0).GetCell(0).CellStyle;
            Assert.Equal(FillPattern.SolidForeground, header.FillPattern);
            System.Drawing.Color color = AppSetting.colorAppColor1;
            Assert.Equal(new[] { color.R, color.G, color.B }, ((XSSFColor)header.FillForegroundColorColor).RGB);
            Assert.Equal("Sheet1!$A$1:$K$4", workbook.GetName("_xlnm._FilterDatabase").RefersToFormula);
        }

        [Fact]
        public void ErrorLogWorkbookHoldsOnlyTheErrorRows()
        {
            int batchID = NewBatchID();
            DateTime start = new DateTime(2024, 3, 2, 22, 0, 0);
            InsertLog(batchID, start, 1, "Import", 5, 0, 0, 1, "", "Imported");
            InsertLog(batchID, start.AddSeconds(30), -3, "Error", 0, 0, 0, 2, "", "Account unknown");

            XSSFWorkbook workbook = SendLog(batchID, true, out SmtpCapture capture);

            ISheet sheet = workbook.GetSheetAt(0);
            Assert.Equal(1, sheet.LastRowNum);
            Assert.Equal("Error", sheet.GetRow(1).GetCell(3).StringCellValue);
            Assert.Equal("Account unknown", sheet.GetRow(1).GetCell(10).StringCellValue);
            Assert.Equal("Sheet1!$A$1:$K$2", workbook.GetName("_xlnm._FilterDatabase").RefersToFormula);
        }
    }
}
