// Test data in the stand-in's database: the settings the tests start from, Subiekt's users, customers,
// documents and message templates; and the text of a PDF.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace Pelmeto.Tests
{
    /// <summary>
    /// Fills the test database with the rows the tests rely on and gives builders for more.
    /// Przygotuj resets settings row 1 on every call, but inserts the fixed-id users, company,
    /// print pattern and customer feature only on its first call in the process. Klient, Dokument
    /// and Szablon insert rows and return their identity values through Id, which the tests then
    /// pass back into KonfigurujFs, Dokument or their own SQL. TekstPdf turns a PDF file into
    /// searchable text by adding the inflated contents of its compressed streams.
    /// </summary>
    static class Dane
    {
        /// <summary>
        /// Static, so it stays set for the rest of the run once the fixed-id rows exist. Later
        /// calls only reset the settings.
        /// </summary>
        static bool slowniki;
        /// <summary>
        /// Must equal the wzw_Id inserted in Przygotuj, because KonfigurujFs and the tests write it
        /// into the per-document settings.
        /// </summary>
        public const int Wzorzec = 1;

        /// <summary>Settings row 1 as the tests start from it: mail to the test SMTP server, Subiekt's operator, no log window.</summary>
        public static void Przygotuj(Srodowisko env)
        {
            // Runs before the guard, so every call starts from the same settings. The port comes
            // from the environment, so mail goes to its local SMTP server.
            env.Sql("UPDATE Zzzqa_Inv_Ustawienia SET UsLogiNieOtwPliku = 1, UsLogiTylkoBledy = 0, UsMailSMTP = '127.0.0.1', UsMailPort = @p0, UsMailSsl = 0, " +
                "UsMailUser = '', UsMailPass = '', UsMailEmail = 'biuro@firma.test', UsMailName = 'Firma Testowa', UsMailBezKopii = 1, UsMailBezKopiiUkr = 1, " +
                "UsSubLogin = 'Szef', UsSubHaslo = '', UsLogWymagane = 0, UsZalaczniki = 0, UsSmsOperator = 0, UsSprAutoDodane = 1, UsSprAutoZmodyf = 1, " +
                "UsSprAnulujZmodyf = 0, UsSprLiczbaDniWstecz = 7, UsSprKhCecha = 0, UsSprKhWysylaj = 0 WHERE UsId = 1", env.PortSmtp);
            // Each insert below uses explicit ids, so the guard keeps them from being inserted
            // twice.
            if (slowniki) return;
            slowniki = true;
            // 'Szef' is the login set in UsSubLogin above.
            env.Sql("INSERT INTO pd_Uzytkownik (uz_Id, uz_Identyfikator, uz_Nazwisko, uz_Imie) VALUES (1, 'Szef', 'Nowak', 'Jan')");
            env.Sql("INSERT INTO pd_Uzytkownik (uz_Id, uz_Identyfikator, uz_Nazwisko, uz_Imie) VALUES (2, 'Kowal', 'Kowalski', 'Adam')");
            // The NIP matches the one Klient writes into each customer address.
            env.Sql("INSERT INTO pd_Podmiot (pd_Id, pd_Nazwa, pd_NIP) VALUES (1, 'Firma Testowa Sp. z o.o.', '5260001246')");
            env.Sql("INSERT INTO wy_Wzorzec (wzw_Id, wzw_Typ, wzw_Nazwa) VALUES (@p0, 101, 'Faktura VAT')", Wzorzec);
            // Feature id 1 is the value the tests pass as cecha to Klient.
            env.Sql("INSERT INTO sl_CechaKh (ckh_Id, ckh_Nazwa) VALUES (1, 'E-faktura')");
        }

        /// <summary>
        /// Creates a customer and its type 1 address linked to it. The e-mail, phone and feature
        /// rows are added only when they are given. The full name becomes "Klient " + symbol, so
        /// "ZNACZ" gives "Klient ZNACZ".
        /// </summary>
        public static int Klient(Srodowisko env, string symbol, string email, string tel = null, int cecha = 0)
        {
            int kh = Id(env, "INSERT INTO kh__Kontrahent (kh_Symbol) VALUES (@p0)", symbol);
            int adr = Id(env, "INSERT INTO adr__Ewid (adr_IdObiektu, adr_TypAdresu, adr_NazwaPelna, adr_Adres, adr_Kod, adr_Miejscowosc, adr_NIP, adr_Telefon) " +
                "VALUES (@p0, 1, @p1, 'ul. Długa 5', '00-950', 'Warszawa', '5260001246', '')", kh, "Klient " + symbol);
            // A null email leaves the customer with no e-mail row at all, which is how the tests
            // build a customer without mail.
            if (email != null) env.Sql("INSERT INTO adr_Email (am_IdAdres, am_Email, am_Podstawowy) VALUES (@p0, @p1, 1)", adr, email);
            if (tel != null) env.Sql("INSERT INTO tel__Ewid (tel_IdAdresu, tel_Numer, tel_Podstawowy) VALUES (@p0, @p1, 1)", adr, tel);
            if (cecha != 0) env.Sql("INSERT INTO kh_CechaKh (ck_IdCecha, ck_IdKhnt) VALUES (@p0, @p1)", cecha, kh);
            return kh;
        }

        /// <summary>A sales invoice (or another type) of today; the program's trigger gives it status 2.</summary>
        public static int Dokument(Srodowisko env, string nr, int typ, int podtyp, int kh, decimal brutto = 1230.45m)
        {
            // Gross and amount to pay both bind to @p7, and the due date is 14 days after today.
            // Net is gross / 1.23 rounded to 2 places: 1230.45 gives 1000.37.
            return Id(env, "INSERT INTO dok__Dokument (dok_Typ, dok_Podtyp, dok_NrPelnyOryg, dok_DataWyst, dok_Termin, dok_OdbiorcaId, dok_IdMagazynu, " +
                "dok_WartNetto, dok_WartBrutto, dok_DoZaplaty, dok_PlatTermin, dok_UwagiStopka) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 1, @p6, @p7, @p7, 'przelew', '')",
                typ, podtyp, nr, DateTime.Today, DateTime.Today.AddDays(14), kh, Math.Round(brutto / 1.23m, 2), brutto);
        }

        /// <summary>A message template; SzTypSzabl 1: one document a message, 2: collective.</summary>
        public static int Szablon(Srodowisko env, string nazwa, string temat, string tresc, int typSzabl = 1, int typWiad = 1, int idSms = 0)
        {
            // The priority, read confirmation and HTML flags are always 0. typSzabl defaults to
            // one document per message.
            return Id(env, "INSERT INTO Zzzqa_Inv_Szablony (SzNazwa, SzTemat, SzTresc, SzPriorytet, SzPotwOdcz, SzIsHtml, SzTypSzabl, SzTypWiad, SzIdSzablSms) " +
                "VALUES (@p0, @p1, @p2, 0, 0, 0, @p3, @p4, @p5)", nazwa, temat, tresc, typSzabl, typWiad, idSms);
        }

        /// <summary>Sales invoices (type 2, subtype 0) are sent with this template and the print pattern.</summary>
        public static void KonfigurujFs(Srodowisko env, int idSzabl, bool wysylaj = true)
        {
            // Passing the bool binds it as a bit parameter.
            env.Sql("UPDATE Zzzqa_Inv_UstawieniaDok SET UdIdSzabl = @p0, UdWzorzecId = @p1, UdWysylaj = @p2 WHERE UdDokTyp = 2 AND UdDokPodTyp = 0", idSzabl, Wzorzec, wysylaj);
        }

        /// <summary>The SMS operator as FrmOpcje saves it: in settings row 1 and in Zzzqa_Inv_UstawieniaSms.</summary>
        public static void OperatorSms(Srodowisko env)
        {
            env.Sql("UPDATE Zzzqa_Inv_Ustawienia SET UsSmsOperator = 1, UsSmsLogin = 'login', UsSmsHaslo = '', UsSmsPoleod = 'Firma', UsSmsApiId = '' WHERE UsId = 1");
            // Inserts only when operator 1 has no row yet, so repeated calls leave a single row.
            if (Convert.ToInt32(env.Sql("SELECT COUNT(*) FROM Zzzqa_Inv_UstawieniaSms WHERE SmsIdOperatora = 1")) == 0)
                env.Sql("INSERT INTO Zzzqa_Inv_UstawieniaSms (SmsIdOperatora, SmsLogin, SmsHaslo, SmsPoleOd, SmsApiId) VALUES (1, 'login', '', 'Firma', '')");
        }

        /// <summary>Runs the insert and returns the identity it made.</summary>
        public static int Id(Srodowisko env, string insert, params object[] p)
        {
            // The identity query runs in the same batch and scope as the insert, so ExecuteScalar
            // returns the id this insert made.
            return Convert.ToInt32(env.Sql(insert + "; SELECT CAST(SCOPE_IDENTITY() AS int)", p));
        }

        /// <summary>The file's text with its compressed streams inflated.</summary>
        public static string TekstPdf(string plik)
        {
            byte[] b = File.ReadAllBytes(plik);
            // Code page 28591 maps each byte to exactly one char. Because of that, match positions
            // in s are also byte offsets into b.
            string s = Encoding.GetEncoding(28591).GetString(b);
            StringBuilder sb = new StringBuilder(s);
            // Every match is tried. A stream that is not deflate data throws, and the catch below
            // ignores it.
            foreach (Match m in Regex.Matches(s, "stream\r?\n"))
            {
                try
                {
                    // Starts past the keyword, its line end and 2 more bytes: the zlib header,
                    // which DeflateStream does not read. The decoder stops at the last deflate
                    // block, so bytes after it are not read.
                    using (MemoryStream ms = new MemoryStream(b, m.Index + m.Length + 2, b.Length - m.Index - m.Length - 2))
                    using (DeflateStream d = new DeflateStream(ms, CompressionMode.Decompress))
                    using (StreamReader r = new StreamReader(d, Encoding.GetEncoding(28591)))
                        sb.Append(r.ReadToEnd());
                }
                catch { }
            }
            // The original text stays first, with each inflated stream appended after it.
            return sb.ToString();
        }
    }
}
