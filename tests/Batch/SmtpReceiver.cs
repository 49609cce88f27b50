/*
 * Accepts SMTP connections on a loopback port picked by the system and records every message a
 * client sends. The constructor starts the listener and a background thread that serves one
 * connection at a time in a loop. Each DATA block becomes a Mail holding the RCPT addresses
 * received before it. Mails returns a copy taken under the lock, so the test thread reads a list
 * that does not change under it. Dispose stops the listener, and the accept loop then ends through
 * the exception that follows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using NPOI.XSSF.UserModel;

namespace Tests.Batch
{
    /// <summary>
    /// A minimal SMTP receiver on 127.0.0.1 (for any number of sessions, since a job may send its
    /// completion mail and its error mail): it keeps each message's recipients and text.
    /// </summary>
    internal sealed class SmtpReceiver : IDisposable
    {
        public sealed class Mail
        {
            public readonly List<string> Recipients = new List<string>();
            /// <summary>
            /// The raw message as received, headers and body together, with CRLF line ends and with
            /// dot-stuffing removed.
            /// </summary>
            public string Text;

            /// <summary>
            /// Value of the first line starting with "Subject: ", or an empty string when no such
            /// line exists.
            /// </summary>
            public string Subject => Regex.Match(Text, @"^Subject: (.*)$", RegexOptions.Multiline).Groups[1].Value.Trim();

            /// <summary>The .xlsx attachment, decoded and opened with NPOI (null without one).</summary>
            public XSSFWorkbook Workbook()
            {
                // Finds the spreadsheet MIME type and takes the body after the blank line ending
                // that part's headers. The body runs to the next boundary line, or to the end of
                // the text, and is decoded as base64 with all whitespace removed.
                int part = Text.IndexOf("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", StringComparison.OrdinalIgnoreCase);
                if (part < 0) return null;
                int bodyStart = Text.IndexOf("\r\n\r\n", part) + 4;
                int bodyEnd = Text.IndexOf("\r\n--", bodyStart);
                string body = Text.Substring(bodyStart, (bodyEnd < 0 ? Text.Length : bodyEnd) - bodyStart);
                return new XSSFWorkbook(new MemoryStream(Convert.FromBase64String(Regex.Replace(body, @"\s", ""))));
            }
        }

        /// <summary>
        /// Port 0 lets the system pick a free port, which Port reads back after Start.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<Mail> mails = new List<Mail>();

        public SmtpReceiver()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public List<Mail> Mails
        {
            get { lock (mails) return new List<Mail>(mails); }
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        // Latin-1 maps each byte to one char and back, so 8-bit message text
                        // passes through unchanged.
                        Encoding latin1 = Encoding.GetEncoding(28591);
                        StreamReader reader = new StreamReader(stream, latin1);
                        StreamWriter writer = new StreamWriter(stream, latin1) { NewLine = "\r\n", AutoFlush = true };
                        Mail mail = new Mail();
                        writer.WriteLine("220 localhost test SMTP");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string command = line.ToUpperInvariant();
                            // EHLO gets a two-line reply advertising 8BITMIME. Any command not
                            // handled here, such as MAIL FROM, gets a plain 250.
                            if (command.StartsWith("EHLO")) { writer.WriteLine("250-localhost"); writer.WriteLine("250 8BITMIME"); }
                            else if (command.StartsWith("RCPT")) { mail.Recipients.Add(line.Substring(line.IndexOf(':') + 1).Trim()); writer.WriteLine("250 ok"); }
                            else if (command.StartsWith("DATA"))
                            {
                                writer.WriteLine("354 go ahead");
                                StringBuilder data = new StringBuilder();
                                // Reads until a line holding a single dot. A line starting with
                                // ".." had a dot added by the sender and loses one.
                                while ((line = reader.ReadLine()) != null && line != ".")
                                {
                                    data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                                }

                                mail.Text = data.ToString();
                                lock (mails) mails.Add(mail);
                                // A fresh Mail after each DATA block keeps several messages sent
                                // in one session apart.
                                mail = new Mail();
                                writer.WriteLine("250 queued");
                            }
                            else if (command.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                            else writer.WriteLine("250 ok");
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        public void Dispose() => listener.Stop();
    }
}
