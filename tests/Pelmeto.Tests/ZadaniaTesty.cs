// One short test for each task of the program, started the way a user starts it: through FrmMain's
// handlers, its forms and the stand-ins.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    /// <summary>
    /// xUnit puts this class in the collection named "S", so its tests run one after another with
    /// the other classes of that collection and share the Srodowisko instance that the constructor
    /// receives.
    /// </summary>
    [Collection("S")]
    public class ZadaniaTesty
    {
        /// <summary>
        /// The shared environment: the main window (Okno), SQL helpers (Sql, Tabela), the UI-thread
        /// runner (Ui), the list of recorded dialog texts (Dialogi), the form hook (PrzyOknie) and
        /// the mail reader (CzekajNaMail).
        /// </summary>
        readonly Srodowisko env;

        /// <summary>
        /// xUnit builds a new instance for every test, so Dane.Przygotuj runs before each test and
        /// IdZalogowany starts at 1 each time; tests that switch users set it back to 1 in their
        /// finally blocks.
        /// </summary>
        public ZadaniaTesty(Srodowisko env)
        {
            this.env = env;
            Dane.Przygotuj(env);
            glo.IdZalogowany = 1;
        }

        FrmMain Okno { get { return env.Okno; } }
        /// <summary>
        /// Reads a named member of the main window through Srodowisko.Pole; callers that touch
        /// controls wrap it in env.Ui.
        /// </summary>
        T P<T>(string nazwa) { return Srodowisko.Pole<T>(Okno, nazwa); }
        /// <summary>
        /// Runs a window method by name on the UI thread and passes 180 to env.Ui, as the slower
        /// calls in this class do (handlers that open forms, send or print).
        /// </summary>
        object W(string metoda, params object[] a) { return env.Ui(() => Srodowisko.Wywolaj(Okno, metoda, a), 180); }
        /// <summary>
        /// Returns the live DataTable bound to gridMain, so edits to its rows, such as setting
        /// colCheck, act on what the grid shows.
        /// </summary>
        DataTable Siatka() { return env.Ui(() => (DataTable)P<GridPodstawowy>("gridMain").DataSource); }
        /// <summary>
        /// Single throws when the id is missing or listed twice, so a test fails here unless the
        /// view holds the document exactly once.
        /// </summary>
        DataRow Wiersz(int id) { return Siatka().Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Id"]) == id); }
        /// <summary>
        /// Takes the status row with the highest SdId for this document with SdTypDok 1, i.e. the
        /// status written last.
        /// </summary>
        int Status(int idDok) { return Convert.ToInt32(env.Sql("SELECT TOP 1 SdStatus FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0 AND SdTypDok = 1 ORDER BY SdId DESC", idDok)); }

        /// <summary>Shows the documents view and ticks the rows of these documents.</summary>
        void Zaznacz(params int[] id)
        {
            // Setting FlTabl and ticking run in one UI call. Every row's colCheck is assigned,
            // true or false, so ticks left from earlier calls are cleared and only the given ids
            // stay ticked.
            env.Ui(() =>
            {
                Okno.FlTabl = eTabl.Zzzqa_Inv_StatusDok;
                foreach (DataRow r in Siatka().Rows)
                    r["colCheck"] = id.Contains(Convert.ToInt32(r["Id"]));
            });
        }

        [Fact]
        public void Start_TworzyTabeleSprawdzaWersjeIPokazujeStanWPasku()
        {
            // Settings row 1 must carry the version the start-up upgrade writes.
            Assert.Equal("1.16.0", env.Sql("SELECT UsWersja FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1"));
            // OBJECT_ID gives NULL for a missing table, which comes back as DBNull; the table name
            // is passed as the assert message so a failure names it.
            foreach (string tabela in new[] { "Zzzqa_Inv_StatusDok", "Zzzqa_Inv_UstawieniaDok", "Zzzqa_Inv_Szablony", "Zzzqa_Inv_Pamietanie", "Zzzqa_Inv_Uprawnienia", "Zzzqa_Inv_UstawieniaSms", "Zzzqa_Inv_SferaBledy" })
                Assert.False(env.Sql("SELECT OBJECT_ID('" + tabela + "')") is DBNull, tabela);
            // Exactly one FS row with subtype 0 and VAT kind 0 must exist; a second start-up must
            // not add duplicates.
            Assert.Equal(1, Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_UstawieniaDok WHERE UdDokTyp = 2 AND UdDokPodTyp = 0 AND UdRodzajTransakcjiVAT = 0")));
            Assert.True(Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_UstawieniaDok WHERE UdDokNazwa = 'RS - rachunek sprzedaży'")) > 0);
            // the RS rows of the 1.14 step: one for each VAT kind
            Assert.Equal("0 1 2 3 4 5 6", string.Join(" ", env.Tabela("SELECT UdRodzajTransakcjiVAT FROM Zzzqa_Inv_UstawieniaDok WHERE UdDokTyp = @p0 AND UdDokPodTyp = @p1 ORDER BY UdRodzajTransakcjiVAT",
                (int)eTypDok.SprzedazRachunek, (int)eTypPodtypuRachSprzedazy.RachunekSprzedazy).Rows.Cast<DataRow>().Select(r => r[0])));
            Assert.True(Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_SferaBledy")) > 0);
            // The single trial record of type 99; LicencjaITrial deletes it and puts the same row
            // back, so later tests see it again.
            Assert.Equal(1, Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM zst__Ewid WHERE zst_Typ = 99")));
            // Gives the window time to finish its start-up work before the tray icon and the
            // status bar are read.
            env.Pompuj(1200);
            env.Ui(() =>
            {
                // a new database keeps the program in the tray (UsTray defaults to on)
                Assert.True(P<NotifyIcon>("notifyIcon1").Visible);
                Assert.False(Okno.IsDisposed);
                Assert.Contains("1.16", Okno.Text);
                // The status bar names the database in single quotes, e.g. 'Baza' for a database
                // called Baza.
                Assert.Contains("'" + Srodowisko.Baza + "'", P<BarStaticItem>("blblStatus1").Caption);
                // The date label uses the dd-MM-yyyy format.
                Assert.Contains(DateTime.Today.ToString("dd-MM-yyyy"), P<BarStaticItem>("blblDzis").Caption);
                Assert.Equal(eTabl.Zzzqa_Inv_StatusDok, Okno.FlTabl);
                Assert.True(tab.SprawdzWersje());
            });
        }

        [Fact]
        public void LogowanieWymagane_ZleHasloNieWpuszczaAPoprawneLaczySubiektaJakoTenUzytkownik()
        {
            // User 2 gets the password "tajne" encrypted with the same Szyfruj call the login form
            // is expected to check against.
            env.Sql("UPDATE pd_Uzytkownik SET uz_Haslo = @p0 WHERE uz_Id = 2", new InsERT.Dodatki().Szyfruj("tajne"));
            env.Sql("UPDATE Zzzqa_Inv_Ustawienia SET UsLogWymagane = 1 WHERE UsId = 1");
            // krok counts the handler's presses of OK; n is the dialog count before the login, so
            // Dialogi[n] is the first message the login shows.
            int krok = 0, n = env.Dialogi.Count;
            env.PrzyOknie = f =>
            {
                if (!(f is FrmLogowanieInsert)) return;
                TextEdit haslo = Srodowisko.Pole<TextEdit>(f, "txtHaslo");
                // On the second pass the handler waits until the wrong-password message has been
                // recorded, so the right password is typed only after the first attempt was
                // refused.
                if (krok == 1 && env.Dialogi.Count == n) return;
                // krok++ == 0 selects "złe" for the first attempt and "tajne" for every later one.
                haslo.Text = krok++ == 0 ? "złe" : "tajne";
                Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
            };
            FrmLogowanieInsert frm = null;
            // frm is kept so idUzytkownika can be read after ShowDialog returns.
            try { Assert.Equal(DialogResult.OK, env.Ui(() => (frm = new FrmLogowanieInsert("Logowanie", 2)).ShowDialog())); }
            finally { env.PrzyOknie = null; }
            Assert.Contains("Nieprawidłowe hasło", env.Dialogi[n]);
            Assert.Equal(2, frm.idUzytkownika);
            try
            {
                env.Ui(() =>
                {
                    // Open sessions are ended before the user switches, so the operator name is
                    // read from a session started after IdZalogowany became 2; the finally ends
                    // that session and returns to user 1.
                    SferaU.ZakonczWszystkie();
                    glo.IdZalogowany = frm.idUzytkownika;
                    Assert.Equal("Kowal", Sfera.Subiekt.OperatorNazwa);
                });
            }
            finally
            {
                env.Ui(() => { SferaU.ZakonczWszystkie(); glo.IdZalogowany = 1; });
            }
        }

        [Fact]
        public void ParametryPolaczenia_OkZInnaBazaSprawdzaJaIWymagaRestartu()
        {
            // The config starts on the test server and database, with the password encoded by
            // SzyfrHaslaU.ZaKoduj, as FrmStart receives it.
            Config cfg = new Config { msServer = env.Serwer, msDatabase = Srodowisko.Baza, msUser = "sa", msPassword = SzyfrHaslaU.ZaKoduj("x") };
            bool klik = false;
            env.PrzyOknie = f =>
            {
                // klik makes OK be pressed once, even if the hook sees the form again.
                if (!(f is FrmStart) || klik) return;
                klik = true;
                Srodowisko.Pole<TextEdit>(f, "txtBaza").Text = "Druga";
                Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
            };
            try
            {
                FrmStart frs = null;
                Assert.Equal(DialogResult.OK, env.Ui(() => (frs = new FrmStart("Test", cfg, false)).ShowDialog(), 60));
                // Choosing another database asks for a restart and writes the new name into the
                // same Config object.
                Assert.True(frs.Restart);
                Assert.Equal("Druga", cfg.msDatabase);
                // the running program works on, and closes against, its own database until the restart
                Assert.Equal(new object[] { ConnectionState.Open, Srodowisko.Baza }, new object[] { MsSqlU.ConnectState, MsSqlU.Connection.Database });
            }
            finally
            {
                env.PrzyOknie = null;
                // Reconnects to the test database whatever the test did, so later tests use it.
                env.Ui(() => env.Polacz(Srodowisko.Baza));
            }
        }

        [Fact]
        public void Opcje_ZapisaneSaCzytanePrzezHarmonogramIWysylkeMaila()
        {
            // The value is set to 0 first, so the 7 read back later can only come from the options
            // form.
            env.Sql("UPDATE Zzzqa_Inv_Ustawienia SET UsSprLiczbaDniWstecz = 0 WHERE UsId = 1");
            bool klik = false;
            env.PrzyOknie = f =>
            {
                if (!(f is FrmOpcje) || klik) return;
                klik = true;
                // The options form keeps its editors in a dictionary called pola keyed by t.us
                // values; the hook fills them through it, the way a user types.
                Dictionary<t.us, Control> pola = Srodowisko.Pole<Dictionary<t.us, Control>>(f, "pola");
                ((CheckBox)pola[t.us.UsSprCo]).Checked = true;
                // numbers typed into the fields, as a user types them
                pola[t.us.UsSprInterwal].Text = "90";
                pola[t.us.UsSprLiczbaDniWstecz].Text = "7";
                ((DateTimePicker)pola[t.us.UsSprStart]).Value = DateTime.Today.AddHours(8);
                pola[t.us.UsMailEmail].Text = "opcje@firma.test";
                pola[t.us.UsMailName].Text = "Dzial Opcji";
                pola[t.us.UsMailPass].Text = "Hasło poczty";
                // The mail port is the test SMTP server's, so CzekajNaMail can read the message
                // sent later.
                pola[t.us.UsMailPort].Text = env.PortSmtp.ToString();
                Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
            };
            try
            {
                W("ustOpcje_ItemClick");
            }
            finally
            {
                env.PrzyOknie = null;
            }
            Assert.True(klik);
            // The mail password is stored encoded; OdKoduj must give back the exact typed text,
            // Polish letters included.
            Assert.Equal("Hasło poczty", SzyfrHaslaU.OdKoduj((string)env.Sql("SELECT UsMailPass FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1")));
            Assert.Equal(7, Convert.ToInt32(env.Sql("SELECT UsSprLiczbaDniWstecz FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1")));

            // the schedule: steps of 90 minutes from 08:00, the first after now
            DateTime teraz = DateTime.Now, krok = DateTime.Today.AddHours(8);
            // When 08:00 today is still ahead, counting starts at 08:00 yesterday. Example: at
            // 07:00, 16 steps of 90 minutes (24 hours) reach 08:00 today, the expected time; at
            // 10:00 the steps go 08:00, 09:30, 11:00, so 11:00 is expected.
            if (krok > teraz) krok = krok.AddDays(-1);
            while (krok <= teraz) krok = krok.AddMinutes(90);
            Assert.Equal(krok, glo.SprNastepne);

            // the mail goes from the address saved
            env.Ui(() => Sfera.WyslijEmail(MsSqlU.ExeComToDataRow("SELECT * FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1"), new List<string> { "ktos@klient.test" },
                "Temat OPCJE-MAIL", "tresc", false, false, EASendMail.MailPriority.Normal, new List<string>()));
            string m = env.CzekajNaMail("OPCJE-MAIL");
            // Only the From: header line is checked; the recipient address appears elsewhere in
            // the message.
            Assert.Contains("opcje@firma.test", m.Split('\n').First(l => l.StartsWith("From:")));
        }

        [Fact]
        public void KonfiguracjaDokumentow_WierszBezSzablonuZatrzymujeAPoprawnyZapisuje()
        {
            int szablon = Dane.Szablon(env, "Konfiguracja FS", "Faktura", "Treść");
            // The FS row starts with no template, no print pattern and no sending, so ticking
            // sending alone leaves the row invalid.
            env.Sql("UPDATE Zzzqa_Inv_UstawieniaDok SET UdIdSzabl = 0, UdWzorzecId = 0, UdWysylaj = 0 WHERE UdDokTyp = 2 AND UdDokPodTyp = 0");
            // The hook is given the form more than once; krok records which step has been done.
            int krok = 0;
            string bladWiersza = null;
            env.PrzyOknie = f =>
            {
                if (!(f is FrmKonfigDok)) return;
                DataTable dt = (DataTable)Srodowisko.Pole<GridControl>(f, "grid").DataSource;
                DataRow fs = dt.Rows.Cast<DataRow>().First(r => Convert.ToInt32(r[t.Get(t.ud.UdDokTyp)]) == 2 && Convert.ToInt32(r[t.Get(t.ud.UdDokPodTyp)]) == 0
                    && Convert.ToInt32(r[t.Get(t.ud.UdRodzajTransakcjiVAT)]) == 0);
                // Step 0 ticks sending and presses OK; the form must refuse and stay open.
                if (krok == 0)
                {
                    krok = 1;
                    fs[t.Get(t.ud.UdWysylaj)] = true;
                    Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
                }
                else if (krok == 1)
                {
                    krok = 2;
                    // Step 1 reads the column errors the refused save put on both fields, joined
                    // by "|".
                    bladWiersza = fs.GetColumnError(t.Get(t.ud.UdIdSzabl)) + "|" + fs.GetColumnError(t.Get(t.ud.UdWzorzecId));
                    // With the template and the pattern filled in, the next OK must save and
                    // close.
                    fs[t.Get(t.ud.UdIdSzabl)] = szablon;
                    fs[t.Get(t.ud.UdWzorzecId)] = Dane.Wzorzec;
                    Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
                }
            };
            try
            {
                W("bbUstKonfigDok_ItemClick", null, null);
            }
            finally
            {
                env.PrzyOknie = null;
            }
            // krok 2 shows the form was still open after the first OK.
            Assert.Equal(2, krok);
            Assert.Equal("Nie wybrano szablonu wiadomości|Nie wybrano wzorca wydruku", bladWiersza);
            DataRow z = env.Tabela("SELECT UdIdSzabl, UdWzorzecId, UdWysylaj FROM Zzzqa_Inv_UstawieniaDok WHERE UdDokTyp = 2 AND UdDokPodTyp = 0 AND UdRodzajTransakcjiVAT = 0").Rows[0];
            Assert.Equal(new object[] { szablon, Dane.Wzorzec, true }, new object[] { Convert.ToInt32(z[0]), Convert.ToInt32(z[1]), Convert.ToBoolean(z[2]) });

            // a save that fails (the row was deleted meanwhile) keeps the form open
            int usuniety = Dane.Id(env, "INSERT INTO Zzzqa_Inv_UstawieniaDok (UdDokTyp, UdDokPodTyp, UdWzorzecTyp, UdDokNazwa) VALUES (99, 0, 101, 'ZZ usuwany')");
            int bledy = env.Dialogi.Count;
            krok = 0;
            env.PrzyOknie = f =>
            {
                if (!(f is FrmKonfigDok)) return;
                if (krok == 0)
                {
                    krok = 1;
                    DataTable dt = (DataTable)Srodowisko.Pole<GridControl>(f, "grid").DataSource;
                    // Changing the row marks it modified, so the save writes it; the row is then
                    // deleted in the database behind the form, making that save fail.
                    dt.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Id"]) == usuniety)[t.Get(t.ud.UdIdSzabl)] = szablon;
                    env.Sql("DELETE FROM Zzzqa_Inv_UstawieniaDok WHERE UdId = @p0", usuniety);
                    Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
                }
                else if (krok == 1 && env.Dialogi.Count > bledy)
                {
                    krok = 2;
                    Srodowisko.Pole<SimpleButton>(f, "btnCancel").PerformClick();
                }
            };
            try { W("bbUstKonfigDok_ItemClick", null, null); }
            finally { env.PrzyOknie = null; }
            // Reaching step 2 shows the form stayed open after the failed save.
            Assert.Equal(2, krok);
        }

        [Fact]
        public void SzablonyWidokZFiltrem_DodanieZKontrolaZnacznikowIPowielenie()
        {
            Dane.Szablon(env, "Widok SMS", "", "SMS <Dokument - Numer>", 1, 2);
            env.Ui(() =>
            {
                Srodowisko.Wywolaj(Okno, "nbWidSzablonyWiad_LinkClicked", null, null);
                // The filter is set on the UI thread; the grid is read after the call returns.
                P<LookUpEdit>("lookGrid1").EditValue = en.TypWiad.Sms;
            });
            List<string> nazwy = Siatka().Rows.Cast<DataRow>().Select(r => r[t.Get(t.sz.SzNazwa)].ToString()).ToList();
            Assert.Contains("Widok SMS", nazwy);
            Assert.DoesNotContain("Konfiguracja FS", nazwy);
            // The filter is set back to Wszystkie so later grid reads in this class see every
            // template.
            env.Ui(() => P<LookUpEdit>("lookGrid1").EditValue = en.TypWiad.Wszystkie);

            // add: a wrong placeholder keeps the form open, a right one saves
            int krok = 0, bledy = env.Dialogi.Count;
            env.PrzyOknie = f =>
            {
                if (!(f is FrmAddSzablon)) return;
                UsDevEditorRtf tresc = Srodowisko.Pole<UsDevEditorRtf>(f, "txtTresc");
                if (krok == 0)
                {
                    krok = 1;
                    Srodowisko.Pole<TextEdit>(f, "txtNazwa").Text = "Nowy szablon";
                    Srodowisko.Pole<MemoEdit>(f, "txtTemat").Text = "Faktura <Dokument - Numer>";
                    // <Dokument - Kolor> names a field that does not exist; the form reports
                    // 'Kolor' and stays open.
                    tresc.rtf.Text = "Dzień dobry <Dokument - Kolor>";
                    Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
                }
                else if (krok == 1 && env.Dialogi.Count > bledy)
                {
                    krok = 2;
                    tresc.rtf.Text = "Dzień dobry <Kontrahenci - Nazwa>";
                    Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
                }
            };
            try { W("llblDodaj_OpenLink", null, null); }
            finally { env.PrzyOknie = null; }
            // Dialogi[bledy] is the first dialog recorded after this add started.
            Assert.Contains("nie istnieje pole 'Kolor'", env.Dialogi[bledy]);
            DataRow nowy = env.Tabela("SELECT * FROM Zzzqa_Inv_Szablony WHERE SzNazwa = 'Nowy szablon'").Rows[0];
            Assert.Equal("Faktura <Dokument - Numer>", nowy["SzTemat"]);
            // TrimEnd drops trailing whitespace the rich-text editor may leave on the saved text.
            Assert.Equal("Dzień dobry <Kontrahenci - Nazwa>", nowy["SzTresc"].ToString().TrimEnd());

            // duplicate: the same name is refused, another one adds a copy
            krok = 0;
            bledy = env.Dialogi.Count;
            env.PrzyOknie = f =>
            {
                if (!(f is FrmAddSzablon)) return;
                if (krok == 0)
                {
                    krok = 1;
                    Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
                }
                else if (krok == 1 && env.Dialogi.Count > bledy)
                {
                    krok = 2;
                    Srodowisko.Pole<TextEdit>(f, "txtNazwa").Text = "Nowy szablon - kopia";
                    Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
                }
            };
            try
            {
                env.Ui(() =>
                {
                    // The templates view must be shown and the new row focused before
                    // llblPowiel_OpenLink, which duplicates the focused template.
                    Okno.FlTabl = eTabl.Zzzqa_Inv_Szablony;
                    Skup(Convert.ToInt32(nowy["SzId"]));
                });
                W("llblPowiel_OpenLink", null, null);
            }
            finally { env.PrzyOknie = null; }
            Assert.Contains("Już istnieje szablon o nazwie 'Nowy szablon'", env.Dialogi[bledy]);
            DataRow kopia = env.Tabela("SELECT * FROM Zzzqa_Inv_Szablony WHERE SzNazwa = 'Nowy szablon - kopia'").Rows[0];
            // The copy must carry the same subject and body as the source row.
            Assert.Equal(nowy["SzTemat"], kopia["SzTemat"]);
            Assert.Equal(nowy["SzTresc"], kopia["SzTresc"]);
        }

        /// <summary>
        /// Moves the focus of mainView to the row with this Id: the row's index in the bound
        /// DataTable becomes a grid handle through GetRowHandle. Single throws when the id is not
        /// listed. Callers run it inside env.Ui.
        /// </summary>
        void Skup(int id)
        {
            GridView v = P<GridView>("mainView");
            DataTable dt = (DataTable)P<GridPodstawowy>("gridMain").DataSource;
            int i = dt.Rows.IndexOf(dt.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Id"]) == id));
            v.FocusedRowHandle = v.GetRowHandle(i);
        }

        [Fact]
        public void UsuniecieSzablonu_PowiazanySmsZostajeAWolnyZnika()
        {
            int sms = Dane.Szablon(env, "Usun SMS", "", "SMS", 1, 2);
            // The mail template is linked to the SMS template through the last argument, so the
            // SMS template is in use.
            Dane.Szablon(env, "Usun mail", "Temat", "Treść", 1, 1, sms);
            int wolny = Dane.Szablon(env, "Usun wolny", "Temat", "Treść");
            int bledy = env.Dialogi.Count;
            env.Ui(() =>
            {
                Okno.FlTabl = eTabl.Zzzqa_Inv_Szablony;
                // Both deletes run in one UI call; the first must be refused because of the link,
                // the second must remove the free template.
                Skup(sms);
                Srodowisko.Wywolaj(Okno, "llblUsun_OpenLink", null, null);
                Skup(wolny);
                Srodowisko.Wywolaj(Okno, "llblUsun_OpenLink", null, null);
            });
            Assert.Contains("Nie można usunąć szablonu SMS", env.Dialogi[bledy]);
            Assert.Equal(1, Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_Szablony WHERE SzId = @p0", sms)));
            Assert.Equal(0, Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_Szablony WHERE SzId = @p0", wolny)));
        }

        [Fact]
        public void WidokDokumentow_StatusyZapisanePrzezGloWracajaWWidokuHistoriiIFiltrze()
        {
            int kh = Dane.Klient(env, "WIDOK", "widok@klient.test");
            int d1 = Dane.Dokument(env, "FS 1/WIDOK", 2, 0, kh), d2 = Dane.Dokument(env, "FS 2/WIDOK", 2, 0, kh);
            env.Ui(() =>
            {
                // d1 gets a printed status written straight through DodajStatusDok, while d2 gets
                // none.
                glo.DodajStatusDok(d1, 1, eStatusDok.Wydrukowany);
                Okno.FlTabl = eTabl.Zzzqa_Inv_StatusDok;
            });
            Assert.Equal((int)eStatusDok.Wydrukowany, Convert.ToInt32(Wiersz(d1)["Ostatni status"]));
            DataRow w2 = Wiersz(d2);
            // A document with no status row yet shows as Niewysl.
            Assert.Equal((int)eStatusDok.Niewysl, Convert.ToInt32(w2["Ostatni status"]));
            // The status row id is kept to check that the save below changes this row rather than
            // adding another.
            int idStatusu = Convert.ToInt32(w2["Status id"]);
            env.Ui(() =>
            {
                glo.ZapiszStatusDok(w2);
                // The view is reloaded so the grid reads the saved status back from the database.
                Srodowisko.Wywolaj(Okno, "OdswierzWidok", true, true);
            });
            Assert.Equal((int)eStatusDok.Wyslany, Convert.ToInt32(Wiersz(d2)["Ostatni status"]));
            // Same Status id as before: the status of d2 was updated in place.
            Assert.Equal(idStatusu, Convert.ToInt32(Wiersz(d2)["Status id"]));

            // the history of the focused document shows below
            env.Ui(() => { Skup(d2); Skup(d1); });
            DataTable historia = env.Ui(() => (DataTable)P<GridPodstawowy>("gridWiad").DataSource);
            // Sorting the codes makes the check independent of the order of the history rows.
            Assert.Equal(new[] { (int)eStatusDok.Niewysl, (int)eStatusDok.Wydrukowany }, historia.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[t.Get(t.sd.SdStatus)])).OrderBy(x => x));

            // filter by the last status
            env.Ui(() => P<LookUpEdit>("lookGrid2").EditValue = (int)eStatusDok.Wyslany);
            List<int> id = Siatka().Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Id"])).ToList();
            env.Ui(() => P<LookUpEdit>("lookGrid2").EditValue = (int)eStatusDok.Wszystkie);
            Assert.Contains(d2, id);
            Assert.DoesNotContain(d1, id);

            // "select next rows" ticks rows from the clicked one
            env.Ui(() => Srodowisko.Wywolaj(Okno, "llblZaznaczNastepne_OpenLink", new DevExpress.Utils.Menu.DXMenuItem("2", (s, e) => { }) { Tag = 0 }, EventArgs.Empty));
            Assert.Equal(new object[] { true, true }, Siatka().Rows.Cast<DataRow>().Take(2).Select(r => r["colCheck"]));
        }

        [Fact]
        public void DokumentyFinansoweIKontrahenciWWidokach()
        {
            int kh = Dane.Klient(env, "FINANSE", "finanse@klient.test");
            // SCOPE_IDENTITY in the same batch returns the id of the inserted finance document.
            int kp = Convert.ToInt32(env.Sql("INSERT INTO nz__Finanse (nz_Typ, nz_NrPelny, nz_DataPowst, nz_IdKontra, nz_KwotaOderwana) VALUES (17, 'KP 5/2026', @p0, @p1, 150); " +
                "SELECT CAST(SCOPE_IDENTITY() AS int)", DateTime.Today, kh));
            env.Ui(() => Srodowisko.Wywolaj(Okno, "nbWidDokFinansowe_LinkClicked", null, null));
            DataRow w = Wiersz(kp);
            // The number column is named by Znaczniki.GetZnacz for eFaktury.Nr, not by a fixed
            // string.
            Assert.Equal("KP 5/2026", w[Znaczniki.GetZnacz(eFaktury.Nr)]);
            Assert.Equal((int)eStatusDok.Niewysl, Convert.ToInt32(w["Ostatni status"]));

            env.Ui(() => Srodowisko.Wywolaj(Okno, "nbWidKontrahenci_LinkClicked", null, null));
            // Any row with "FINANSE" in any column counts, so the check does not depend on the
            // column layout.
            Assert.Contains(Siatka().Rows.Cast<DataRow>(), r => r.ItemArray.Contains("FINANSE"));
        }

        [Fact]
        public void WyslanieZaznaczonych_PdfZSubiektaMailSmsStatusILog()
        {
            // The SMS template is linked to the mail template, and KonfigurujFs makes that mail
            // template the one used for FS, so one send produces both a mail and an SMS.
            int sms = Dane.Szablon(env, "Wysylka SMS", "", "Faktura <Dokument - Numer> SMS-WYSYLKA", 1, 2);
            Dane.KonfigurujFs(env, Dane.Szablon(env, "Wysylka mail", "Faktura <Dokument - Numer> WYSYLKA-ZAZN", "Dzień dobry <Kontrahenci - Nazwa>", 1, 1, sms));
            Dane.OperatorSms(env);
            // The client has a phone number as well as an e-mail address, so the SMS can be sent.
            int d = Dane.Dokument(env, "FS 10/WYSYLKA", 2, 0, Dane.Klient(env, "WYSYLKA", "wysylka@klient.test", "601 100 200"));
            // One second earlier than now, so a log file written in the same second still passes
            // the >= check.
            DateTime start = DateTime.Now.AddSeconds(-1);
            Zaznacz(d);
            W("llblWyslijZaznacz_OpenLink", null, null);

            string m = env.CzekajNaMail("WYSYLKA-ZAZN");
            Assert.Contains("Faktura FS 10/WYSYLKA", m);
            Assert.Contains("recip: wysylka@klient.test", m);
            // The PDF name is built from the client name and the document number: "FS 10/WYSYLKA"
            // becomes "FS_10-WYSYLKA", spaces replaced by underscores and the slash by a dash.
            Assert.Contains("WYSYLKA_FS_10-WYSYLKA.pdf", m);
            Assert.Equal((int)eStatusDok.Wyslany, Status(d));
            DataRow st = env.Tabela("SELECT SdSmsOperator, SdSmsId FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0 AND SdStatus = 5", d).Rows[0];
            Assert.Equal(1, Convert.ToInt32(st[0]));
            // The SMS log line starts with the SMS id and a tab; the number "601 100 200" must
            // appear with its spaces removed and 48 in front.
            Assert.Contains("48601100200", File.ReadAllLines(Path.Combine(env.Temp, "sms", "sms.txt")).Single(l => l.StartsWith(st[1] + "\t")));
            // Takes the newest sending log written since start.
            string log = Directory.GetFiles(LogiU.Katalog, "*WysylanieDokumentow.txt").Where(f => File.GetLastWriteTime(f) >= start).OrderBy(f => f).Last();
            Assert.Contains("Wysłano dokumentów: 1 z 1", File.ReadAllText(log));

            // a print to PDF that fails (the document was deleted meanwhile) gives the workstation its print pattern back
            env.Sql("INSERT INTO wy_WzorzecDomyslny (wzd_TypDokumentu, wzd_Stanowisko, wzd_IdWzorca) SELECT UdWzorzecTyp, @p0, 7 FROM Zzzqa_Inv_UstawieniaDok " +
                "WHERE UdDokTyp = 2 AND UdDokPodTyp = 0 AND UdRodzajTransakcjiVAT = 0", Environment.MachineName);
            try
            {
                d = Dane.Dokument(env, "FS 15/USUNIETY", 2, 0, Dane.Klient(env, "USUNIETY", "usuniety@klient.test"));
                Zaznacz(d);
                env.Sql("DELETE FROM dok__Dokument WHERE dok_Id = @p0", d);
                W("llblWyslijZaznacz_OpenLink", null, null);
                Assert.Equal(7, Convert.ToInt32(env.Sql("SELECT wzd_IdWzorca FROM wy_WzorzecDomyslny WHERE wzd_Stanowisko = @p0", Environment.MachineName)));
            }
            finally
            {
                // The inserted pattern is removed even when the test fails, so later prints use
                // the usual pattern.
                env.Sql("DELETE FROM wy_WzorzecDomyslny WHERE wzd_Stanowisko = @p0", Environment.MachineName);
            }
        }

        [Fact]
        public void DrukowanieIAnulowanieZaznaczonych()
        {
            int kh = Dane.Klient(env, "DRUK", "druk@klient.test");
            int druk = Dane.Dokument(env, "FS 11/DRUK", 2, 0, kh), anul = Dane.Dokument(env, "FS 12/ANUL", 2, 0, kh);
            Zaznacz(druk);
            W("llblDrukujZaznaczone_OpenLink", null, null);
            Assert.Equal((int)eStatusDok.Wydrukowany, Status(druk));
            // The printed PDF must lie in the druk folder and contain the document number in its
            // text.
            Assert.Contains(Directory.GetFiles(Path.Combine(env.Temp, "druk"), "FS 11*.pdf"), f => Dane.TekstPdf(f).Contains("FS 11/DRUK"));

            Zaznacz(anul);
            W("llblAnulujWysylke_OpenLink", null, null);
            Assert.Equal((int)eStatusDok.Anulowany, Status(anul));
        }

        [Fact]
        public void AktualizacjaStatusowSms()
        {
            // A real send through SmsU yields an id and a first status, which are then put on the
            // document's status row.
            SmsU.SmsIdent sms = SmsU.WyslijSms(SmsU.OperatorSms.SMSAPI, SmsU.FormatNumerow.FormatKrajowy2, "login", "", "601200300", "Status SMS", "", "");
            Dane.OperatorSms(env);
            int d = Dane.Dokument(env, "FS 13/SMS", 2, 0, Dane.Klient(env, "SMSSTATUS", "sms@klient.test"));
            env.Sql("UPDATE Zzzqa_Inv_StatusDok SET SdSmsOperator = 1, SdSmsId = @p0, SdSmsStatus = @p1 WHERE SdIdDok = @p2", sms.Id, sms.Status, d);
            Thread.Sleep(3200);
            // The update asks for the state of that id and writes it into SdSmsStatus.
            W("llblAktualizujSms_OpenLink", null, null);
            Assert.Equal("DELIVERED", env.Sql("SELECT SdSmsStatus FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0", d));
        }

        [Fact]
        public void AutomatycznaWysylka_WlaczonaWysylaNowyDokumentGdyNadejdzieCzas()
        {
            Dane.KonfigurujFs(env, Dane.Szablon(env, "Auto mail", "Faktura <Dokument - Numer> AUTO-WYSYLKA", "Treść"));
            int d = Dane.Dokument(env, "FS 14/AUTO", 2, 0, Dane.Klient(env, "AUTO", "auto@klient.test"));
            BarCheckItem aktywny = P<BarCheckItem>("checkAktywny");
            try
            {
                env.Ui(() =>
                {
                    aktywny.Checked = true;
                    // Setting Checked does not run the handler here, so it is called by hand with
                    // the same item.
                    Srodowisko.Wywolaj(Okno, "checkAktywny_CheckedChanged", aktywny, null);
                });
                Assert.True(Convert.ToBoolean(env.Sql("SELECT UsSprAktywny FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1")));
                Assert.True(glo.SprNastepne > DateTime.Now);
                env.Ui(() =>
                {
                    // the time of the next check has come
                    glo.SprOstatnie = DateTime.Now.AddMinutes(-5);
                    glo.SprNastepne = DateTime.Now.AddSeconds(-1);
                    Srodowisko.Wywolaj(Okno, "timerSprawdzanie_Tick", P<System.Windows.Forms.Timer>("timerSprawdzanie"), EventArgs.Empty);
                }, 180);
                Assert.Contains("recip: auto@klient.test", env.CzekajNaMail("FS 14/AUTO AUTO-WYSYLKA"));
                Assert.Equal((int)eStatusDok.Wyslany, Status(d));
                // After the check the next one must be scheduled in the future.
                Assert.True(glo.SprNastepne > DateTime.Now);

                // a check that fails on a database error still schedules the next one
                env.Sql("DROP TABLE kh_CechaKh");
                try
                {
                    env.Ui(() =>
                    {
                        glo.SprOstatnie = DateTime.Now.AddMinutes(-5);
                        glo.SprNastepne = DateTime.Now.AddSeconds(-1);
                        Srodowisko.Wywolaj(Okno, "timerSprawdzanie_Tick", P<System.Windows.Forms.Timer>("timerSprawdzanie"), EventArgs.Empty);
                    }, 180);
                    // Even after the failure the next check comes after the last one.
                    Assert.True(glo.SprNastepne > glo.SprOstatnie);
                }
                finally
                {
                    // The table is recreated with its two columns and key, so later tests find it
                    // again.
                    env.Sql("CREATE TABLE kh_CechaKh (ck_IdCecha int NOT NULL, ck_IdKhnt int NOT NULL, PRIMARY KEY (ck_IdCecha, ck_IdKhnt))");
                }
            }
            finally
            {
                env.Ui(() =>
                {
                    // Auto-sending is switched off again, so the timer does not send during later
                    // tests.
                    aktywny.Checked = false;
                    Srodowisko.Wywolaj(Okno, "checkAktywny_CheckedChanged", aktywny, null);
                });
            }
        }

        [Fact]
        public void Uprawnienia_NadaneTylkoTemuUzytkownikowiAUzytkownik1MaWszystkie()
        {
            // The staff view lists user 2 but not user 1.
            env.Ui(() => Srodowisko.Wywolaj(Okno, "nbUstPersonel_LinkClicked", null, null));
            Assert.Contains(Siatka().Rows.Cast<DataRow>(), r => Convert.ToInt32(r["Id"]) == 2);
            Assert.DoesNotContain(Siatka().Rows.Cast<DataRow>(), r => Convert.ToInt32(r["Id"]) == 1);
            // user 2 gets only the right to delete templates, user 3 none (both saved through the rights form)
            Action<int, en.Uprawnienia[]> zapisz = (uz, prawa) =>
            {
                env.PrzyOknie = f =>
                {
                    if (!(f is FrmUprawnienia)) return;
                    foreach (DataRow r in ((DataTable)Srodowisko.Pole<GridPodstawowy>(f, "grid").DataSource).Rows)
                        r["colCheck"] = prawa.Contains((en.Uprawnienia)Convert.ToInt32(r["Moduł"]));
                    Srodowisko.Pole<SimpleButton>(f, "btnOk").PerformClick();
                };
                try { Assert.Equal(DialogResult.OK, env.Ui(() => new FrmUprawnienia(uz).ShowDialog())); }
                finally { env.PrzyOknie = null; }
            };
            zapisz(2, new[] { en.Uprawnienia.SzablonyUsun });
            zapisz(3, new en.Uprawnienia[0]);
            try
            {
                // Sets the logged-in user and reads one right on the UI thread, in one call.
                Func<int, en.Uprawnienia, bool> ma = (uz, u) => env.Ui(() => { glo.IdZalogowany = uz; return glo.GetUprawnienie(u); });
                Assert.True(ma(2, en.Uprawnienia.SzablonyUsun));
                Assert.False(ma(2, en.Uprawnienia.SzablonyDodaj));
                Assert.False(ma(3, en.Uprawnienia.SzablonyUsun));
                // User 1 has no rights saved by this test, yet must have every right.
                Assert.True(ma(1, en.Uprawnienia.SzablonyDodaj));
                Assert.True(ma(1, en.Uprawnienia.Autowysylka));
            }
            finally { glo.IdZalogowany = 1; }
        }

        [Fact]
        public void LogowanieDoSubiektaIWylogowaniePokazujeStanWPasku()
        {
            BarStaticItem stan = P<BarStaticItem>("blblStatusSubiekt");
            // Logging out first makes the login start from the disconnected state.
            W("bbUstWylogSub_ItemClick", null, null);
            Assert.Equal("Rozłączony z Subiektem GT", env.Ui(() => stan.Caption));
            W("bbUstZalogSub_ItemClick", null, null);
            Assert.Equal("Użytkownik 'Szef' połączony z podmiotem 'Firma Testowa Sp. z o.o.' Subiekta GT", env.Ui(() => stan.Caption));

            // no operator in the settings: not connected, and the user is told
            int bledy = env.Dialogi.Count;
            // The operator login is blanked, so the next login attempt has no user name to use.
            env.Sql("UPDATE Zzzqa_Inv_Ustawienia SET UsSubLogin = '' WHERE UsId = 1");
            W("bbUstWylogSub_ItemClick", null, null);
            W("bbUstZalogSub_ItemClick", null, null);
            Assert.Equal("Rozłączony z Subiektem GT", env.Ui(() => stan.Caption));
            // Skip(bledy) limits the search to dialogs recorded after this step.
            Assert.Contains(env.Dialogi.Skip(bledy), d => d.Contains("Brak w ustawieniach nazwy użytkownika"));
        }

        [Fact]
        public void OProgramiePokazujeStanLicencji()
        {
            string tekst = null;
            env.PrzyOknie = f =>
            {
                // The hook reads the form once, then closes it so the call to W returns.
                if (!(f is FrmOprogramie) || tekst != null) return;
                // The text of every control on the form, nested ones included, is joined and
                // searched as a whole.
                tekst = string.Join(" ", Wszystkie(f).Select(c => c.Text));
                f.Close();
            };
            try { W("bbPomOprogramie_ItemClick", null, null); }
            finally { env.PrzyOknie = null; }
            Assert.Contains("Brak licencji", tekst);
        }

        /// <summary>
        /// Returns the control itself, then every child depth first, by recursion through Controls.
        /// </summary>
        static IEnumerable<Control> Wszystkie(Control c)
        {
            return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(Wszystkie));
        }

        [Fact]
        public void LicencjaITrial_BezOkresuProbnegoIZKluczemBlednymProgramUpomina()
        {
            // The trial rows are saved before the test deletes them, so the finally can restore
            // them.
            DataTable trial = env.Tabela("SELECT * FROM zst__Ewid WHERE zst_Typ = 99");
            // Reminders are counted as recorded dialogs starting with "FrmInfo".
            Func<int> upomnienia = () => env.Dialogi.Count(d => d.StartsWith("FrmInfo"));
            int przed = upomnienia();
            // a valid trial period: no reminder
            W("tim_t_Tick", new System.Windows.Forms.Timer(), EventArgs.Empty);
            env.Pompuj(6500);
            Assert.Equal(przed, upomnienia());
            try
            {
                env.Sql("DELETE FROM zst__Ewid WHERE zst_Typ = 99");
                W("tim_t_Tick", new System.Windows.Forms.Timer(), EventArgs.Empty);
                // The tick is given a timer whose Tag holds a wrong key, "nie-klucz".
                W("t_Tick3", new System.Windows.Forms.Timer { Tag = "nie-klucz" }, EventArgs.Empty);
                env.Pompuj(6500);
                // Both ticks must add a reminder; the message shows how many came.
                Assert.True(upomnienia() >= przed + 2, "reminders: " + (upomnienia() - przed));
            }
            finally
            {
                // Only the first saved row is put back, with its own zst_Id.
                DataRow r = trial.Rows[0];
                env.Sql("DELETE FROM zst__Ewid WHERE zst_Typ = 99");
                env.Sql("INSERT INTO zst__Ewid (zst_Id, zst_Nazwa, zst_Opis, zst_Typ, zst_ProgFlagi, zst_User, zst_Tresc) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    r["zst_Id"], r["zst_Nazwa"], r["zst_Opis"], r["zst_Typ"], r["zst_ProgFlagi"], r["zst_User"], r["zst_Tresc"]);
            }
        }
    }
}
