// Stand-in for Subiekt GT and its Sfera API: the loaded documents (SuDokument, FinDokument) and their
// printing. No printer here: a print goes as a PDF into the print folder (%SUBIEKT_DRUK%, else
// %TEMP%/druk); the PDF is written by hand (PDF 1.4, Helvetica, Polish letters folded to ASCII).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace InsERT
{
    /// <summary>How DrukujWgUstawien prints.</summary>
    public class UstawieniaWydruku
    {
        public bool DrukarkaDomyslSysOp { get; set; }
        public string Drukarka { get; set; }
        public int WzorzecWydruku { get; set; }
        public int IloscKopii { get; set; }
    }

    /// <summary>What the trade and the financial document share: the row, its print and its PDF.</summary>
    public abstract class DokumentGT
    {
        internal readonly Subiekt s;
        internal readonly DataRow row;
        internal DokumentGT(Subiekt s, DataRow row) { this.s = s; this.row = row; }

        internal abstract string Numer { get; }
        internal abstract List<string> Linie();

        internal string Tekst(string kolumna) { return row[kolumna] == DBNull.Value ? "" : row[kolumna].ToString(); }
        internal string Data(string kolumna) { return row[kolumna] == DBNull.Value ? "" : ((DateTime)row[kolumna]).ToString("yyyy-MM-dd"); }
        internal string Kwota(string kolumna, string waluta)
        {
            return (row[kolumna] == DBNull.Value ? 0m : Convert.ToDecimal(row[kolumna])).ToString("0.00", CultureInfo.InvariantCulture) + " " + Tekst(waluta);
        }
        internal string Kontrahent() { return Tekst("adr_NazwaPelna") + " (" + Tekst("kh_Symbol") + ")"; }

        /// <summary>Writes the document to a file; PDF is the only type.</summary>
        public void DrukujDoPliku(string plik, TypPlikuEnum typ)
        {
            File.WriteAllBytes(Sciezka(plik), Pdf(new List<List<string>> { Linie() }));
        }

        /// <summary>Prints with the printer, pattern and copies asked: one page per copy in a file of the print folder.</summary>
        public void DrukujWgUstawien(UstawieniaWydruku uw)
        {
            int kopie = Math.Max(1, uw.IloscKopii);
            var strony = new List<List<string>>();
            for (int i = 1; i <= kopie; i++)
            {
                List<string> l = Linie();
                l.Add("");
                // The pattern number and printer name are only written as text on each page. In
                // this stub no print pattern is applied and nothing reaches a printer, unlike
                // Subiekt GT, whose print uses the chosen pattern and printer.
                l.Add("Wzorzec wydruku: " + uw.WzorzecWydruku + ", drukarka: " + (uw.DrukarkaDomyslSysOp || string.IsNullOrEmpty(uw.Drukarka) ? "domyslna" : uw.Drukarka));
                l.Add("Kopia " + i + " z " + kopie);
                strony.Add(l);
            }
            string katalog = Environment.GetEnvironmentVariable("SUBIEKT_DRUK");
            if (string.IsNullOrEmpty(katalog)) katalog = Path.Combine(Path.GetTempPath(), "druk");
            Directory.CreateDirectory(katalog);
            string nazwa = Path.Combine(katalog, string.Join("_", Numer.Split(Path.GetInvalidFileNameChars())) + "_w" + uw.WzorzecWydruku + "_k" + kopie);
            string plik = nazwa + ".pdf";
            for (int n = 2; File.Exists(plik); n++) plik = nazwa + "_" + n + ".pdf";
            File.WriteAllBytes(plik, Pdf(strony));
        }

        /// <summary>
        /// Empty here, so the document object stays usable after it is called. In Sfera, Zamknij
        /// closes the loaded document.
        /// </summary>
        public void Zamknij() { }

        internal static string Sciezka(string plik) { return Path.DirectorySeparatorChar == '/' ? plik.Replace('\\', '/') : plik; }

        /// <summary>A PDF 1.4 file of text pages.</summary>
        internal static byte[] Pdf(List<List<string>> strony)
        {
            var obiekty = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null,
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kidy = new StringBuilder();
            foreach (List<string> linie in strony)
            {
                var t = new StringBuilder("BT /F1 12 Tf 16 TL 50 790 Td");
                foreach (string l in linie) t.Append(" (").Append(Ascii(l)).Append(") Tj T*");
                t.Append(" ET");
                kidy.Append(obiekty.Count + 1).Append(" 0 R ");
                obiekty.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (obiekty.Count + 2) + " 0 R >>");
                obiekty.Add("<< /Length " + t.Length + " >>\nstream\n" + t + "\nendstream");
            }
            obiekty[1] = "<< /Type /Pages /Kids [" + kidy + "] /Count " + strony.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsety = new List<int>();
            for (int i = 0; i < obiekty.Count; i++)
            {
                offsety.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(obiekty[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(obiekty.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsety) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(obiekty.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>A text for a PDF string: Polish letters folded, other letters '?', ( ) \ escaped.</summary>
        internal static string Ascii(string s)
        {
            const string pl = "ąćęłńóśźżĄĆĘŁŃÓŚŹŻ", ascii = "acelnoszzACELNOSZZ";
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                int i = pl.IndexOf(c);
                char a = i >= 0 ? ascii[i] : c < 32 || c > 126 ? '?' : c;
                if (a == '(' || a == ')' || a == '\\') sb.Append('\\');
                sb.Append(a);
            }
            return sb.ToString();
        }
    }

    /// <summary>A trade or warehouse document (dok__Dokument).</summary>
    public class SuDokument : DokumentGT
    {
        internal SuDokument(Subiekt s, DataRow row) : base(s, row) { }

        public int Identyfikator { get { return (int)row["dok_Id"]; } }

        internal override string Numer { get { return Tekst("dok_NrPelnyOryg"); } }

        internal override List<string> Linie()
        {
            return new List<string> { "Dokument: " + Numer, "Data wystawienia: " + Data("dok_DataWyst"), "Termin platnosci: " + Data("dok_Termin"),
                "Kontrahent: " + Kontrahent(), "Wartosc netto: " + Kwota("dok_WartNetto", "dok_NazwaWaluty"),
                "Wartosc brutto: " + Kwota("dok_WartBrutto", "dok_NazwaWaluty"), "Do zaplaty: " + Kwota("dok_DoZaplaty", "dok_NazwaWaluty"),
                "Uwagi: " + Tekst("dok_UwagiStopka") };
        }

        /// <summary>Writes an attachment of the document's library (bib_Dokument) to a file.</summary>
        public void BibliotekaDokZapiszPlik(int id, string plik)
        {
            object dane = s.Wiersz("SELECT bib_Dane FROM bib_Dokument WHERE bib_Id = @id", id, "Załącznik")[0];
            File.WriteAllBytes(Sciezka(plik), dane as byte[] ?? new byte[0]);
        }
    }

    /// <summary>A financial document (nz__Finanse).</summary>
    public class FinDokument : DokumentGT
    {
        internal FinDokument(Subiekt s, DataRow row) : base(s, row) { }

        internal override string Numer { get { return Tekst("nz_NrPelny"); } }

        internal override List<string> Linie()
        {
            return new List<string> { "Dokument: " + Numer, "Data: " + Data("nz_DataPowst"), "Kontrahent: " + Kontrahent(),
                "Kwota: " + Kwota("nz_KwotaOderwana", "nz_FSymbol") };
        }
    }
}
