/*
 * These tests check five things. Settings survive a save and are read back. Mail reaches a small
 * in-process SMTP listener, and mail to a closed port yields error text. Log lines written from
 * two threads stay whole. showMessage blocks for the number of seconds it is given.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Util;
using Xunit;

namespace Tests
{
    public class UtilTests
    {
        [Fact]
        public void 構成値SavedValuesAreReadBack()
        {
            // A fresh GUID makes the value differ on every run, so finding it in the file shows
            // that this save wrote it.
            string text = Guid.NewGuid().ToString();
            構成値.setString("テスト文字", text);
            構成値.setBool("テスト真偽", true);
            構成値.setInt("テスト数", 42);
            構成値.save();

            // The next start reads the .config file again.
            Configuration saved = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile },
                ConfigurationUserLevel.None);
            Assert.Equal(text, saved.AppSettings.Settings["テスト文字"].Value);
            Assert.Equal(text, 構成値.getString("テスト文字"));
            Assert.True(構成値.getBool("テスト真偽"));
            Assert.Equal(42, 構成値.getInt("テスト数"));
            Assert.Equal("", 構成値.getString("無いキー"));
            Assert.False(構成値.変化("テスト文字", text));
            Assert.True(構成値.変化("テスト文字", "other"));
            // ((bool?)true).ToString() gives "True", the same string setBool stored, so 変化 reports
            // no change.
            Assert.False(構成値.変化("テスト真偽", ((bool?)true).ToString()));
        }

        // Takes one SMTP session on the listener and returns what came after DATA.
        private static string receiveMail(TcpListener listener)
        {
            // The listener speaks just enough SMTP for one message. It greets with 220, answers
            // 250 to every command, answers 354 to DATA, and after 354 collects lines until a lone
            // "." ends them. QUIT is answered with 221 and ends the loop.
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                StringBuilder data = new StringBuilder();
                bool inData = false;
                writer.WriteLine("220 localhost");
                string line;
                // ReadLine returns null once the client closes the connection, which also ends the
                // loop.
                while ((line = reader.ReadLine()) != null)
                {
                    if (inData)
                    {
                        if (line == ".") { inData = false; writer.WriteLine("250 queued"); }
                        else data.AppendLine(line);
                    }
                    else if (line.StartsWith("DATA")) { inData = true; writer.WriteLine("354 go ahead"); }
                    else if (line.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                    else writer.WriteLine("250 ok");
                }
                return data.ToString();
            }
        }

        private static Mail testMail(int port)
        {
            Mail mail = new Mail();
            // account is empty, so send attaches no credentials.
            mail.addToAddress("to@example.com");
            mail.fromAddress = "from@example.com";
            mail.sendServer = "127.0.0.1";
            mail.sendPort = port;
            mail.account = "";
            mail.password = "";
            mail.subject = "lunch is over";
            mail.body = "12:00:00-13:00:00";
            return mail;
        }

        [Fact]
        public async Task mailIsDeliveredWithSubjectAndBody()
        {
            // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // AcceptTcpClient blocks, so the server side runs on another task while send runs on
            // the test thread.
            Task<string> received = Task.Run(() => receiveMail(listener));
            using (Mail mail = testMail(((IPEndPoint)listener.LocalEndpoint).Port))
            {
                // An empty string is send's result when the server took the message.
                Assert.Equal("", mail.send());
            }
            string data = await received;
            listener.Stop();
            Assert.Contains("Subject: lunch is over", data);
            Assert.Contains("12:00:00-13:00:00", data);
        }

        [Fact]
        public void mailToRefusingServerGivesErrorText()
        {
            // The listener is started only to obtain a free port and is stopped at once, so
            // nothing listens there when send connects.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (Mail mail = testMail(port))
            {
                Assert.NotEqual("", mail.send());
            }
        }

        [Fact]
        public void logLinesFromTwoThreadsStayWhole()
        {
            string logFile = Path.GetTempFileName();
            Log log = new Log(logFile);
            // This line is written before the other thread starts, so it must be the first line of
            // the file.
            log.WriteLine("メール送信ＮＧ：{0}", "550");
            Thread other = new Thread(() => { for (int i = 0; i < 300; i++) log.WriteLine("beep thread line"); });
            other.Start();
            for (int i = 0; i < 300; i++) log.WriteLine("main thread line");
            other.Join();
            log.Close();

            string[] lines = File.ReadAllLines(logFile);
            // One formatted line plus 300 lines from each of the two threads gives 601.
            Assert.Equal(601, lines.Length);
            Assert.EndsWith(" メール送信ＮＧ：550", lines[0]);
            foreach (string line in lines)
            {
                // Every line must be a timestamp, one space and exactly one whole message, so any
                // interleaving of two writes would fail this match.
                Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d\.\d{3} (メール送信ＮＧ：550|beep thread line|main thread line)$", line);
            }
        }

        [Fact]
        public void showMessageReturnsAfterTheGivenSeconds()
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The constructor returns only after the form closes. The string "1" becomes a 1000 ms
            // timer interval, and the 900 ms bound leaves room for timer imprecision.
            new showMessage(700, 300, "1", "キャンセルされました");
            Assert.True(watch.ElapsedMilliseconds >= 900);
        }
    }
}
