// Replacement for the EASendMail library (only the members the program calls), handing the sending on to System.Net.Mail.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;

namespace EASendMail
{
    public enum MailPriority { Normal, High, Low }

    public enum SmtpConnectType { ConnectNormal, ConnectSSLAuto }

    [Flags]
    public enum ImportHtmlBodyOptions { None = 0, ImportLocalPictures = 1, ImportHttpPictures = 2 }

    public class MailAddress
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public MailAddress(string address) : this("", address) { }
        public MailAddress(string name, string address) { Name = name ?? ""; Address = (address ?? "").Trim(); }
        public override string ToString() { return Name.Length > 0 ? Name + " <" + Address + ">" : Address; }
    }

    /// <summary>Recipients; blank addresses are left out, a text may hold several addresses split by "," or ";".</summary>
    public class AddressCollection : List<MailAddress>
    {
        public new void Add(MailAddress adres)
        {
            if (adres != null && adres.Address.Length > 0) base.Add(adres);
        }

        public void Add(string adresy)
        {
            // Each piece between commas or semicolons is taken whole as the address, with an empty
            // name. EASendMail itself splits a text such as "Name <address>" into a display name
            // and an address, but this stub keeps the whole text as the address.
            foreach (string a in (adresy ?? "").Split(',', ';')) Add(new MailAddress(a));
        }
    }

    public class SmtpServer
    {
        public string Server { get; set; }
        public int Port { get; set; }
        public SmtpConnectType ConnectType { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public SmtpServer(string server) : this(server, 25) { }
        public SmtpServer(string server, int port) { Server = server; Port = port; User = ""; Password = ""; }
    }

    public class SmtpMail
    {
        public MailAddress From { get; set; }
        public AddressCollection To { get; } = new AddressCollection();
        public AddressCollection Cc { get; } = new AddressCollection();
        public AddressCollection Bcc { get; } = new AddressCollection();
        public NameValueCollection Headers { get; } = new NameValueCollection();
        public string Subject { get; set; }
        public MailPriority Priority { get; set; }
        public string TextBody { get; set; }
        public string HtmlBody { get; set; }
        internal List<string> Attachments = new List<string>();
        internal List<KeyValuePair<string, string>> Obrazy = new List<KeyValuePair<string, string>>();

        public SmtpMail(string licenseCode) { }

        /// <summary>Sets the HTML body; pictures named by local paths (relative to basePath) are embedded by
        /// content id when asked. Pictures on http addresses stay links: nothing is fetched from outside.</summary>
        public void ImportHtml(string html, string basePath, ImportHtmlBodyOptions options)
        {
            Obrazy.Clear();
            if ((options & ImportHtmlBodyOptions.ImportLocalPictures) != 0)
                html = Regex.Replace(html ?? "", "(<img[^>]+src\\s*=\\s*[\"'])([^\"']+)([\"'])", m =>
                {
                    string src = m.Groups[2].Value;
                    if (src.StartsWith("file:///")) src = new Uri(src).LocalPath;
                    string plik = Path.IsPathRooted(src) || basePath.Length == 0 ? src : Path.Combine(basePath, src);
                    if (src.Contains("://") || src.StartsWith("cid:") || src.StartsWith("data:") || !File.Exists(plik)) return m.Value;
                    string cid = "img" + Obrazy.Count;
                    Obrazy.Add(new KeyValuePair<string, string>(cid, plik));
                    return m.Groups[1].Value + "cid:" + cid + m.Groups[3].Value;
                });
            HtmlBody = html;
        }

        public void AddAttachment(string fileName)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException("Brak pliku załącznika", fileName);
            Attachments.Add(fileName);
        }
    }

    public class SmtpClient
    {
        public void SendMail(SmtpServer server, SmtpMail mail)
        {
            using (MailMessage m = new MailMessage())
            using (System.Net.Mail.SmtpClient sc = new System.Net.Mail.SmtpClient(server.Server, server.Port))
            {
                m.From = Adres(mail.From);
                foreach (MailAddress a in mail.To) m.To.Add(Adres(a));
                foreach (MailAddress a in mail.Cc) m.CC.Add(Adres(a));
                foreach (MailAddress a in mail.Bcc) m.Bcc.Add(Adres(a));
                foreach (string h in mail.Headers.AllKeys) m.Headers.Add(h, mail.Headers[h]);
                m.Subject = mail.Subject ?? "";
                m.SubjectEncoding = m.BodyEncoding = m.HeadersEncoding = new UTF8Encoding(false);
                m.Priority = mail.Priority == MailPriority.High ? System.Net.Mail.MailPriority.High :
                    mail.Priority == MailPriority.Low ? System.Net.Mail.MailPriority.Low : System.Net.Mail.MailPriority.Normal;
                // Mono's MailMessage loses parts when alternative views meet attachments, so the HTML body (when
                // set) is the only body and embedded pictures go as inline attachments.
                m.IsBodyHtml = !string.IsNullOrEmpty(mail.HtmlBody);
                m.Body = m.IsBodyHtml ? mail.HtmlBody : mail.TextBody ?? "";
                foreach (KeyValuePair<string, string> o in mail.Obrazy)
                {
                    Attachment a = new Attachment(o.Value) { ContentId = o.Key };
                    a.ContentDisposition.Inline = true;
                    m.Attachments.Add(a);
                }
                foreach (string plik in mail.Attachments) m.Attachments.Add(new Attachment(plik));
                // Any connect type other than ConnectNormal turns on System.Net.Mail's EnableSsl,
                // which only uses STARTTLS and fails when the server does not offer it.
                // EASendMail's ConnectSSLAuto also opens a direct SSL connection on port 465.
                sc.EnableSsl = server.ConnectType != SmtpConnectType.ConnectNormal;
                if (!string.IsNullOrEmpty(server.User)) sc.Credentials = new NetworkCredential(server.User, server.Password);
                sc.Send(m);
            }
        }

        static System.Net.Mail.MailAddress Adres(MailAddress a)
        {
            if (a == null || a.Address.Length == 0) throw new ArgumentException("Brak adresu e-mail");
            return new System.Net.Mail.MailAddress(a.Address, a.Name, Encoding.UTF8);
        }
    }
}
