// Stand-in for Subiekt GT and its Sfera API (InsERT's COM objects GT, Dodatki, Subiekt): plain classes
// with the members the program calls. Subiekt here is the Subiekt GT database reached through
// System.Data.SqlClient (the SQL Server stand-in); its tables are those of Subiekt.sql.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Text;

namespace InsERT
{
    public enum ProduktEnum { gtaProduktSubiektGT = 1 }

    public enum AutentykacjaEnum { gtaAutentykacjaWindows = 0, gtaAutentykacjaMieszana = 1 }

    public enum TypPlikuEnum { gtaTypPlikuPdf = 2 }

    /// <summary>Starts Subiekt GT for a server, database and operator.</summary>
    public class GT
    {
        public ProduktEnum Produkt { get; set; }
        public string Serwer { get; set; }
        public string Baza { get; set; }
        public AutentykacjaEnum Autentykacja { get; set; }
        public string Uzytkownik { get; set; }
        public string UzytkownikHaslo { get; set; }
        public string Operator { get; set; }
        public string OperatorHaslo { get; set; }

        /// <summary>Opens the database and returns the Subiekt object; fails as Sfera does when it cannot.</summary>
        public object Uruchom(int dopasujOperatora, int tryb)
        {
            if (string.IsNullOrEmpty(Serwer) || string.IsNullOrEmpty(Baza)) throw new COMException("Nie podano serwera lub bazy danych Subiekta GT.");
            // No Windows login here: that mode logs in as sa.
            bool mieszana = Autentykacja == AutentykacjaEnum.gtaAutentykacjaMieszana && !string.IsNullOrEmpty(Uzytkownik);
            var sb = new SqlConnectionStringBuilder { DataSource = Serwer, InitialCatalog = Baza,
                UserID = mieszana ? Uzytkownik : "sa", Password = mieszana ? UzytkownikHaslo ?? "" : "" };
            var s = new Subiekt(sb.ConnectionString, Operator ?? "");
            try { s.Tabela("SELECT 1"); }
            catch (SqlException ex) { throw new COMException("Nie można połączyć się z bazą " + Baza + " na serwerze " + Serwer + ": " + ex.Message); }
            return s;
        }
    }

    public class Dodatki
    {
        /// <summary>The operator's password in the form GT takes it.</summary>
        public string Szyfruj(string haslo) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(haslo ?? "")); }
    }

    /// <summary>A running Subiekt GT.</summary>
    public class Subiekt
    {
        readonly string polaczenie;
        readonly string oper;
        bool zakonczony;

        internal Subiekt(string polaczenie, string oper)
        {
            this.polaczenie = polaczenie;
            this.oper = oper;
            FinManager = new FinManager(this);
            Dokumenty = new SuDokumentyManager(this);
        }

        public FinManager FinManager { get; private set; }
        public SuDokumentyManager Dokumenty { get; private set; }

        public string OperatorNazwa { get { Tabela("SELECT 1"); return oper; } }

        /// <summary>The company of the database (pd_Podmiot), the database name when it has none.</summary>
        public string PodmiotNazwa
        {
            get
            {
                DataTable dt = Tabela("SELECT TOP 1 pd_Nazwa FROM pd_Podmiot ORDER BY pd_Id");
                return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : new SqlConnectionStringBuilder(polaczenie).InitialCatalog;
            }
        }

        public void Zakoncz() { zakonczony = true; }

        internal DataTable Tabela(string sql, params SqlParameter[] par)
        {
            if (zakonczony) throw new COMException("Subiekt GT został zakończony.");
            using (var con = new SqlConnection(polaczenie))
            using (var cmd = new SqlCommand(sql, con))
            {
                cmd.Parameters.AddRange(par);
                var dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>The one row of an object (a document with its customer); throws as Sfera does for a missing id.</summary>
        internal DataRow Wiersz(string sql, int id, string co = "Dokument")
        {
            DataTable dt = Tabela(sql, new SqlParameter("@id", id));
            if (dt.Rows.Count == 0) throw new COMException(co + " o identyfikatorze " + id + " nie istnieje.", unchecked((int)0x80040E14));
            return dt.Rows[0];
        }
    }

    public class SuDokumentyManager
    {
        readonly Subiekt s;
        internal SuDokumentyManager(Subiekt s) { this.s = s; }

        /// <summary>Loads a trade or warehouse document (dok__Dokument).</summary>
        public object Wczytaj(int id)
        {
            return new SuDokument(s, s.Wiersz("SELECT d.*, a.adr_NazwaPelna, k.kh_Symbol FROM dok__Dokument d"
                + " LEFT JOIN kh__Kontrahent k ON k.kh_Id = d.dok_OdbiorcaId"
                + " LEFT JOIN adr__Ewid a ON a.adr_IdObiektu = d.dok_OdbiorcaId AND a.adr_TypAdresu = 1 WHERE d.dok_Id = @id", id));
        }
    }

    public class FinManager
    {
        readonly Subiekt s;
        internal FinManager(Subiekt s) { this.s = s; }

        /// <summary>Loads a financial document (nz__Finanse).</summary>
        public object Wczytaj(int id)
        {
            return new FinDokument(s, s.Wiersz("SELECT n.*, a.adr_NazwaPelna, k.kh_Symbol FROM nz__Finanse n"
                + " LEFT JOIN kh__Kontrahent k ON k.kh_Id = n.nz_IdKontra"
                + " LEFT JOIN adr__Ewid a ON a.adr_IdObiektu = n.nz_IdKontra AND a.adr_TypAdresu = 1 WHERE n.nz_Id = @id", id));
        }
    }
}
