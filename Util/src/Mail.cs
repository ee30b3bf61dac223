/*
 * Mail gathers the addresses, the server settings and the text through its members, and builds the
 * MailMessage only when send is called. send connects with SmtpClient and sends the message. It
 * reports the outcome as a string instead of throwing: any exception along the way, from a bad
 * address to a refused connection, becomes the returned text. Dispose releases the message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Util
{
    /// <summary>
    /// One mail, sent through an SMTP server with System.Net.Mail.
    /// </summary>
    public class Mail : IDisposable
    {
        /// <summary>
        /// One MailMessage lives for the whole life of the object and is disposed only by Dispose.
        /// </summary>
        private readonly MailMessage message = new MailMessage();
        private readonly List<String> toAddresses = new List<String>();

        public String fromAddress { get; set; }
        public String sendServer { get; set; }
        public int sendPort { get; set; }
        public String account { get; set; }
        public String password { get; set; }
        public String subject { get; set; }
        public String body { get; set; }

        //宛先の誤りはsend()のエラーとして返す
        public void addToAddress(String address)
        {
            toAddresses.Add(address);
        }

        /// <summary>
        /// "" when the server took the message, else the text of the error.
        /// </summary>
        public String send()
        {
            try
            {
                foreach (String address in toAddresses)
                {
                    // An address that MailMessage cannot parse throws here, inside the try, and
                    // comes back as send's text.
                    message.To.Add(address);
                }
                // A null, empty or malformed fromAddress throws when this MailAddress is built, so
                // it is also returned as text.
                message.From = new MailAddress(fromAddress);
                message.Subject = subject;
                message.Body = body;
                // The using block disposes the client once the send finishes or throws, and the
                // catch below still sees the exception.
                using (SmtpClient client = new SmtpClient(sendServer, sendPort))
                {
                    //アカウントがある場合のみ認証する
                    if (!String.IsNullOrEmpty(account))
                    {
                        client.Credentials = new NetworkCredential(account, password);
                    }
                    client.Send(message);
                }
                return "";
            }
            catch (Exception ex)
            {
                // When an exception wraps another, for example a send failure caused by a failed
                // connection, both messages are returned, joined by one space.
                return ex.InnerException == null ? ex.Message : ex.Message + " " + ex.InnerException.Message;
            }
        }

        public void Dispose()
        {
            message.Dispose();
        }
    }
}
