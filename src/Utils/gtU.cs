/*
 * Holds Subiekt GT table and column names as typed static instances whose ToString is the database
 * text, so SQL is built by concatenating them, and adds helpers that query with them. Each name
 * also carries a second text, dod: for tables (na) the id column that idNext takes the MAX of, for
 * columns the caption Get returns. The nested class c fills DevExpress editors from dictionary
 * queries through DevU, and tab reads single names by id through MsSqlU with an @id parameter.
 */
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Names of Subiekt GT's tables and columns. Each name writes itself (ToString) as the table or
    /// column of the database, so two names that stand for one column give the same text.
    /// </summary>
    public static class gtU
    {
        public abstract class Nazwa
        {
            readonly string nazwa;
            internal readonly string dod;
            /// <summary>
            /// A null second text makes dod equal the name itself, so new dok("dok_Id") has dod
            /// "dok_Id", and Get then returns the column name.
            /// </summary>
            protected Nazwa(string nazwa, string dod) { this.nazwa = nazwa; this.dod = dod ?? nazwa; }
            public override string ToString() { return nazwa; }
        }

        /// <summary>Tables; the second text is the table's id column (idNext).</summary>
        public sealed class na : Nazwa
        {
            /// <summary>
            /// The constructor is private, so the fields below are the only table names. A field
            /// name can differ from the text it writes: gt__Grupa writes sl_GrupaKh and
            /// zzzqaInv_Uzytkownik writes pd_Uzytkownik.
            /// </summary>
            na(string n, string id) : base(n, id) { }
            public static readonly na dokDocument = new na("dok__Dokument", "dok_Id"),
                nz__Finanse = new na("nz__Finanse", "nz_Id"),
                kh__Kontrahent = new na("kh__Kontrahent", "kh_Id"),
                adr__Ewid = new na("adr__Ewid", "adr_Id"),
                gt__Grupa = new na("sl_GrupaKh", "grk_Id"),
                kh_CK = new na("kh_CechaKh", "ck_IdCechy"),
                kh_CKh = new na("sl_CechaKh", "ckh_Id"),
                mag = new na("sl_Magazyn", "mag_Id"),
                wzd = new na("wy_WzorzecDomyslny", "wzd_Id"),
                zzzqaInv_Uzytkownik = new na("pd_Uzytkownik", "uz_Id"),
                zzzqaInv_Ustawienia = new na("Zzzqa_Inv_Ustawienia", "UsId");
        }

        /// <summary>Columns of dok__Dokument; the second text is the caption (Get). dok_PlatTermin is the subtitle.</summary>
        public sealed class dok : Nazwa
        {
            /// <summary>
            /// opis defaults to null, so a column with no caption has its own name as dod;
            /// dok_NrPelnyOryg has the caption Numer.
            /// </summary>
            dok(string n, string opis = null) : base(n, opis) { }
            /// <summary>
            /// Static fields in one declaration are initialized in text order, so the aliases at
            /// the end (Nr, AdreshId, Kontrahent, MagNumer) copy references already set; moving one
            /// above its source would leave it null. AdreshId and Kontrahent are the same instance
            /// as dok_OdbiorcaId.
            /// </summary>
            public static readonly dok dok_Id = new dok("dok_Id"), dok_Typ = new dok("dok_Typ"), dok_Podtyp = new dok("dok_Podtyp"),
                dok_DataWyst = new dok("dok_DataWyst"), dok_Termin = new dok("dok_Termin"),
                dok_NrPelnyOryg = new dok("dok_NrPelnyOryg", "Numer"), dok_WartNetto = new dok("dok_WartNetto"),
                dok_KursL = new dok("dok_KursL"), dok_DoZaplaty = new dok("dok_DoZaplaty"),
                dok_NazwaWaluty = new dok("dok_NazwaWaluty"), dok_PlatTermin = new dok("dok_PlatTermin"),
                dok_UwagiStopka = new dok("dok_UwagiStopka"), dok_OdbiorcaId = new dok("dok_OdbiorcaId"),
                dok_IdDostawcy = new dok("dok_IdDostawcy"), dok_IdMagazynu = new dok("dok_IdMagazynu"),
                dok_RodzajNumeratora = new dok("dok_RodzajNumeratora"),
                // the names the document rows are read by (Sfera: grouping of documents to send)
                Nr = dok_NrPelnyOryg, AdreshId = dok_OdbiorcaId, Kontrahent = dok_OdbiorcaId, MagNumer = dok_Typ;
        }

        /// <summary>Columns of nz__Finanse.</summary>
        public sealed class nzf : Nazwa
        {
            nzf(string n) : base(n, null) { }
            public static readonly nzf nz_Id = new nzf("nz_Id"), nz_Typ = new nzf("nz_Typ"), nz_DataPowst = new nzf("nz_DataPowst"),
                nz_NrPelny = new nzf("nz_NrPelny"), nz_KwotaOderwana = new nzf("nz_KwotaOderwana"), nz_FSymbol = new nzf("nz_FSymbol"),
                nz_IdKontra = new nzf("nz_IdKontra");
        }

        public sealed class kh : Nazwa
        {
            kh(string n) : base(n, null) { }
            /// <summary>
            /// Symbol is the same instance as kh_Symbol and has to stay after it, for the same
            /// initialization-order reason as in dok.
            /// </summary>
            public static readonly kh kh_Id = new kh("kh_Id"), kh_IdGrupa = new kh("kh_IdGrupa"), kh_Symbol = new kh("kh_Symbol"), Symbol = kh_Symbol;
        }

        public sealed class adr : Nazwa
        {
            adr(string n) : base(n, null) { }
            public static readonly adr adr_IdObiektu = new adr("adr_IdObiektu"), adr_TypAdresu = new adr("adr_TypAdresu");
        }

        /// <summary>Customer's features (kh_CechaKh).</summary>
        public sealed class ck : Nazwa
        {
            ck(string n) : base(n, null) { }
            /// <summary>
            /// The text written is what the constructor gets, not the field name: ck_IdCechy writes
            /// ck_IdCecha and ck_IdObiektu writes ck_IdKhnt.
            /// </summary>
            public static readonly ck ck_IdCechy = new ck("ck_IdCecha"), ck_IdObiektu = new ck("ck_IdKhnt");
        }

        /// <summary>Dictionary of customer features (sl_CechaKh).</summary>
        public sealed class ckh : Nazwa
        {
            ckh(string n) : base(n, null) { }
            public static readonly ckh ckh_Id = new ckh("ckh_Id"), ckh_Nazwa = new ckh("ckh_Nazwa");
        }

        /// <summary>Customer groups (sl_GrupaKh).</summary>
        public sealed class grk : Nazwa
        {
            grk(string n) : base(n, null) { }
            public static readonly grk grk_Id = new grk("grk_Id"), grk_Nazwa = new grk("grk_Nazwa");
        }

        /// <summary>Warehouses (sl_Magazyn).</summary>
        public sealed class mag : Nazwa
        {
            mag(string n) : base(n, null) { }
            public static readonly mag mag_Id = new mag("mag_Id"), mag_Symbol = new mag("mag_Symbol"), mag_Nazwa = new mag("mag_Nazwa");
        }

        /// <summary>Subiekt's users (pd_Uzytkownik); Status = 1 is an active user.</summary>
        public sealed class uz : Nazwa
        {
            uz(string n, string opis = null) : base(n, opis) { }
            /// <summary>
            /// Nazwisko and Imie carry captions, so Get gives Nazwisko and Imię while ToString
            /// gives uz_Nazwisko and uz_Imie.
            /// </summary>
            public static readonly uz uz_id = new uz("uz_Id"), Nazwisko = new uz("uz_Nazwisko", "Nazwisko"),
                Imie = new uz("uz_Imie", "Imię"), Status = new uz("uz_Status"),
                Identyfikator = new uz("uz_Identyfikator"), // the operator's login name in Subiekt
                Haslo = new uz("uz_Haslo"); // the operator's password, as Dodatki.Szyfruj gives it
        }

        /// <summary>Default print pattern of a document type on a workstation (Stanowisko empty: every workstation).</summary>
        public sealed class wzd : Nazwa
        {
            wzd(string n) : base(n, null) { }
            public static readonly wzd Id = new wzd("wzd_Id"), IdWzorca = new wzd("wzd_IdWzorca"),
                Stanowisko = new wzd("wzd_Stanowisko"), TypDokumentu = new wzd("wzd_TypDokumentu");
        }

        /// <summary>The caption of a column (the column name when it has none).</summary>
        public static string Get(Nazwa nazwa) { return nazwa.dod; }

        /// <summary>The next free id of a table.</summary>
        public static int idNext(na tabela)
        {
            // For na.mag this runs SELECT ISNULL(MAX(mag_Id), 0) + 1 FROM sl_Magazyn. ISNULL makes
            // an empty table give 1, and a table whose largest id is 7 gives 8.
            return MsSqlU.ExeComToInt("SELECT ISNULL(MAX(" + tabela.dod + "), 0) + 1 FROM " + tabela);
        }

        /// <summary>Fills the editors with Subiekt's dictionaries.</summary>
        public static class c
        {
            public static void MagazynyToCheckCombo(CheckedComboBoxEdit combo, object editValue)
            {
                // Each item's text is the symbol, " - ", then the name, so symbol G1 and name
                // Główny show as "G1 - Główny"; items are ordered by symbol.
                DevU.TableToCheckedCombo(MsSqlU.ExeComToDataTable("SELECT " + mag.mag_Id + " AS 'Id', " + mag.mag_Symbol + " + ' - ' + " + mag.mag_Nazwa
                    + " AS 'Nazwa' FROM " + na.mag + " ORDER BY " + mag.mag_Symbol), combo, editValue);
            }

            public static void GrupyKhToCheckCombo(CheckedComboBoxEdit combo, object editValue)
            {
                DataTable dt = MsSqlU.ExeComToDataTable("SELECT " + grk.grk_Id + " AS 'Id', " + grk.grk_Nazwa + " AS 'Nazwa' FROM " + na.gt__Grupa + " ORDER BY " + grk.grk_Nazwa);
                // The extra row is added only when the query returned a table. It goes first, with
                // -1 in column 0 and (bez grupy) in column 1, which relies on the SELECT putting
                // Id before Nazwa.
                if (dt != null) { DataRow r = dt.NewRow(); r[0] = -1; r[1] = "(bez grupy)"; dt.Rows.InsertAt(r, 0); }
                DevU.TableToCheckedCombo(dt, combo, editValue);
            }

            public static void CechyKhToCheckCombo(CheckedComboBoxEdit combo, object editValue)
            {
                DataTable dt = MsSqlU.ExeComToDataTable("SELECT " + ckh.ckh_Id + " AS 'Id', " + ckh.ckh_Nazwa + " AS 'Nazwa' FROM " + na.kh_CKh + " ORDER BY " + ckh.ckh_Nazwa);
                // Unlike the groups, the (bez cech) row with Id -1 is appended after the sorted
                // features; Rows.Add fills the values in column order, Id then Nazwa.
                if (dt != null) dt.Rows.Add(-1, "(bez cech)");
                DevU.TableToCheckedCombo(dt, combo, editValue);
            }

            /// <summary>Subiekt's users (Id, "Nazwisko Imię") for a grid column.</summary>
            public static RepositoryItemLookUpEdit UzytkownicyToRepLookUp()
            {
                // The shown text is the surname, a space, then the first name, joined in SQL from
                // the uz captions' columns.
                return DevU.TableToRepLookUp(MsSqlU.ExeComToDataTable("SELECT " + uz.uz_id + " AS 'Id', " + uz.Nazwisko + " + ' ' + " + uz.Imie
                    + " AS 'Nazwa' FROM " + na.zzzqaInv_Uzytkownik + " ORDER BY 'Nazwa'"), null);
            }
        }

        public static class tab
        {
            public static string GetNazwaUzytkownikaById(int id)
            {
                // This name comes first name first, the reverse of the lookup list's order, and
                // the id goes in as the @id parameter rather than into the SQL text.
                return MsSqlU.ExeComToString("SELECT " + uz.Imie + " + ' ' + " + uz.Nazwisko + " FROM " + na.zzzqaInv_Uzytkownik + " WHERE " + uz.uz_id + " = @id",
                    new System.Data.SqlClient.SqlParameter("@id", id));
            }

            public static string GetNazwaCechaKhById(int id)
            {
                return MsSqlU.ExeComToString("SELECT " + ckh.ckh_Nazwa + " FROM " + na.kh_CKh + " WHERE " + ckh.ckh_Id + " = @id",
                    new System.Data.SqlClient.SqlParameter("@id", id));
            }
        }
    }
}
