// What the tests run against: the SQL Server and SMS stand-ins and an SMTP server, each started on a free
// port of 127.0.0.1 and stopped after; one UI thread on which every test runs the program's code, with a
// watcher that answers the program's message boxes and licence windows and keeps their texts.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Pelmeto.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelmeto.Tests
{
    [CollectionDefinition("S")]
    public class Kolekcja : ICollectionFixture<Srodowisko> { }

    public sealed class Srodowisko : IDisposable
    {
        public static readonly string Repo = ZnajdzRepo();
        public readonly string Temp = Path.Combine(Path.GetTempPath(), "pelmeto-testy-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        public readonly int PortSql = WolnyPort(), PortSms = WolnyPort(), PortSmtp = WolnyPort();
        public const string Baza = "Testy";
        readonly List<Process> procesy = new List<Process>();
        readonly StringBuilder smtp = new StringBuilder();

        readonly List<string> dialogi = new List<string>();
        /// <summary>Texts of the message boxes and windows the watcher closed, oldest first (a copy).</summary>
        public List<string> Dialogi { get { lock (dialogi) return dialogi.ToList(); } }
        /// <summary>The answer to questions (Yes unless a test says otherwise).</summary>
        public DialogResult Odpowiedz = DialogResult.Yes;
        /// <summary>Called for each other window open on the UI thread (a test drives a form shown modally).</summary>
        public Action<Form> PrzyOknie;
        Form kotwica;
        bool wToku;
        readonly HashSet<Form> widziane = new HashSet<Form>();

        public Srodowisko()
        {
            Directory.CreateDirectory(Temp);
            Start("dotnet", Q(Path.Combine(Repo, "stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll")) + " --port " + PortSql + " --data " + Q(Path.Combine(Temp, "sql"))
                + " --schema " + Q(Path.Combine(Repo, "stubs/InsERT/Subiekt.sql")), null);
            Start("dotnet", Q(Path.Combine(Repo, "stubs/SmsGateway/bin/Debug/net10.0/SmsGatewayStandIn.dll")) + " --port " + PortSms + " --data " + Q(Path.Combine(Temp, "sms")), null);
            Start("/usr/bin/python3", "-u -m aiosmtpd -n -d -l 127.0.0.1:" + PortSmtp, smtp);
            foreach (int p in new[] { PortSql, PortSms, PortSmtp }) CzekajNaPort(p);
            SmsU.AdresApi = "http://127.0.0.1:" + PortSms;
            Environment.SetEnvironmentVariable("SUBIEKT_DRUK", Path.Combine(Temp, "druk"));

            Thread w = new Thread(WatekUi) { IsBackground = true, Name = "UI" };
            w.SetApartmentState(ApartmentState.STA);
            ManualResetEvent gotowy = new ManualResetEvent(false);
            w.Start(gotowy);
            gotowy.WaitOne();

            // the program starts as a user starts it (Program.Main): the connection settings file (kept beside
            // the running program, as SaverConfigU allows), then FrmMain
            File.WriteAllText(Path.Combine(Application.StartupPath, "Polaczenie.xml"), "");
            SaverConfigU.SaveToFile(new Config { msServer = Serwer, msDatabase = Baza, msAutenty = false, msUser = "sa", msPassword = SzyfrHaslaU.ZaKoduj("x") });
            Ui(() =>
            {
                Program.frmMain = new FrmMain(new string[0]);
                Program.frmMain.Show();
            }, 300);
        }

        public FrmMain Okno { get { return Program.frmMain; } }

        public string Serwer { get { return "127.0.0.1," + PortSql; } }
        public string PolaczenieSql(string baza) { return "Data Source=" + Serwer + ";Initial Catalog=" + baza + ";User ID=sa;Password=x"; }

        /// <summary>Points the program's connection (and its config file) at a database of the stand-in.</summary>
        public void Polacz(string baza)
        {
            Config c = new Config { msServer = Serwer, msDatabase = baza, msAutenty = false, msUser = "sa", msPassword = SzyfrHaslaU.ZaKoduj("x") };
            SaverConfigU.config = c;
            SaverConfigU.SaveToFile(c);
            Assert.True(MsSqlU.Start(c), "MsSqlU.Start to " + baza);
        }

        /// <summary>Runs SQL with parameters @p0.. straight through SqlClient; the first value of the result.</summary>
        public object Sql(string sql, params object[] p) { return SqlZ(Baza, sql, p); }

        public object SqlZ(string baza, string sql, params object[] p) { return Zapytanie(baza, sql, p, c => c.ExecuteScalar()); }

        public DataTable Tabela(string sql, params object[] p) { return TabelaZ(Baza, sql, p); }

        public DataTable TabelaZ(string baza, string sql, params object[] p)
        {
            return Zapytanie(baza, sql, p, c => { DataTable dt = new DataTable(); dt.Load(c.ExecuteReader()); return dt; });
        }

        T Zapytanie<T>(string baza, string sql, object[] p, Func<SqlCommand, T> f)
        {
            using (SqlConnection con = new SqlConnection(PolaczenieSql(baza)))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                for (int i = 0; i < p.Length; i++) cmd.Parameters.AddWithValue("@p" + i, p[i] ?? DBNull.Value);
                con.Open();
                return f(cmd);
            }
        }

        /// <summary>The messages the SMTP server received so far, as it printed them.</summary>
        public string Maile { get { lock (smtp) return smtp.ToString(); } }

        /// <summary>
        /// Waits for a received message holding the text; returns that message, its encoded parts decoded
        /// after it, then its envelope's recipients as the server logged them ("recip: adres"). The message comes
        /// on stdout, the recipients on stderr before the session's DATA line: it waits for the message's end and that line.
        /// </summary>
        public string CzekajNaMail(string tekst, int sekund = 20)
        {
            DateTime koniec = DateTime.Now.AddSeconds(sekund);
            do
            {
                string log = Maile;
                string m = log.Split(new[] { "---------- MESSAGE FOLLOWS ----------" }, StringSplitOptions.None).Skip(1)
                    .Where(x => x.Contains("------------ END MESSAGE ------------")).Select(Odkoduj).FirstOrDefault(x => x.Contains(tekst));
                string peer = m == null ? "" : Regex.Match(m, @"X-Peer: (\(.*?\))").Groups[1].Value;
                if (peer.Length > 0 && log.IndexOf(peer + " >> b'data'", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return m + "\n" + string.Join("\n", log.Split('\n').Where(l => l.Contains(peer + " recip: ")));
                }
                Thread.Sleep(100);
            } while (DateTime.Now < koniec);
            throw new Xunit.Sdk.XunitException("No mail with '" + tekst + "' reached the SMTP server; it printed:\n" + Maile);
        }

        /// <summary>The message as printed, then its base64 blocks, quoted-printable text and encoded words decoded.</summary>
        static string Odkoduj(string m)
        {
            StringBuilder sb = new StringBuilder(m);
            foreach (Match b in Regex.Matches(m, @"(?m)(^[A-Za-z0-9+/=]{16,}\r?\n?)+"))
                try { sb.Append("\n").Append(Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(b.Value, @"\s", "")))); } catch { }
            try
            {
                string qp = Regex.Replace(m, @"=\r?\n", "");
                List<byte> bajty = new List<byte>();
                for (int i = 0; i < qp.Length; i++)
                    if (qp[i] == '=' && i + 2 < qp.Length && Uri.IsHexDigit(qp[i + 1]) && Uri.IsHexDigit(qp[i + 2])) { bajty.Add(Convert.ToByte(qp.Substring(i + 1, 2), 16)); i += 2; }
                    else bajty.AddRange(Encoding.UTF8.GetBytes(qp[i].ToString()));
                sb.Append("\n").Append(Encoding.UTF8.GetString(bajty.ToArray()));
            }
            catch { }
            foreach (Match w in Regex.Matches(m, @"=\?[^?]+\?([BbQq])\?([^?]*)\?="))
                try { sb.Append("\n").Append(w.Groups[1].Value.ToUpper() == "B" ? Encoding.UTF8.GetString(Convert.FromBase64String(w.Groups[2].Value)) : w.Groups[2].Value.Replace('_', ' ')); } catch { }
            return sb.ToString();
        }

        /// <summary>Runs the action on the UI thread and waits for it; a hang (a dialog nobody closes) fails.</summary>
        public void Ui(Action a, int sekund = 120)
        {
            if (!kotwica.InvokeRequired) { a(); return; }
            Exception blad = null;
            int n = Dialogi.Count;
            ManualResetEvent koniec = new ManualResetEvent(false);
            kotwica.BeginInvoke((MethodInvoker)(() =>
            {
                try { a(); } catch (Exception ex) { blad = ex; }
                // the program leaves its closed dialogs to the finalizer, where Mono's Form.Dispose fails
                foreach (Form f in widziane.Where(f => !f.Visible && !f.IsDisposed).ToList()) f.Dispose();
                widziane.RemoveWhere(f => f.IsDisposed);
                koniec.Set();
            }));
            if (!koniec.WaitOne(sekund * 1000))
                throw new TimeoutException("UI thread hung; open windows: " + string.Join(", ", OtwarteOkna()) + "; dialogs: " + string.Join(" | ", Dialogi));
            if (blad != null) throw new Exception(blad.GetType().Name + ": " + blad.Message, blad);
            string nieobsluzony = Dialogi.Skip(n).FirstOrDefault(d => d.StartsWith("ThreadExceptionDialog"));
            if (nieobsluzony != null) throw new Exception("Unhandled exception in the program: " + nieobsluzony);
        }

        public T Ui<T>(Func<T> f, int sekund = 120)
        {
            T w = default(T);
            Ui(() => { w = f(); }, sekund);
            return w;
        }

        /// <summary>Lets the UI thread handle its messages (timers included) for a while.</summary>
        public void Pompuj(int ms)
        {
            Ui(() =>
            {
                DateTime koniec = DateTime.Now.AddMilliseconds(ms);
                while (DateTime.Now < koniec) { Application.DoEvents(); Thread.Sleep(20); }
            });
        }

        List<string> OtwarteOkna()
        {
            try { return Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " '" + f.Text + "'").ToList(); }
            catch { return new List<string>(); }
        }

        void WatekUi(object gotowy)
        {
            kotwica = new Form { ShowInTaskbar = false };
            IntPtr h = kotwica.Handle;
            System.Windows.Forms.Timer straz = new System.Windows.Forms.Timer { Interval = 150 };
            straz.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f == kotwica || !f.Visible) continue;
                    if (f != Program.frmMain && !f.InvokeRequired) widziane.Add(f);
                    string typ = f.GetType().Name;
                    if (typ.Contains("MessageBox") || typ == "FrmInfo" || typ == "ThreadExceptionDialog")
                    {
                        if (f.Tag as string == "zamykany") continue;
                        f.Tag = "zamykany";
                        lock (dialogi) dialogi.Add(typ + ": " + TekstOkna(f));
                        // an exception the program left unhandled: the test running fails (Ui), the program goes on
                        DialogResult odp = typ == "FrmInfo" ? DialogResult.OK : typ == "ThreadExceptionDialog" ? DialogResult.Cancel : Odpowiedz;
                        f.BeginInvoke((MethodInvoker)(() => { f.DialogResult = odp; f.Close(); }));
                    }
                    else if (PrzyOknie != null && !wToku)
                    {
                        Action<Form> a = PrzyOknie;
                        kotwica.BeginInvoke((MethodInvoker)(() =>
                        {
                            if (wToku) return;
                            wToku = true;
                            try { a(f); } finally { wToku = false; }
                        }));
                    }
                }
            };
            straz.Start();
            ((ManualResetEvent)gotowy).Set();
            Application.Run();
        }

        /// <summary>The text a message box or info window shows: its own text fields, then its controls' texts.</summary>
        static string TekstOkna(Control f)
        {
            StringBuilder sb = new StringBuilder(f.Text);
            for (Type t = f.GetType(); t != typeof(Form) && t != null; t = t.BaseType)
                foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (fi.FieldType == typeof(string)) sb.Append(" ").Append(fi.GetValue(f));
            foreach (Control c in f.Controls) sb.Append(" ").Append(TekstOkna(c));
            return sb.ToString();
        }

        void Start(string plik, string argumenty, StringBuilder wyjscie)
        {
            ProcessStartInfo psi = new ProcessStartInfo(plik, argumenty) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Temp };
            Process p = Process.Start(psi);
            StringBuilder sb = wyjscie ?? new StringBuilder();
            p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (sb) sb.AppendLine(e.Data); };
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (sb) sb.AppendLine(e.Data); };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            procesy.Add(p);
        }

        static void CzekajNaPort(int port)
        {
            for (int i = 0; i < 300; i++)
            {
                try { using (TcpClient c = new TcpClient()) { c.Connect(IPAddress.Loopback, port); return; } }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new Exception("Nothing listens on 127.0.0.1:" + port);
        }

        static int WolnyPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static string ZnajdzRepo()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Pelmeto.sln"))) return d.FullName;
            throw new Exception("Pelmeto.sln not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }

        static string Q(string s) { return "\"" + s + "\""; }

        /// <summary>A field of an object (private ones and those of its base classes too).</summary>
        public static T Pole<T>(object o, string nazwa)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(nazwa, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, nazwa);
        }

        /// <summary>Calls a method by name (private ones too) on an object, or a static one on a type.</summary>
        public static object Wywolaj(object o, string nazwa, params object[] arg)
        {
            Type t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == nazwa && x.GetParameters().Length == arg.Length);
                if (m != null)
                    try { return m.Invoke(o is Type ? null : o, arg); }
                    catch (TargetInvocationException ex) { throw ex.InnerException; }
            }
            throw new MissingMethodException(nazwa);
        }

        public void Dispose()
        {
            foreach (Process p in procesy)
                try { if (!p.HasExited) { p.Kill(); p.WaitForExit(3000); } } catch { }
            try { Directory.Delete(Temp, true); } catch { }
        }
    }
}
