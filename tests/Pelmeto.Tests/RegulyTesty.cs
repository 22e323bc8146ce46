// The rules the program's tasks rest on: placeholders, their checks, recipients, the rules of automatic sending,
// the schedule of checks and the version check.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using DevExpress.XtraRichEdit;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    /// <summary>
    /// Checks the rules the program's sending rests on by running its own code on the shared UI
    /// thread. It covers placeholder filling for one document and for lists, RTF content, template
    /// validation, choice of recipients, automatic sending, the check schedule and the version
    /// check. Results are read back from the status table, the SMTP log and the dialog texts the
    /// environment collects. Collection "S" shares one Srodowisko across the test classes and runs
    /// them one at a time.
    /// </summary>
    [Collection("S")]
    public class RegulyTesty
    {
        readonly Srodowisko env;

        /// <summary>
        /// xUnit builds a new instance for each test, so settings row 1 is reset before every test.
        /// </summary>
        public RegulyTesty(Srodowisko env)
        {
            this.env = env;
            Dane.Przygotuj(env);
        }

        /// <summary>Document rows with the columns the placeholders are read from, as the documents view gives them.</summary>
        static DataTable Faktury()
        {
            // Column names come from Znaczniki.GetZnacz, so the lookups in ZamienDanymi find them.
            // Typed DateTime and decimal columns let the date and number formats apply.
            DataTable dt = new DataTable();
            foreach (eFaktury x in new[] { eFaktury.Nr, eFaktury.Podtytul, eFaktury.Uwagi, eFaktury.Waluta })
                dt.Columns.Add(Znaczniki.GetZnacz(x), typeof(string));
            foreach (eFaktury x in new[] { eFaktury.Data, eFaktury.Termin })
                dt.Columns.Add(Znaczniki.GetZnacz(x), typeof(DateTime));
            foreach (eFaktury x in new[] { eFaktury.KwotaPierwotna, eFaktury.KwotaDoZaplaty })
                dt.Columns.Add(Znaczniki.GetZnacz(x), typeof(decimal));
            dt.Columns.Add(gtU.dok.dok_OdbiorcaId.ToString(), typeof(int));
            return dt;
        }

        /// <summary>
        /// Fixed issue and due dates are used, so the expected texts in the tests can spell them
        /// out.
        /// </summary>
        static DataRow Faktura(DataTable dt, string nr, decimal pierw, decimal doZaplaty, int kh, string uwagi = "")
        {
            DataRow r = dt.NewRow();
            r[Znaczniki.GetZnacz(eFaktury.Nr)] = nr;
            r[Znaczniki.GetZnacz(eFaktury.Data)] = new DateTime(2026, 3, 5);
            r[Znaczniki.GetZnacz(eFaktury.Termin)] = new DateTime(2026, 3, 19);
            r[Znaczniki.GetZnacz(eFaktury.KwotaPierwotna)] = pierw;
            r[Znaczniki.GetZnacz(eFaktury.KwotaDoZaplaty)] = doZaplaty;
            r[Znaczniki.GetZnacz(eFaktury.Podtytul)] = "przelew";
            r[Znaczniki.GetZnacz(eFaktury.Uwagi)] = uwagi;
            r[Znaczniki.GetZnacz(eFaktury.Waluta)] = "PLN";
            r[gtU.dok.dok_OdbiorcaId.ToString()] = kh;
            dt.Rows.Add(r);
            return r;
        }

        /// <summary>Runs on the UI thread as a Polish user's program does.</summary>
        T PoPolsku<T>(Func<T> f)
        {
            // Runs on the UI thread under pl-PL, which gives decimal commas and Polish words. The
            // culture is restored in finally, so later code on the shared thread keeps its
            // culture.
            return env.Ui(() =>
            {
                CultureInfo c = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
                // New RichEditControl instances are created on the UI thread itself before f runs.
                glo.richEdit = new RichEditControl();
                glo.richEdit2 = new RichEditControl();
                try { return f(); }
                finally { Thread.CurrentThread.CurrentCulture = c; }
            });
        }

        [Fact]
        public void ZnacznikiJednegoDokumentu_DaneFormatySlownieBrakujaceINieznane()
        {
            int kh = Dane.Klient(env, "ZNACZ", "znacz@klient.test");
            DataRow dok = Faktura(Faktury(), "FV 12/2026", 1000.40m, 1230.45m, kh);
            StringBuilder log = new StringBuilder();
            string w = PoPolsku(() => Znaczniki.ZamienDanymi(
                "Dla <Kontrahenci - Nazwa> (<Kontrahenci - E-mail>, NIP <Kontrahenci - NIP>): faktura <Dokument - Numer> z <Dokument - Data wystawienia %dd.MM.yyyy>, " +
                "termin <Dokument - Termin płatności>, do zapłaty <Dokument - Kwota do zapłaty %F2%,> <Dokument - Waluta> " +
                "(<Dokument - Kwota do zapłaty %słownie%waluta>), dwa i pół razy <Dokument - Kwota pierwotna *2.5 %F2>. " +
                "<Dokument - Uwagi> <Dokument - Kolor> <Inne - Pole> a \\<to\\> nie znacznik", false, kh, dok, log));
            // Traced values: the amount to pay 1230.45 with %F2 prints as 1230,45. The original
            // amount 1000.40 *2.5 gives 2501,00. A due date with no format prints as yyyy-MM-dd.
            // The empty remarks become "# BRAK #", while an unknown field or table becomes "# NIE
            // ROZPOZNANO #". The escaped \<to\> is left untouched.
            Assert.Equal("Dla Klient ZNACZ (znacz@klient.test, NIP 5260001246): faktura FV 12/2026 z 05.03.2026, termin 2026-03-19, do zapłaty 1230,45 PLN " +
                "(tysiąc dwieście trzydzieści złotych 45/100), dwa i pół razy 2501,00. " +
                "<# BRAK # - Dokument - Uwagi> <# NIE ROZPOZNANO # - Dokument - Kolor> <# NIE ROZPOZNANO # - Inne - Pole> a \\<to\\> nie znacznik", w.TrimEnd());
            // Missing and unrecognised placeholders are also written to the log passed in.
            Assert.Contains("Dokument - Uwagi", log.ToString());
            Assert.Contains("# NIE ROZPOZNANO # - Dokument - Kolor", log.ToString());
        }

        [Fact]
        public void ZnacznikiWTresciRtf_ZamienioneZFormatemIWHtml()
        {
            int kh = Dane.Klient(env, "RTF", "rtf@klient.test");
            DataRow dok = Faktura(Faktury(), "FV 7/2026", 10m, 12.3m, kh);
            string[] w = PoPolsku(() =>
            {
                // True selects RTF content. The placeholder sits inside a {\b } group, so its
                // value must come out bold.
                string rtf = Znaczniki.ZamienDanymi(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0 Faktura {\b <Dokument - Numer>} dla <Kontrahenci - Nazwa>\par}",
                    true, kh, dok, new StringBuilder());
                // Loading the result into a RichEditControl checks that it is still valid RTF,
                // then reads it as plain text and HTML.
                RichEditControl r = new RichEditControl { RtfText = rtf };
                return new[] { rtf, r.Text, r.HtmlText };
            });
            Assert.Contains(@"\b", w[0]);
            Assert.Equal("Faktura FV 7/2026 dla Klient RTF", w[1].Trim());
            Assert.Contains("FV 7/2026", w[2]);
            // HTML export may mark bold as a tag or as a style, so any of the three is accepted.
            Assert.True(w[2].Contains("<b") || w[2].Contains("<strong") || w[2].Contains("bold"), w[2]);
        }

        [Fact]
        public void ZnacznikiListyDokumentow_SumyIBlokPowtorzonyDlaKazdego()
        {
            int kh = Dane.Klient(env, "LISTA", "lista@klient.test");
            DataTable dt = Faktury();
            // Two invoices: the sum to pay is 100 + 200.5 = 300,50. The original sum 90 + 180 with
            // %N0 prints as 270. The part between the list markers is repeated once per document.
            List<DataRow> faktury = new List<DataRow> { Faktura(dt, "FV 1/2026", 90m, 100m, kh), Faktura(dt, "FV 2/2026", 180m, 200.5m, kh) };
            string w = PoPolsku(() => Znaczniki.ZamienDanymi(
                "Razem <Dokument - Suma pozostała do zapłaty %F2%,> <Dokument - Waluta>\r\n<Dokument - Początek listy>\r\n- <Dokument - Numer>: <Dokument - Kwota do zapłaty %F2%,>\r\n" +
                "<Dokument - Koniec listy>\r\nPozdrawiamy <Kontrahenci - Nazwa>, <Dokument - Suma pierwotna %N0>", false, faktury, new StringBuilder()));
            // Blank lines are dropped, so the line breaks around the list markers do not affect
            // the comparison.
            Assert.Equal(new[] { "Razem 300,50 PLN", "- FV 1/2026: 100,00", "- FV 2/2026: 200,50", "Pozdrawiamy Klient LISTA, 270" },
                w.Split('\r', '\n').Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        [Fact]
        public void SprawdzaniePoprawnosciSzablonu()
        {
            // Only the message is compared; an empty message means the template passed.
            Func<string, en.TypSzabl, string> blad = (s, typ) => Znaczniki.SprawdzPoprawnosc(s, typ).Msg;
            Assert.Equal("", blad("Faktura <Dokument - Numer> dla <Kontrahenci - Nazwa> \\<x\\>", en.TypSzabl.DokPojedyn));
            Assert.Equal("", blad("<Dokument - Suma pierwotna> <Dokument - Początek listy><Dokument - Numer><Dokument - Koniec listy>", en.TypSzabl.DokZbiorczo));

            // Index points at the fault. In "ab <> c" the '<' is at position 3; in "x <Dokument -
            // Kolor>" position 14 is where 'Kolor' starts.
            Blad b = Znaczniki.SprawdzPoprawnosc("ab <> c", en.TypSzabl.DokPojedyn);
            Assert.Contains("Pusta wartość znacznika", b.Msg);
            Assert.Equal(3, b.Index);
            b = Znaczniki.SprawdzPoprawnosc("x <Dokument - Kolor>", en.TypSzabl.DokPojedyn);
            Assert.Contains("W tabeli 'Dokument' nie istnieje pole 'Kolor'", b.Msg);
            Assert.Equal(14, b.Index);
            Assert.Contains("Nie istnieje tabela 'Towar'", blad("<Towar - Nazwa>", en.TypSzabl.DokPojedyn));
            // The list markers are fields only in collective templates.
            Assert.Contains("nie istnieje pole 'Początek listy'", blad("<Dokument - Początek listy>", en.TypSzabl.DokPojedyn));
            // In a collective template a document field outside the list fails, though a sum
            // outside it passes, as in the case above.
            Assert.Contains("nie mogą być poza znacznikami", blad("<Dokument - Numer> <Dokument - Początek listy><Dokument - Koniec listy>", en.TypSzabl.DokZbiorczo));
            Assert.Contains("Brak znacznika zamykającego listę", blad("<Dokument - Początek listy> <Dokument - Numer>", en.TypSzabl.DokZbiorczo));
            Assert.Contains("Nie rozpoznano znacznika", blad("a <cokolwiek> b", en.TypSzabl.DokPojedyn));
            // SprawdzKolejZnakowSpec checks only the order of '<' and '>': a '>' before any '<'
            // fails, and so does a second '<' before a '>'.
            Assert.Contains("nie może być pierwszym", Znaczniki.SprawdzKolejZnakowSpec("a > b <").Msg);
            Assert.Contains("musi być znak '>'", Znaczniki.SprawdzKolejZnakowSpec("<a <b>").Msg);
        }

        [Fact]
        public void Odbiorcy_OznaczeniAdresaciAlboPodstawowyPoprawnyAdres()
        {
            // The random suffix keeps the customer symbol unique for each call. The first address
            // given is the primary one.
            Func<string[], int> klient = adresy =>
            {
                int kh = Dane.Klient(env, "ODB" + Guid.NewGuid().ToString("N").Substring(0, 6), null);
                int adr = Convert.ToInt32(env.Sql("SELECT adr_Id FROM adr__Ewid WHERE adr_IdObiektu = @p0", kh));
                for (int i = 0; i < adresy.Length; i++)
                    env.Sql("INSERT INTO adr_Email (am_IdAdres, am_Email, am_Podstawowy) VALUES (@p0, @p1, @p2)", adr, adresy[i], i == 0);
                return kh;
            };
            // The list from the by-customer overload is fed to the other overload, and its entries
            // are trimmed.
            Func<int, List<string>> maile = kh => env.Ui(() => Sfera.PobierzOdbiorce(Sfera.PobierzOdbiorce(kh, en.TypWiad.Email)).Select(a => a.Trim()).ToList());

            // The traced rules: addresses marked "/invoice" win over the primary one, and an
            // invalid marked one is dropped. With none marked, the primary is used. Another suffix
            // is cut off. An invalid primary, or no address at all, gives an empty list.
            Assert.Equal(new[] { "jan@a.test", "ewa@a.test" }, maile(klient(new[] { "biuro@a.test", "jan@a.test/invoice", "zly/invoice", "ewa@a.test/invoice" })));
            Assert.Equal(new[] { "biuro@b.test" }, maile(klient(new[] { "biuro@b.test", "jan@b.test" })));
            Assert.Equal(new[] { "biuro@c.test" }, maile(klient(new[] { "biuro@c.test/ksiegowosc" })));
            Assert.Empty(maile(klient(new[] { "to-nie-adres" })));
            Assert.Empty(maile(klient(new string[0])));

            int tel = Dane.Klient(env, "ODBTEL", null, "+48 601 234 567");
            env.Sql("INSERT INTO tel__Ewid (tel_IdAdresu, tel_Numer) SELECT adr_Id, '600-100-200/invoice' FROM adr__Ewid WHERE adr_IdObiektu = @p0", tel);
            // The marked number loses its dashes, gains the 48 prefix and ends with ';'. The
            // primary number in the next case is normalised the same way but has no ';'.
            Assert.Equal("48600100200;", env.Ui(() => Sfera.PobierzOdbiorce(tel, en.TypWiad.Sms)));
            Assert.Equal("48601234567", env.Ui(() => Sfera.PobierzOdbiorce(Dane.Klient(env, "ODBTEL2", null, "601234567"), en.TypWiad.Sms)));
        }

        /// <summary>
        /// The latest status row of the document, the one with the highest SdId.
        /// </summary>
        int Status(int idDok) { return Convert.ToInt32(env.Sql("SELECT TOP 1 SdStatus FROM Zzzqa_Inv_StatusDok WHERE SdIdDok = @p0 ORDER BY SdId DESC", idDok)); }

        /// <summary>A document changed after it was sent: its new status row is 6.</summary>
        int Zmieniony(string nr, int kh)
        {
            int d = Dane.Dokument(env, nr, 2, 0, kh);
            // Status 5 is set before the remark changes, so the change hits a document already in
            // that state.
            env.Sql("UPDATE Zzzqa_Inv_StatusDok SET SdStatus = 5 WHERE SdIdDok = @p0", d);
            env.Sql("UPDATE dok__Dokument SET dok_UwagiStopka = 'zmiana' WHERE dok_Id = @p0", d);
            return d;
        }

        /// <summary>
        /// Ten days back is past the 7 days set in UsSprLiczbaDniWstecz by Przygotuj, so the check
        /// treats the document as overdue.
        /// </summary>
        void Przeterminuj(int d) { env.Sql("UPDATE Zzzqa_Inv_StatusDok SET SdDataStatusu = @p0 WHERE SdIdDok = @p1", DateTime.Today.AddDays(-10), d); }

        [Fact]
        public void AutomatycznaWysylka_RegulyTerminuCechyKontrahentaIZmienionychDokumentow()
        {
            Dane.KonfigurujFs(env, Dane.Szablon(env, "Reguly mail", "Faktura <Dokument - Numer> REGULY", "Treść"));
            // Type 6 is sent with the print pattern but no template (id 0). Type 2 subtype 1 is
            // switched off.
            env.Sql("UPDATE Zzzqa_Inv_UstawieniaDok SET UdWysylaj = 1, UdWzorzecId = @p0, UdIdSzabl = 0 WHERE UdDokTyp = 6 AND UdDokPodTyp = 0", Dane.Wzorzec);
            env.Sql("UPDATE Zzzqa_Inv_UstawieniaDok SET UdWysylaj = 0 WHERE UdDokTyp = 2 AND UdDokPodTyp = 1");
            // Customers: one with feature 1 and mail, two without the feature, and one with the
            // feature but no mail.
            int zCecha = Dane.Klient(env, "RCECHA", "cecha@klient.test", null, 1), bezCechy = Dane.Klient(env, "RBEZ", "bez@klient.test");
            int bezMaila = Dane.Klient(env, "RBEZMAILA", null, null, 1), bezCechy2 = Dane.Klient(env, "RBEZ2", "bez2@klient.test");
            try
            {
                // send only to customers with feature 1; modified documents are cancelled
                env.Sql("UPDATE Zzzqa_Inv_Ustawienia SET UsSprKhCecha = 1, UsSprKhWysylaj = @p0, UsSprAnulujZmodyf = 1, UsMailBezKopiiUkr = 0, UsMailCopyUkr = 'raporty@firma.test' WHERE UsId = 1", (int)en.Wysylaj.Wysylaj);
                int wyslany = Dane.Dokument(env, "FS 1/REGULY", 2, 0, zCecha), bezCechyDok = Dane.Dokument(env, "FS 2/REGULY", 2, 0, bezCechy);
                int stary = Dane.Dokument(env, "FS 3/REGULY", 2, 0, zCecha), zmieniony = Zmieniony("FS 4/REGULY", zCecha);
                int brakMaila = Dane.Dokument(env, "FS 5/REGULY", 2, 0, bezMaila), bezSzablonu = Dane.Dokument(env, "KFS 6/REGULY", 6, 0, zCecha);
                Przeterminuj(stary);
                env.Ui(() => Srodowisko.Wywolaj(env.Okno, "SprawdzanieDokumentow"), 180);
                // Traced in order: FS 1 has the feature and is sent, while FS 2 lacks the feature.
                // FS 3 is overdue, and FS 4 changed while modified documents are cancelled. FS 5
                // has no mail. KFS 6 has no template, yet a message about it reaches the hidden
                // copy address.
                Assert.Equal("Wyslany Anulowany AnulowanyPrzeterm ZmodyfAnulowany AnulowanyBrakMaila Niewysl",
                    string.Join(" ", new[] { wyslany, bezCechyDok, stary, zmieniony, brakMaila, bezSzablonu }.Select(d => (eStatusDok)Status(d))));
                Assert.Contains("cecha@klient.test", env.CzekajNaMail("FS 1/REGULY REGULY"));
                Assert.Contains("raporty@firma.test", env.CzekajNaMail("KFS 6/REGULY"));
                env.Sql("UPDATE Zzzqa_Inv_StatusDok SET SdStatus = 3 WHERE SdIdDok = @p0", bezSzablonu);

                // do not send to customers with feature 1; modified ones are sent; new ones are asked about, and declined
                env.Sql("UPDATE Zzzqa_Inv_Ustawienia SET UsSprKhWysylaj = @p0, UsSprAnulujZmodyf = 0, UsSprAutoDodane = 0 WHERE UsId = 1", (int)en.Wysylaj.Niewysylaj);
                int zCechaDok = Dane.Dokument(env, "FS 7/REGULY", 2, 0, zCecha), zmienionyWyslany = Zmieniony("FS 8/REGULY", bezCechy);
                int zmienionyStary = Zmieniony("FS 9/REGULY", bezCechy), odrzucony = Dane.Dokument(env, "FS 10/REGULY", 2, 0, bezCechy);
                int niewysylany = Dane.Dokument(env, "FSzal 11/REGULY", 2, 1, bezCechy2);
                Przeterminuj(zmienionyStary);
                env.Odpowiedz = System.Windows.Forms.DialogResult.No;
                env.Ui(() => Srodowisko.Wywolaj(env.Okno, "SprawdzanieDokumentow"), 180);
                // FS 7 has the feature, FS 8 changed and is sent, and FS 9 changed but is overdue.
                // FS 10 is declined after the question. FSzal 11 is subtype 1, whose sending is
                // off.
                Assert.Equal("Anulowany ZmodyfWyslany ZmodyfAnulowanyPrzeterm Anulowany Anulowany",
                    string.Join(" ", new[] { zCechaDok, zmienionyWyslany, zmienionyStary, odrzucony, niewysylany }.Select(d => (eStatusDok)Status(d))));
                Assert.Contains(env.Dialogi, d => d.Contains("Został dodany nowy dokument FS 10/REGULY"));
            }
            finally
            {
                // The fixture outlives this test, so the answer and the type 6 sending are
                // restored here. Row 1 itself is reset by the next constructor.
                env.Odpowiedz = System.Windows.Forms.DialogResult.Yes;
                env.Sql("UPDATE Zzzqa_Inv_UstawieniaDok SET UdWysylaj = 0 WHERE UdDokTyp = 6 AND UdDokPodTyp = 0");
            }
        }

        [Fact]
        public void HarmonogramSprawdzania_InterwalOdGodzinyStartuAlboRazDziennie()
        {
            DateTime jutro = DateTime.Today.AddDays(1);
            // Writes the mode, minutes and start hour, sets the last check, then reads what
            // WyliczNastepneSprawdzanie computed. Only the time part of UsSprStart matters.
            Func<bool, int, int, DateTime, DateTime> nastepne = (coInterwal, minuty, godzina, ostatnie) => env.Ui(() =>
            {
                env.Sql("UPDATE Zzzqa_Inv_Ustawienia SET UsSprCo = @p0, UsSprInterwal = @p1, UsSprStart = @p2 WHERE UsId = 1", coInterwal, minuty, new DateTime(1900, 1, 1, godzina, 0, 0));
                glo.SprOstatnie = ostatnie;
                Srodowisko.Wywolaj(env.Okno, "WyliczNastepneSprawdzanie");
                return glo.SprNastepne;
            });
            try
            {
                // With 90 minutes from 8:00 the slots are 8:00, 9:30, 11:00 and 12:30. A last
                // check at 10:10 gives 11:00, and one exactly at 11:00 moves on to 12:30.
                Assert.Equal(jutro.AddHours(11), nastepne(true, 90, 8, jutro.AddHours(10).AddMinutes(10)));
                Assert.Equal(jutro.AddHours(12.5), nastepne(true, 90, 8, jutro.AddHours(11)));
                // With hourly slots from 22:00 every slot falls on a full hour, so 10:10 again
                // gives 11:00.
                Assert.Equal(jutro.AddHours(11), nastepne(true, 60, 22, jutro.AddHours(10).AddMinutes(10)));
                // Once a day: after 8:00 the next check is tomorrow at 8:00, and before 8:00 it is
                // today at 8:00. An interval of 0 falls back to once a day.
                Assert.Equal(jutro.AddDays(1).AddHours(8), nastepne(false, 90, 8, jutro.AddHours(10)));
                Assert.Equal(jutro.AddHours(8), nastepne(false, 90, 8, jutro.AddHours(7)));
                Assert.Equal(jutro.AddDays(1).AddHours(8), nastepne(true, 0, 8, jutro.AddHours(10)));
            }
            finally
            {
                // Leaves a last check a minute before now in place of the test values.
                env.Ui(() => glo.SprOstatnie = DateTime.Now.AddMinutes(-1));
            }
        }

        [Fact]
        public void SprawdzenieWersji_NowszaBazaZamykaStarszaAktualizowanaPoZgodzie()
        {
            const string baza = "Wersja";
            try
            {
                // A separate database gets fresh tables, so the main one keeps its version.
                env.Ui(() => { env.Polacz(baza); tab.UtworzTabele(); });
                Func<string> wersjaBazy = () => (string)env.TabelaZ(baza, "SELECT UsWersja FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1").Rows[0][0];
                Action<string> ustaw = w => env.SqlZ(baza, "UPDATE Zzzqa_Inv_Ustawienia SET UsWersja = @p0 WHERE UsId = 1", w);
                // Fresh tables carry 1.16.0, which SprawdzWersje accepts.
                Assert.Equal("1.16.0", wersjaBazy());
                Assert.True(env.Ui(() => tab.SprawdzWersje()));

                int n = env.Dialogi.Count;
                // A newer database makes the check fail with a message and no question.
                ustaw("1.16.1");
                Assert.False(env.Ui(() => tab.SprawdzWersje()));
                Assert.Contains("Wersja programu jest starsza od wersji bazy danych", env.Dialogi[n]);

                // An older database is upgraded only when the question is answered Yes. With No
                // the check fails and the version stays 1.15.0.
                ustaw("1.15.0");
                env.Odpowiedz = System.Windows.Forms.DialogResult.No;
                Assert.False(env.Ui(() => tab.SprawdzWersje()));
                Assert.Equal("1.15.0", wersjaBazy());

                env.Odpowiedz = System.Windows.Forms.DialogResult.Yes;
                Assert.True(env.Ui(() => tab.SprawdzWersje()));
                Assert.Equal("1.16.0", wersjaBazy());
            }
            finally
            {
                env.Odpowiedz = System.Windows.Forms.DialogResult.Yes;
                // Points the program back at the main database for the tests that follow.
                env.Ui(() => env.Polacz(Srodowisko.Baza));
            }
        }
    }
}
