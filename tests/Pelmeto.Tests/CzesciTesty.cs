// The parts the program's tasks rest on: the database triggers, mail and SMS, the connection dialog, the progress form, the
// connection settings file and the password coding.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    /// <summary>
    /// Tests in the collection named S run one after another rather than in parallel, which matters
    /// here because they share the test database, the temp folder, the static connection in MsSqlU
    /// and the settings file behind SaverConfigU.
    /// </summary>
    [Collection("S")]
    public class CzesciTesty
    {
        /// <summary>
        /// The shared environment passed in by xUnit through the constructor; it runs SQL, UI work
        /// and mail capture, and records the dialogs the program shows.
        /// </summary>
        readonly Srodowisko env;
        public CzesciTesty(Srodowisko env) { this.env = env; }

        [Fact]
        public void SqlServer_TriggeryProgramuPiszaStatusyDokumentow()
        {
            // the triggers tab.UtworzTabele and the Konwersja chain made at the program's start fire for any client.
            // insert: a new document of a watched type gets status 2, one of another type none
            int id = Convert.ToInt32(env.Sql("INSERT INTO dok__Dokument (dok_Typ, dok_Podtyp, dok_NrPelnyOryg) VALUES (2, 0, 'FS 900/2026'); SELECT CAST(SCOPE_IDENTITY() AS int)"));
            // Type 99 is outside the watched types, so the check below expects no status row for
            // it.
            int inny = Convert.ToInt32(env.Sql("INSERT INTO dok__Dokument (dok_Typ, dok_Podtyp, dok_NrPelnyOryg) VALUES (99, 0, 'X 1'); SELECT CAST(SCOPE_IDENTITY() AS int)"));
            DataTable st = env.Tabela("SELECT SdStatus FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0", id);
            Assert.Equal(new[] { 2 }, st.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
            Assert.Equal(0, Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0", inny)));

            // update: the open row keeps its status; once sent, a change opens a new row with status 6
            env.Sql("UPDATE dok__Dokument SET dok_UwagiStopka = 'a' WHERE dok_Id = @p0", id);
            Assert.Equal(1, Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0", id)));
            // Setting status 5 directly marks the document as sent without going through the
            // program.
            env.Sql("UPDATE Zzzqa_Inv_StatusDok SET SdStatus = 5 WHERE SdIdDok = @p0", id);
            env.Sql("UPDATE dok__Dokument SET dok_UwagiStopka = 'b' WHERE dok_Id = @p0", id);
            // Ordering by SdId puts the older row first, so the sent row (5) must precede the new
            // one (6).
            Assert.Equal(new[] { 5, 6 }, env.Tabela("SELECT SdStatus FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0 ORDER BY SdId", id).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));

            // delete: the document's statuses go with it
            env.Sql("DELETE FROM dok__Dokument WHERE dok_Id = @p0", id);
            Assert.Equal(0, Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0", id)));

            // a cash document with the id of a trade document gets a status row of its own; deleting either leaves the other's
            id = Convert.ToInt32(env.Sql("SELECT MAX(x) + 1 FROM (SELECT MAX(dok_Id) AS x FROM dok__Dokument UNION ALL SELECT MAX(nz_Id) FROM nz__Finanse) m"));
            // From the checks below, type 1 rows belong to dok__Dokument and type 2 rows to
            // nz__Finanse.
            Func<int, int> wiersze = typ => Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0 AND SdTypDok = @p1", id, typ));
            // SQL Server lets only one table per session have IDENTITY_INSERT on, so it is
            // switched off before the nz__Finanse insert turns it on there.
            env.Sql("SET IDENTITY_INSERT dok__Dokument ON; INSERT INTO dok__Dokument (dok_Id, dok_Typ, dok_Podtyp, dok_NrPelnyOryg) VALUES (@p0, 2, 0, 'FS 901/2026'); SET IDENTITY_INSERT dok__Dokument OFF", id);
            env.Sql("SET IDENTITY_INSERT nz__Finanse ON; INSERT INTO nz__Finanse (nz_Id, nz_Typ, nz_NrPelny) VALUES (@p0, 17, 'KP 901/2026'); SET IDENTITY_INSERT nz__Finanse OFF", id);
            Assert.Equal(new[] { 1, 1 }, new[] { wiersze(1), wiersze(2) });
            env.Sql("DELETE FROM dok__Dokument WHERE dok_Id = @p0", id);
            Assert.Equal(new[] { 0, 1 }, new[] { wiersze(1), wiersze(2) });
            env.Sql("DELETE FROM nz__Finanse WHERE nz_Id = @p0", id);
            Assert.Equal(0, wiersze(2));
        }

        [Fact]
        public void MailZZalacznikiemIKopiaDochodziDoSerweraSmtp()
        {
            Dane.Przygotuj(env);
            // Both "without copy" flags are set to 0 so that the visible and the hidden copy
            // addresses are used.
            env.Sql("UPDATE Zzzqa_Inv_Ustawienia SET UsMailBezKopii = 0, UsMailKopii = 'kopia@firma.test', UsMailBezKopiiUkr = 0, UsMailCopyUkr = 'ukryta@firma.test' WHERE UsId = 1");
            string zal = Path.Combine(env.Temp, "Zalacznik_FV-1.pdf");
            // The file only needs to exist; the test checks just its name in the sent message.
            File.WriteAllText(zal, "%PDF-1.4 zalacznik");
            env.Ui(() =>
            {
                // WyslijEmail receives the body as RTF yet the mail must arrive as text/html;
                // glo.richEdit is given a fresh control before the call.
                glo.richEdit = new DevExpress.XtraRichEdit.RichEditControl();
                DataRow ust = MsSqlU.ExeComToDataRow("SELECT * FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1");
                Sfera.WyslijEmail(ust, new List<string> { "odbiorca@klient.test" }, "Temat MAIL-CZESC", @"{\rtf1\ansi Tresc wiadomosci HTML-CZESC\par}",
                    true, true, EASendMail.MailPriority.High, new List<string> { zal });
            });
            // Waits until the captured mail with the subject marker arrives and returns it as raw
            // text.
            string m = env.CzekajNaMail("MAIL-CZESC");
            Assert.Contains("odbiorca@klient.test", m);
            // The visible copy must appear in the Cc header line itself, not just anywhere in the
            // message.
            Assert.Contains("kopia@firma.test", m.Split('\n').First(l => l.StartsWith("Cc:", StringComparison.OrdinalIgnoreCase)));
            // The hidden copy is checked on the capture's recipient line, since a blind copy is
            // not expected in the headers.
            Assert.Contains("recip: ukryta@firma.test", m);
            // This header is the read-receipt request.
            Assert.Contains("Disposition-Notification-To", m);
            Assert.Contains("text/html", m);
            Assert.Contains("Zalacznik_FV-1.pdf", m);
        }

        [Fact]
        public void SmsPrzezSmsUDochodziDoBramkiAStatusWracaZNiej()
        {
            SmsU.SmsIdent sms = SmsU.WyslijSms(SmsU.OperatorSms.SMSAPI, SmsU.FormatNumerow.FormatKrajowy2, "login", "haslo", "+48 601-234-567", "Faktura SMS-CZESC", "Firma", "");
            Assert.NotEqual("", sms.Id);
            string zapis = File.ReadAllText(Path.Combine(env.Temp, "sms", "sms.txt"));
            // The number "+48 601-234-567" must reach the gateway as 48601234567, with the plus,
            // spaces and dash removed.
            Assert.Contains("48601234567", zapis);
            // The message text is stored URL-encoded in the gateway record, so it is unescaped
            // before matching.
            Assert.Contains("SMS-CZESC", Uri.UnescapeDataString(zapis));
            Assert.Equal("QUEUED", SmsU.GetStatus(SmsU.OperatorSms.SMSAPI, sms.Id, "login", "haslo", ""));
            // The two status queries depend on their order: the first returns QUEUED and the next
            // DELIVERED.
            Assert.Equal("DELIVERED", SmsU.GetStatus(SmsU.OperatorSms.SMSAPI, sms.Id, "login", "haslo", ""));
            // A two-digit number is not a valid recipient and the send must throw.
            Assert.ThrowsAny<Exception>(() => SmsU.WyslijSms(SmsU.OperatorSms.SMSAPI, SmsU.FormatNumerow.FormatKrajowy2, "login", "haslo", "12", "x", "", ""));
        }

        [Fact]
        public void OknoPolaczeniaZBlednymSerweremZostajeOtwarteAProgramPracujeDalej()
        {
            Config cfg = new Config { msServer = env.Serwer, msDatabase = Srodowisko.Baza, msUser = "sa", msPassword = SzyfrHaslaU.ZaKoduj("x") };
            int krok = 0;
            bool otwartePoBledzie = false;
            // Counts the dialogs already recorded so that only errors shown during this test are
            // matched.
            int bledy = env.Dialogi.Count;
            // The hook runs in steps: step 0 enters an unreachable server (port 1) and presses OK;
            // step 1 waits for the connection error, then notes whether the form is still visible
            // and cancels it.
            env.PrzyOknie = f =>
            {
                if (!(f is FrmStart)) return;
                if (krok == 0)
                {
                    krok = 1;
                    Srodowisko.Pole<TextEdit>(f, "txtSerwer").Text = "127.0.0.1,1";
                    Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
                }
                else if (krok == 1 && env.Dialogi.Skip(bledy).Any(d => d.Contains("Nie udało się połączyć")))
                {
                    krok = 2;
                    otwartePoBledzie = f.Visible;
                    f.DialogResult = DialogResult.Cancel;
                }
            };
            try
            {
                // The form is shown modally with a time limit of 60, so a form that never closes
                // fails the test instead of hanging it.
                DialogResult w = env.Ui(() => new FrmStart("Test", cfg, false).ShowDialog(), 60);
                Assert.Equal(2, krok);
                Assert.True(otwartePoBledzie);
                Assert.Equal(DialogResult.Cancel, w);
                // Cancelling must leave the configuration's server unchanged, even though the
                // failed server was typed in.
                Assert.Equal(env.Serwer, cfg.msServer);
                // The program's existing connection must still be open on the test database after
                // the failed attempt.
                Assert.Equal(new object[] { ConnectionState.Open, Srodowisko.Baza }, new object[] { MsSqlU.ConnectState, MsSqlU.Connection.Database });
            }
            finally
            {
                env.PrzyOknie = null;
                // Restoring the hook and reconnecting in finally keeps the shared connection
                // usable for later tests even when an assertion fails.
                env.Ui(() => env.Polacz(Srodowisko.Baza));
            }
        }

        [Fact]
        public void PasekPostepuPrzeprowadzaPraceDoKonca()
        {
            List<string> kroki = new List<string>();
            // Builds a progress form whose worker gets the item count 3 in ListaObiektow, attaches
            // the given work to DoWork and returns the dialog result.
            Func<Action<WorkerPasek>, DialogResult> uruchom = praca => env.Ui(() =>
            {
                FrmPasekPostepu frm = new FrmPasekPostepu("Test");
                frm.Worker.ListaObiektow.Add(3);
                frm.Worker.DoWork += (s, e) => praca((WorkerPasek)s);
                return frm.ShowDialog();
            }, 60);

            Assert.Equal(DialogResult.OK, uruchom(w =>
            {
                int n = (int)w.ListaObiektow[0];
                for (int i = 1; i <= n; i++)
                {
                    Thread.Sleep(100);
                    // Integer percentages for n = 3 are 33, 66 and 100, ending at 100 on the last
                    // step.
                    w.ReportProgress(i * 100 / n, "Krok " + i);
                    // The lock guards the list because the work runs on the worker's thread while
                    // the test reads it afterwards.
                    lock (kroki) kroki.Add("Krok " + i);
                }
            }));
            Assert.Equal(new[] { "Krok 1", "Krok 2", "Krok 3" }, kroki);

            // An exception thrown inside the work ends the dialog with Abort, and its message must
            // reach a dialog.
            Assert.Equal(DialogResult.Abort, uruchom(w => { throw new Exception("Praca przerwana BLAD-PASKA"); }));
            Assert.Contains(env.Dialogi, d => d.Contains("BLAD-PASKA"));
        }

        [Fact]
        public void PlikUstawienPolaczeniaIHasloWracajaTakieSameJakZapisane()
        {
            // The current settings are kept so that the finally block can write them back over the
            // shared settings file.
            Config zapisany = SaverConfigU.config;
            try
            {
                // Polish letters and the characters :;"<> in the password and database name check
                // that the file stores them without loss.
                Config c = new Config { msServer = "127.0.0.1,1499", msDatabase = "Firma_Ąę", msAutenty = false, msUser = "operator", msPassword = SzyfrHaslaU.ZaKoduj("Hasło:ż;\"<x>") };
                Assert.True(SaverConfigU.SaveToFile(c));
                Config w = new Config();
                Assert.True(SaverConfigU.LoadFromFile(ref w));
                Assert.Equal(new object[] { c.msServer, c.msDatabase, c.msAutenty, c.msUser }, new object[] { w.msServer, w.msDatabase, w.msAutenty, w.msUser });
                Assert.Equal("Hasło:ż;\"<x>", SzyfrHaslaU.OdKoduj(w.msPassword));
                // The saved file must not hold the password in plain text.
                Assert.DoesNotContain("Hasło", File.ReadAllText(SaverConfigU.Plik));

                // the coding hides the text and reads back; anything it did not code reads as empty, without throwing
                Assert.NotEqual("tajne", SzyfrHaslaU.ZaKoduj("tajne"));
                // Different passwords must give different codes.
                Assert.NotEqual(SzyfrHaslaU.ZaKoduj("tajne1"), SzyfrHaslaU.ZaKoduj("tajne2"));
                Assert.Equal("", SzyfrHaslaU.OdKoduj(""));
                // Text that was never coded decodes to an empty string rather than throwing.
                Assert.Equal("", SzyfrHaslaU.OdKoduj("to nie jest kod"));
            }
            finally
            {
                SaverConfigU.SaveToFile(zapisany);
            }
        }
    }
}
