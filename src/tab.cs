/*
 * Creates and upgrades the add-on's SQL Server schema, and fills DevExpress grids, lookups and
 * checked combos from it. UtworzTabele builds the settings table and, only when that table was
 * missing and its creation succeeded, the other tables, the document triggers and the seed rows,
 * then runs the upgrade chain from 1.0.0. SprawdzWersje compares the assembly version with the
 * version text in settings row 1 and, after two confirmations, calls Konwersja, whose per-version
 * steps each change the schema, write their version and call the next step, so one call walks
 * through to 1.16.0. The fillers build SQL text from names in t, gtU and eTabl, run it through
 * MsSqlU, then set editors and column options. Several of them save a grid layout before reloading
 * and restore it afterwards through Zzzqa_Inv_Pamietanie, keyed by the integer value of an eTabl
 * member.
 */
using System;


using System.Data;
using System.IO;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Data.SqlClient;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Pelmeto.Utils;

namespace Pelmeto
{
    /// <summary>
    /// Holds only static methods and no fields, so every piece of state it touches lives in the
    /// database or in the controls passed in.
    /// </summary>
    class tab
    {
        #region Metody statyczne

        /// <summary>
        /// Writes the view's layout as Base64 into PaGrid1 of the Zzzqa_Inv_Pamietanie row whose
        /// PaIdWidoku is the integer value of tabl. It only issues an UPDATE, so when no row exists
        /// for that view nothing is stored; PamietanieToDataRow is the method here that inserts
        /// such a row. Base64 output uses only letters, digits, '+', '/' and '=', so the text never
        /// contains a quote that would end the SQL string literal it is placed in.
        /// </summary>
        public static void SaveGridLayout(eTabl tabl, GridView gw)
        {
            // Streams for the data
            MemoryStream strmMem = new MemoryStream();

            // Save the layouts to streams
            gw.SaveLayoutToStream(strmMem);

            // Pour the data from streams to byte arrays
            strmMem.Seek(0, System.IO.SeekOrigin.Begin);
            // SaveLayoutToStream leaves the position at the end of the stream, so the rewind just
            // before is what lets the following Read copy the bytes; without it Read would return
            // nothing and an empty layout would be saved.
            byte[] bytesMem = new byte[strmMem.Length];
            // A MemoryStream hands back all requested bytes that it holds in a single Read, so one
            // call fills the whole array.
            strmMem.Read(bytesMem, 0, (int)strmMem.Length);

            // Byte arrays to string
            string strMem = Convert.ToBase64String(bytesMem);

            // Zapis do bazy danych
            string zapytanie = string.Concat("UPDATE ", eTabl.Zzzqa_Inv_Pamietanie, " SET ", t.pa.PaGrid1, " = '", strMem, "' WHERE ", t.pa.PaIdWidoku, " = ", (int)tabl);
            MsSqlU.ExeCom(zapytanie);
        }

        /// <summary>
        /// Loads PaGrid1 for the view, decodes it and applies it to the grid view. Every exception
        /// is caught and dropped, so a missing row, text that is not Base64 or a layout the view
        /// rejects all leave the grid exactly as it was, and the caller is not told.
        /// </summary>
        public static void RestoreGridLayout(eTabl tabl, GridView gw)
        {
            try
            {
                string zapytanie = string.Concat("SELECT ", t.pa.PaGrid1, " FROM ", eTabl.Zzzqa_Inv_Pamietanie, " WHERE ", t.pa.PaIdWidoku, " = ", (int)tabl);
                // The column is created as text with an empty default, so a row that has never
                // been saved returns that default rather than a stored layout.
                string strMem = MsSqlU.ExeComToString(zapytanie);

                // String to byte
                byte[] bytesMem = Convert.FromBase64String(strMem);
                MemoryStream strmMem = new MemoryStream();

                // Load from streams
                strmMem.Write(bytesMem, 0, bytesMem.Length);
                // Write leaves the position after the last byte; rewinding is needed or
                // RestoreLayoutFromStream would start reading at the end and find no data.
                strmMem.Seek(0, System.IO.SeekOrigin.Begin);
                gw.RestoreLayoutFromStream(strmMem);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// First-install routine. It asks SQL Server for the object id of the settings table and
        /// does all further work only when that table does not exist, so calling it on an already
        /// installed database changes nothing. The order inside matters: tables first, then
        /// triggers that reference them, then the upgrade chain that alters those triggers and
        /// tables, then data loaded into the error table.
        /// </summary>
        public static void UtworzTabele()
        {
            string zapytanie = "SELECT OBJECT_ID('" + eTabl.Zzzqa_Inv_Ustawienia + "')";


            // OBJECT_ID yields SQL NULL for a name that does not exist, which arrives here as
            // DBNull; any non-null result means the table is already there and the method ends.
            object id = MsSqlU.ExeComToObject(zapytanie);
            if (id is DBNull)
            {
                // Builds the settings table. UsId is an identity column, so the first row inserted
                // into the new table gets id 1, which is the row every query in this class
                // addresses with UsId = 1. UsWersja holds the version text that SprawdzWersje
                // parses and each conversion step overwrites.
                zapytanie = "CREATE TABLE " + eTabl.Zzzqa_Inv_Ustawienia + "(" +
                          t.us.UsId + " int IDENTITY NOT NULL, " +
                          t.us.UsKatalog + " varchar(255) NULL, " +
                          t.us.UsLicKlucz + " varchar(255) NULL, " +
                          t.us.UsLicNr + " varchar(255) NULL, " +
                          t.us.UsLicEmail + " varchar(100) NULL, " +
                          t.us.UsLicKodPt + " varchar(10) NULL, " +
                          t.us.UsLicMiejsc + " varchar(50) NULL, " +
                          t.us.UsLicNazwa + " varchar(255) NULL, " +
                          t.us.UsLicNip + " varchar(13) NULL, " +
                          t.us.UsLicNrDomu + " varchar(15) NULL, " +
                          t.us.UsLicNrLokalu + " varchar(15) NULL, " +
                          t.us.UsLicTel + " varchar(15) NULL, " +
                          t.us.UsLicUlica + " varchar(50) NULL, " +
                          t.us.UsLicPoczta + " varchar(50) NULL, " +
                          t.us.UsWersja + " varchar(20) NULL, " +

                          t.us.UsSubHaslo + " varchar(255) NULL, " +
                          t.us.UsSubLogin + " varchar(100) NULL, " +

                          t.us.UsMailUser + " varchar(100) NULL, " +
                          t.us.UsMailPass + " varchar(255) NULL, " +
                          t.us.UsMailEmail + " varchar(100) NULL, " +
                          t.us.UsMailSMTP + " varchar(100) NULL, " +
                          t.us.UsMailPort + " int DEFAULT 587, " +
                          
                          t.us.UsMailName + " varchar(255) NULL, " +
                          t.us.UsMailCopyUkr + " varchar(100) NULL, " + 

                          t.us.UsLogiTylkoBledy + " bit NOT NULL DEFAULT 0, " + 
                          t.us.UsSprInterwal + " int NOT NULL DEFAULT 30, " +
                          t.us.UsSprPrzyUruch + " bit NOT NULL DEFAULT 0, " +
                          t.us.UsSprAutoDodane + " bit NOT NULL DEFAULT 0, " +
                          t.us.UsSprAutoZmodyf + " bit NOT NULL DEFAULT 0, " +
                          t.us.UsSprCo + " bit NOT NULL DEFAULT 0, " +
                          t.us.UsSprAktywny + " bit NOT NULL DEFAULT 0, " +
                          t.us.UsSprOstatnie + " datetime NULL, " +
                          t.us.UsSprStart + " datetime NOT NULL DEFAULT '1900.01.01 12:00:00', " +

                          "CONSTRAINT pkInv" + t.us.UsId + " PRIMARY KEY (" + t.us.UsId + ") )";
                // Everything that follows runs only when the CREATE TABLE reports success, so a
                // failed creation leaves the database with no seed row and no other tables.
                if (MsSqlU.ExeCom(zapytanie))
                {
                    // Parses a fixed hexadecimal literal into an int; its decimal text is encoded
                    // by SzyfrHaslaU.ZaKoduj and stored in UsLicNr.
                    int temp = int.Parse("209000", System.Globalization.NumberStyles.HexNumber);
                    // Inserts the single settings row with an empty key and version text '1.0.0'.
                    // That version matches the Konwersja(1, 0, 0) call further down, so the chain
                    // starts at its first step and the stored version ends equal to the last
                    // step's value.
                    zapytanie = "INSERT INTO " + eTabl.Zzzqa_Inv_Ustawienia + "(" + t.us.UsLicKlucz + ", " + t.us.UsLicNr + ", " + t.us.UsWersja + ") VALUES('', '" +
                                SzyfrHaslaU.ZaKoduj(temp.ToString()) + "', '1.0.0')";
                    MsSqlU.ExeCom(zapytanie);

                    // Searches zst__Ewid for a row marked by a fixed zst_Opis value; the insert
                    // below runs only when none is found, so running setup against a database that
                    // already has the marker row does not add a second one.
                    zapytanie = "SELECT zst_Id FROM zst__Ewid WHERE zst_Opis = 'dczdcckadzhgxbsdsklzfnxlbxgzjmsj'";
                    DataTable dtZest = MsSqlU.ExeComToDataTable(zapytanie);
                    if (dtZest.Rows.Count == 0)
                    {
                        // The settings table was created just above, so this OBJECT_ID returns its
                        // numeric id, not NULL; the enum member's ToString gives the same name
                        // that is quoted here.
                        zapytanie = "SELECT OBJECT_ID('Zzzqa_Inv_Ustawienia')";
                        object obj = MsSqlU.ExeComToObject(zapytanie);
                        // The new zst__Ewid id comes from gtU.idNext rather than from an identity
                        // column, so the insert must supply zst_Id itself.
                        int id2 = gtU.idNext(gtU.na.zzzqaInv_Ustawienia);
                        // zst_Tresc receives the encoded concatenation of the settings table's
                        // object id and today's date plus 30 days, written as eight digits in
                        // year, month, day order.
                        zapytanie = "INSERT INTO zst__Ewid(zst_Id, zst_Nazwa, zst_Opis, zst_Typ, zst_ProgFlagi, zst_User, zst_Tresc) VALUES (" + id2 +
                                    ", 'Zestawienie własne', 'dczdcckadzhgxbsdsklzfnxlbxgzjmsj', 99, 1, 1, '" +
                                    SzyfrHaslaU.ZaKoduj(obj.ToString() + DateTime.Today.AddDays(30).ToString("yyyyMMdd")) + "')";
                        MsSqlU.ExeCom(zapytanie);
                    }



                    // Status history table: one row per recorded status of a document, with
                    // SdStatus defaulting to 2. Later steps add SdTypDok, user and SMS columns,
                    // and the triggers below write into it.
                    zapytanie = "CREATE TABLE " + eTabl.Zzzqa_Inv_StatusDok + "(" +
                                t.sd.SdId + " int IDENTITY NOT NULL, " +
                                t.sd.SdIdDok + " int NOT NULL, " +
                                t.sd.SdStatus + " int NOT NULL DEFAULT 2, " +
                                t.sd.SdDataStatusu + " datetime NOT NULL, " +
                                "CONSTRAINT pkInv" + t.sd.SdId + " PRIMARY KEY (" + t.sd.SdId + "))";
                    MsSqlU.ExeCom(zapytanie);

                    // Per-document-kind configuration table; its rows are matched by type and
                    // subtype in the list queries and hold the template and pattern choices.
                    zapytanie = "CREATE TABLE " + eTabl.Zzzqa_Inv_UstawieniaDok + "(" +
                                t.ud.UdId + " int IDENTITY NOT NULL, " +
                                t.ud.UdDokTyp + " int NOT NULL, " +
                                t.ud.UdDokPodTyp + " int NOT NULL, " +
                                t.ud.UdDokNazwa + " varchar(255) NOT NULL DEFAULT '', " +
                                t.ud.UdIdSzabl + " int NOT NULL DEFAULT 0, " +
                                t.ud.UdWzorzecTyp + " int NOT NULL DEFAULT 0, " +
                                t.ud.UdWzorzecId + " int NOT NULL DEFAULT 0, " +
                                t.ud.UdWysylaj + " bit NOT NULL DEFAULT 0, " +
                                "CONSTRAINT pkInv" + t.ud.UdId + " PRIMARY KEY (" + t.ud.UdId + "))";
                    MsSqlU.ExeCom(zapytanie);
                    // Default configuration rows come from Dane\UstawieniaDok.xml under the
                    // application's startup folder. This must follow the CREATE TABLE above, since
                    // the rows need the table to exist.
                    MsSqlU.WczytajTabeleXml(System.Windows.Forms.Application.StartupPath + "\\Dane\\UstawieniaDok.xml", eTabl.Zzzqa_Inv_UstawieniaDok.ToString());


                    // Message template table. The UNIQUE constraint on the name makes the database
                    // reject a second template with the same name, which also applies to rows
                    // loaded later by the 1.10 to 1.11 step.
                    zapytanie = "CREATE TABLE " + eTabl.Zzzqa_Inv_Szablony + "(" +
                                t.sz.SzId + " int IDENTITY NOT NULL, " +
                                t.sz.SzNazwa + " varchar(100) NOT NULL, " +
                                t.sz.SzTemat + " varchar(8000) NOT NULL, " +
                                t.sz.SzTresc + " text NOT NULL, " +
                                t.sz.SzPriorytet + " int NOT NULL, " +
                                t.sz.SzPotwOdcz + " bit NOT NULL DEFAULT 'false', " +
                                t.sz.SzIsHtml + " bit NOT NULL DEFAULT 'false', " +
                                "CONSTRAINT pkInv" + t.sz.SzId + " PRIMARY KEY (" + t.sz.SzId + "), " +
                                "CONSTRAINT uniqueInvSzablon UNIQUE (" + t.sz.SzNazwa + "))";
                    MsSqlU.ExeCom(zapytanie);

                    // Unlike the other tables this one is guarded by IF OBJECT_ID IS NULL, so an
                    // existing layout table is kept. Each row stores the remembered UI state of
                    // one view, keyed by PaIdWidoku, and PaGrid1 is the column the layout save and
                    // restore methods use.
                    zapytanie = "IF OBJECT_ID('" + eTabl.Zzzqa_Inv_Pamietanie + "') IS NULL CREATE TABLE " + eTabl.Zzzqa_Inv_Pamietanie + "(" +
                                t.pa.PaId + " int IDENTITY NOT NULL, " +
                                t.pa.PaIdWidoku + " int NOT NULL, " +
                                t.pa.PaLook1 + " text NOT NULL DEFAULT '', " +
                                t.pa.PaLook2 + " text NOT NULL DEFAULT '', " +
                                t.pa.PaLook3 + " text NOT NULL DEFAULT '', " +
                                t.pa.PaData1 + " datetime NULL, " +
                                t.pa.PaData2 + " datetime NULL, " +
                                t.pa.PaGrid1 + " text NOT NULL DEFAULT '', " +
                                "CONSTRAINT pkInv" + t.pa.PaId + " PRIMARY KEY (" + t.pa.PaId + "))";
                    MsSqlU.ExeCom(zapytanie);



                    // The same condition text is inserted into all three document triggers.
                    // Editing TypyDokTrigger changes only triggers created or altered after the
                    // edit; triggers already in a database keep the text they were given.
                    string typyDok = TypyDokTrigger();

                    // Insert trigger: it reads the id, type and subtype into scalar
                    // variables. When Inserted holds several rows, only one row's values end up in
                    // the variables.
                    zapytanie = "CREATE TRIGGER zzzqaInv_dokDocument_Insert" + Environment.NewLine +
                                " ON " + gtU.na.dokDocument + Environment.NewLine +
                                " AFTER INSERT" + Environment.NewLine +
                                " AS  " + Environment.NewLine +
                                " DECLARE @dok_id int, @typ int, @podtyp int, @jest_triggerek int" + Environment.NewLine +
                                " select @dok_id = dok_Id , @typ = dok_Typ, @podtyp = dok_Podtyp  from Inserted " + Environment.NewLine +
                                " if " + Environment.NewLine + typyDok + Environment.NewLine +
                                " begin" + Environment.NewLine +
                                " select TOP 1 @jest_triggerek = ("+t.sd.SdId+") from "+eTabl.Zzzqa_Inv_StatusDok+" where "+t.sd.SdIdDok+" = @dok_Id and ("+t.sd.SdStatus+" = "+(int)eStatusDok.Niewysl+" or "+t.sd.SdStatus+" = "+(int)eStatusDok.ZmodyfNiewysl+")" + Environment.NewLine +
                                " if (@jest_triggerek is null) " + Environment.NewLine +
                                " INSERT INTO " + eTabl.Zzzqa_Inv_StatusDok + "("+t.sd.SdIdDok+", "+t.sd.SdStatus+", "+t.sd.SdDataStatusu+") " + Environment.NewLine +
                                " VALUES (@dok_id, " + (int)eStatusDok.Niewysl + ", GETDATE()) " + Environment.NewLine +
                                " else  UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET "+t.sd.SdStatus+" = "+(int)eStatusDok.Niewysl+", "+t.sd.SdDataStatusu+" = GETDATE() WHERE "+t.sd.SdId+" = @jest_triggerek" + Environment.NewLine +
                                " end" + Environment.NewLine;
                    MsSqlU.ExeCom(zapytanie);

                    // Update trigger: it differs from the insert trigger in two places. A new open
                    // row gets ZmodyfNiewysl, and an existing open row only has its date refreshed
                    // while its status stays as it is, so a document still Niewysl remains Niewysl
                    // after edits.
                    zapytanie = "CREATE TRIGGER zzzqaInv_dokDocument_Update" + Environment.NewLine +
                                " ON " + gtU.na.dokDocument + Environment.NewLine +
                                " AFTER UPDATE" + Environment.NewLine +
                                " AS  " + Environment.NewLine +
                                " DECLARE @dok_id int, @typ int, @podtyp int, @jest_triggerek int" + Environment.NewLine +
                                " select @dok_id = dok_Id , @typ = dok_Typ, @podtyp = dok_Podtyp  from Inserted " + Environment.NewLine +
                                " if " + Environment.NewLine + typyDok + Environment.NewLine +
                                " begin" + Environment.NewLine +
                                " select TOP 1 @jest_triggerek = (" + t.sd.SdId + ") from " + eTabl.Zzzqa_Inv_StatusDok + " where " + t.sd.SdIdDok + " = @dok_Id and (" + t.sd.SdStatus + " = " + (int)eStatusDok.Niewysl + " or " + t.sd.SdStatus + " = " + (int)eStatusDok.ZmodyfNiewysl + ")" + Environment.NewLine +
                                " if (@jest_triggerek is null) " + Environment.NewLine +
                                " INSERT INTO " + eTabl.Zzzqa_Inv_StatusDok + "(" + t.sd.SdIdDok + ", " + t.sd.SdStatus + ", " + t.sd.SdDataStatusu + ") " + Environment.NewLine +
                                " VALUES (@dok_id, " + (int)eStatusDok.ZmodyfNiewysl + ", GETDATE()) " + Environment.NewLine +
                                " else  UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET " + t.sd.SdDataStatusu + " = GETDATE() WHERE " + t.sd.SdId + " = @jest_triggerek" + Environment.NewLine +
                                " end" + Environment.NewLine;
                    MsSqlU.ExeCom(zapytanie);

                    // Delete trigger: it reads the removed document from Deleted and, for the
                    // listed types, deletes every status row with that document id, whatever its
                    // status.
                    zapytanie = "CREATE TRIGGER zzzqaInv_dokDocument_Delete" + Environment.NewLine +
                                " ON " + gtU.na.dokDocument + Environment.NewLine +
                                " AFTER DELETE" + Environment.NewLine +
                                " AS  " + Environment.NewLine +
                                " DECLARE @dok_id int, @typ int, @podtyp int, @jest_triggerek int" + Environment.NewLine +
                                " select @dok_id = dok_Id , @typ = dok_Typ, @podtyp = dok_Podtyp from Deleted " + Environment.NewLine +
                                " if " + Environment.NewLine + typyDok + Environment.NewLine +
                                " begin" + Environment.NewLine +
                                " DELETE FROM " + eTabl.Zzzqa_Inv_StatusDok + " WHERE " + t.sd.SdIdDok + " = @dok_id" + Environment.NewLine +
                                " end" + Environment.NewLine;
                    MsSqlU.ExeCom(zapytanie);


                    // Error dictionary table keyed by idKod; the IF OBJECT_ID guard leaves an
                    // existing table in place.
                    zapytanie = "IF OBJECT_ID('" + tu.ena.Zzzqa_Inv_SferaBledy + "') IS NULL CREATE TABLE " + tu.ena.Zzzqa_Inv_SferaBledy + "(" +
                                tu.esb.idKod + " int NOT NULL, " +
                                tu.esb.Legenda + " varchar(100) NULL, " +
                                tu.esb.Opis + " varchar(100) NULL, " +
                                tu.esb.Tresc + " varchar(500) NULL, " +
                                "CONSTRAINT pk" + tu.esb.idKod + " PRIMARY KEY (" + tu.esb.idKod + ") )";
                    MsSqlU.ExeCom(zapytanie);

                    // Runs the whole upgrade chain from 1.0.0, so a fresh install ends with the
                    // same schema as an upgraded database. This has to follow the trigger creation
                    // above: the 1.1 step alters the update trigger and the 1.16 step alters all
                    // three, so the CREATE TRIGGER texts above are replaced before setup finishes.
                    tab.Konwersja(1, 0, 0);

                    // Loaded after the chain, into the error table created above.
                    MsSqlU.WczytajTabeleXml(System.Windows.Forms.Application.StartupPath + "\\Dane\\SferaBledy.xml", tu.ena.Zzzqa_Inv_SferaBledy.ToString());
                }
            }
        }

        private static string TypyDokTrigger()
        {
            return " (@typ = 2 and (@podtyp = 0 or @podtyp = 1 or @podtyp = 2 or @podtyp = 3 or @podtyp = 4 or @podtyp = 5))" + Environment.NewLine +
                   " or " + Environment.NewLine +
                   " (@typ = 6 and (@podtyp = 0 or @podtyp = 2)) " + Environment.NewLine +
                   " or " + Environment.NewLine +
                   " (@typ = 11 and (@podtyp = 0 or @podtyp = 2))" + Environment.NewLine +
                   " or " + Environment.NewLine +
                   " (@typ = 16 and (@podtyp = 0 or @podtyp = 1))" + Environment.NewLine +
                   " or " + Environment.NewLine +
                   " (@typ = 15 and @podtyp = 0)" + Environment.NewLine +
                   " or " + Environment.NewLine +
                   " (@typ = 4 and @podtyp = 0)" + Environment.NewLine +
                   " or " + Environment.NewLine +
                   " (@typ = 21 and @podtyp = 2)" + Environment.NewLine +
                   " or " + Environment.NewLine +
                   " (@typ = 36 and @podtyp = 0)";
        }

        private static string TypyFinDokTrigger()
        {
            return "( (@typ = 17)" + Environment.NewLine +
                   " or " + Environment.NewLine +
                   " (@typ = 18)" + Environment.NewLine +
                   ")";
        }

        /// <summary>
        /// Decides whether the program may start against this database: true means continue, false
        /// means stop. The database version defaults to 1.0.0 when the version column does not
        /// exist yet. A newer database is refused; a program with a higher major or minor version
        /// offers an upgrade; a difference only in build number is accepted without change.
        /// </summary>
        public static bool SprawdzWersje()
        {
            try
            {
                System.Version wersjaProgramu = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                int major = 1;
                int minor = 0;
                int build = 0;

                // Checks INFORMATION_SCHEMA for the version column before reading it; when the
                // column is absent the defaults of 1.0.0 stay in place and the version comparison
                // below runs with them.
                string zapytanie = "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + eTabl.Zzzqa_Inv_Ustawienia + "' AND COLUMN_NAME = '" + t.us.UsWersja + "'";
                DataTable dt = MsSqlU.ExeComToDataTable(zapytanie);
                if (dt.Rows.Count > 0)
                {
                    zapytanie = "SELECT " + t.us.UsWersja + " FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE " + t.us.UsId + " = 1";
                    // If settings row 1 is missing, dr is null and indexing it throws; the catch
                    // block then shows the message and returns false.
                    DataRow dr = MsSqlU.ExeComToDataRow(zapytanie);

                    // Only the first match is used. Example: "1.15.0" gives major 1, minor 15 and
                    // build 0.
                    System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(dr[t.us.UsWersja.ToString()].ToString(), "(?<major>[0-9]*).(?<minor>[0-9]*).(?<build>[0-9]*)");
                    if (matches.Count > 0)
                    {
                        major = int.Parse(matches[0].Groups["major"].Value);
                        minor = int.Parse(matches[0].Groups["minor"].Value);
                        build = int.Parse(matches[0].Groups["build"].Value);
                    }
                    else
                    {
                        // A version text with no match stops startup, because guessing a version
                        // could run the wrong conversion steps.
                        MsgU.ErrorStandart("Błąd przy odczytywaniu numeru wersji programu z bazy danych");
                        return false;
                    }
                }

                

                // Compares field by field, major first. Example: database 1.16.0 against program
                // 1.15.3 fails on minor, 16 > 15, so the user is told and false is returned before
                // any upgrade is considered.
                if (major > wersjaProgramu.Major || (major == wersjaProgramu.Major && minor > wersjaProgramu.Minor) || (major == wersjaProgramu.Major && minor == wersjaProgramu.Minor && build > wersjaProgramu.Build))
                {
                    MsgU.UwagaStandart("Wersja programu jest starsza od wersji bazy danych - program zostanie zamknięty." + Environment.NewLine +
                                       "Prosimy o zainstalowanie właściwej wersji programu." + Environment.NewLine +
                                       "Wersja programu: " + wersjaProgramu.ToString(3) + Environment.NewLine +
                                       "Wersja bazy danych: " + major + "." + minor + "." + build);
                    return false;
                }

                // Upgrade is offered only when the program's major, or its minor with equal
                // majors, is higher. Example: database 1.14.0 with program 1.16.0 asks; database
                // 1.16.0 with program 1.16.2 goes to the else branch and returns true.
                if (wersjaProgramu.Major > major || (major == wersjaProgramu.Major && wersjaProgramu.Minor > minor))
                {

                    // The first question must be answered Yes; any other answer returns false
                    // before the second question is asked.
                    if (MsgU.PytanieStandart("Wersja programu jest nowsza od wersji bazy danych." + Environment.NewLine +
                                             "Baza danych zostanie zaktualizowana z wersji " + major + "." + minor + "." + build + " do " + wersjaProgramu.ToString(3) + Environment.NewLine +
                                             "Czy wykonałeś już archiwizację bazy danych?") != System.Windows.Forms.DialogResult.Yes)
                        return false;

                    // A No here falls through to the final return false, so startup stops without
                    // converting.
                    if (MsgU.PytanieStandart("Czy na pewno chcesz wykonać aktualizację bazy danych?") == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Passes the database's own version so the chain starts from the matching
                        // step; true is returned once the chain has run.
                        Konwersja(major, minor, build);
                        return true;
                    }
                }
                else
                    return true;
                

                return false;
            }
            catch(Exception ex)
            {
                // Any exception raised while reading the version or converting ends here: the
                // message is shown and startup is refused.
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Picks the first step whose source version equals the stored major and minor; each step
        /// except the last calls the next, so one call upgrades all the way. Example: 1.13.x runs
        /// 1.13 to 1.14, then 1.14 to 1.15, then 1.15 to 1.16. The build number is ignored, and any
        /// major other than 1 or a minor of 16 or more does nothing.
        /// </summary>
        static void Konwersja(int major, int minor, int build)
        {
            if (major == 1)
            {
                if (minor == 0)
                    Konwersja_1_0_do_1_1();
                else if (minor == 1)
                    Konwersja_1_1_do_1_2();
                else if (minor == 2)
                    Konwersja_1_2_do_1_3();
                else if (minor == 3)
                    Konwersja_1_3_do_1_4();
                else if (minor == 4)
                    Konwersja_1_4_do_1_5();
                else if (minor == 5)
                    Konwersja_1_5_do_1_6();
                else if (minor == 6)
                    Konwersja_1_6_do_1_7();
                else if (minor == 7)
                    Konwersja_1_7_do_1_8();
                else if (minor == 8)
                    Konwersja_1_8_do_1_9();
                else if (minor == 9)
                    Konwersja_1_9_do_1_10();
                else if (minor == 10)
                    Konwersja_1_10_do_1_11();
                else if (minor == 11)
                    Konwersja_1_11_do_1_12();
                else if (minor == 12)
                    Konwersja_1_12_do_1_13();
                else if (minor == 13)
                    Konwersja_1_13_do_1_14();
                else if (minor == 14)
                    Konwersja_1_14_do_1_15();
                else if (minor == 15)
                    Konwersja_1_15_do_1_16();            
            }
        }


        /// <summary>
        /// Last step of the chain. It gives existing domestic RS rows their operation text, adds RS
        /// rows for the other VAT kinds, writes 1.16.0, then replaces all three document triggers
        /// so that they filter on SdTypDok = Dokument. With that filter a deletion in dokDocument
        /// no longer removes status rows recorded for finance documents that carry the same id. The
        /// version is written before the triggers are altered.
        /// </summary>
        static void Konwersja_1_15_do_1_16()
        {
            // Only rows of the domestic VAT kind for RS type with the invoice subtype receive
            // 'Sprzedaż krajowa - S'.
            string zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_UstawieniaDok + " SET " + t.ud.UdRodzajOperacjiVAT + " = 'Sprzedaż krajowa - S' WHERE " + t.ud.UdRodzajTransakcjiVAT + " = " + (int)eRodzajTransakcjiVAT.Krajowa + " AND ((" + t.ud.UdDokTyp + " = " + (int)eTypDok.SprzedazRachunek + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuSprzedazy.Faktura + ") )";
            MsSqlU.ExeCom(zapytanie);

            // Adds one configuration row per VAT kind for RS with the invoice subtype. The
            // domestic kind is inserted here too, alongside the row updated just above if one
            // exists.
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.Krajowa, "Sprzedaż krajowa - S");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów (poza UE) - EX");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciążenie - OOs");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");
            
            // From here the database reports 1.16.0, which SprawdzWersje compares on later starts.
            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.16.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);


            string typyDok = TypyDokTrigger();

            // The new insert trigger writes SdIdDok, SdStatus and SdDataStatusu only; SdTypDok
            // takes the column default set to Dokument by the 1.9 step, which is why this step can
            // only run after that one.
            zapytanie = "ALTER TRIGGER zzzqaInv_dokDocument_Insert" + Environment.NewLine +
                        " ON " + gtU.na.dokDocument + Environment.NewLine +
                        " AFTER INSERT" + Environment.NewLine +
                        " AS  " + Environment.NewLine +
                        " DECLARE @dok_id int, @typ int, @podtyp int, @jest_triggerek int" + Environment.NewLine +
                        " select @dok_id = dok_Id , @typ = dok_Typ, @podtyp = dok_Podtyp  from Inserted " + Environment.NewLine +
                        " if " + Environment.NewLine + typyDok + Environment.NewLine +
                        " begin" + Environment.NewLine +
                        " select TOP 1 @jest_triggerek = (" + t.sd.SdId + ") from " + eTabl.Zzzqa_Inv_StatusDok + " where " + t.sd.SdIdDok + " = @dok_Id and " + t.sd.SdTypDok + " = " + (int)eTypDokuMag.Dokument + " and (" + t.sd.SdStatus + " = " + (int)eStatusDok.Niewysl + " or " + t.sd.SdStatus + " = " + (int)eStatusDok.ZmodyfNiewysl + ")" + Environment.NewLine +
                        " if (@jest_triggerek is null) " + Environment.NewLine +
                        " INSERT INTO " + eTabl.Zzzqa_Inv_StatusDok + "(" + t.sd.SdIdDok + ", " + t.sd.SdStatus + ", " + t.sd.SdDataStatusu + ") " + Environment.NewLine +
                        " VALUES (@dok_id, " + (int)eStatusDok.Niewysl + ", GETDATE()) " + Environment.NewLine +
                        " else  UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET " + t.sd.SdStatus + " = " + (int)eStatusDok.Niewysl + ", " + t.sd.SdDataStatusu + " = GETDATE() WHERE " + t.sd.SdId + " = @jest_triggerek" + Environment.NewLine +
                        " end" + Environment.NewLine;
            MsSqlU.ExeCom(zapytanie);

            // Same change to the update trigger: the open-row lookup now also requires SdTypDok =
            // Dokument. This text has no booking-status test, so it replaces the condition the 1.1
            // step added.
            zapytanie = "ALTER TRIGGER zzzqaInv_dokDocument_Update" + Environment.NewLine +
                        " ON " + gtU.na.dokDocument + Environment.NewLine +
                        " AFTER UPDATE" + Environment.NewLine +
                        " AS  " + Environment.NewLine +
                        " DECLARE @dok_id int, @typ int, @podtyp int, @jest_triggerek int" + Environment.NewLine +
                        " select @dok_id = dok_Id , @typ = dok_Typ, @podtyp = dok_Podtyp  from Inserted " + Environment.NewLine +
                        " if " + Environment.NewLine + typyDok + Environment.NewLine +
                        " begin" + Environment.NewLine +
                        " select TOP 1 @jest_triggerek = (" + t.sd.SdId + ") from " + eTabl.Zzzqa_Inv_StatusDok + " where " + t.sd.SdIdDok + " = @dok_Id and " + t.sd.SdTypDok + " = " + (int)eTypDokuMag.Dokument + " and (" + t.sd.SdStatus + " = " + (int)eStatusDok.Niewysl + " or " + t.sd.SdStatus + " = " + (int)eStatusDok.ZmodyfNiewysl + ")" + Environment.NewLine +
                        " if (@jest_triggerek is null) " + Environment.NewLine +
                        " INSERT INTO " + eTabl.Zzzqa_Inv_StatusDok + "(" + t.sd.SdIdDok + ", " + t.sd.SdStatus + ", " + t.sd.SdDataStatusu + ") " + Environment.NewLine +
                        " VALUES (@dok_id, " + (int)eStatusDok.ZmodyfNiewysl + ", GETDATE()) " + Environment.NewLine +
                        " else  UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET " + t.sd.SdDataStatusu + " = GETDATE() WHERE " + t.sd.SdId + " = @jest_triggerek" + Environment.NewLine +
                        " end" + Environment.NewLine;
            MsSqlU.ExeCom(zapytanie);

            // The delete trigger now removes only status rows tagged as Dokument for the deleted
            // id.
            zapytanie = "ALTER TRIGGER zzzqaInv_dokDocument_Delete" + Environment.NewLine +
                        " ON " + gtU.na.dokDocument + Environment.NewLine +
                        " AFTER DELETE" + Environment.NewLine +
                        " AS  " + Environment.NewLine +
                        " DECLARE @dok_id int, @typ int, @podtyp int, @jest_triggerek int" + Environment.NewLine +
                        " select @dok_id = dok_Id , @typ = dok_Typ, @podtyp = dok_Podtyp from Deleted " + Environment.NewLine +
                        " if " + Environment.NewLine + typyDok + Environment.NewLine +
                        " begin" + Environment.NewLine +
                        " DELETE FROM " + eTabl.Zzzqa_Inv_StatusDok + " WHERE " + t.sd.SdIdDok + " = @dok_id and " + t.sd.SdTypDok + " = " + (int)eTypDokuMag.Dokument + Environment.NewLine +
                        " end" + Environment.NewLine;
            MsSqlU.ExeCom(zapytanie);
        }


        /// <summary>
        /// Adds the VAT transaction kind and VAT operation text columns to the document
        /// configuration and an attachments flag to the settings. It back-fills the operation text
        /// for domestic rows, then inserts one row per document kind and foreign VAT kind. Writes
        /// 1.15.0 and calls the next step.
        /// </summary>
        static void Konwersja_1_14_do_1_15()
        {
            // Both new columns are NOT NULL with defaults, so every existing configuration row
            // receives 0 and an empty text without a separate update.
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_UstawieniaDok + " ADD " + t.ud.UdRodzajTransakcjiVAT + " int NOT NULL DEFAULT 0," +
                                                                                           t.ud.UdRodzajOperacjiVAT + " varchar(255) NOT NULL DEFAULT ''";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsZalaczniki + " bit NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(zapytanie);

            // Sets 'Sprzedaż krajowa - S' on domestic rows for eleven type and subtype pairs: five
            // invoice variants, two corrections, VAT external issue, two customer orders and the
            // named receipt.
            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_UstawieniaDok + " SET " + t.ud.UdRodzajOperacjiVAT + " = 'Sprzedaż krajowa - S' WHERE " + t.ud.UdRodzajTransakcjiVAT + " = "+(int)eRodzajTransakcjiVAT.Krajowa+" AND ((" + t.ud.UdDokTyp + " = "+(int)eTypDok.FakturaSprzedazy+" AND " + t.ud.UdDokPodTyp + " = "+(int)eTypPodtypuSprzedazy.Faktura+") OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.FakturaSprzedazy + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuSprzedazy.FakturaSprzedazyZbiorcza + ") "
                                                                                                                                               + " OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.FakturaSprzedazy + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuSprzedazy.FakturaZaliczkowaZbiorcza + ") "
                                                                                                                                               + " OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.FakturaSprzedazy + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuSprzedazy.FakturaZaliczkowaCzastkowaNowa + ") "
                                                                                                                                               + " OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.FakturaSprzedazy + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuSprzedazy.FakturaZaliczkowaKoncowaNowa + ") "
                                                                                                                                               + " OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.KFakturaSprzedazy + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuSprzedazy.Faktura + ") "
                                                                                                                                               + " OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.KFakturaSprzedazy + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuKorektySprzedazy.KFSzc + ") "
                                                                                                                                               + " OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.WydanieZewnetrzneNotOdbior + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuZew.WydanieZewTowaryVAT + ") "
                                                                                                                                               + " OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.ZamowienieOdOdbiorcy + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowar + ") "
                                                                                                                                               + " OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.ZamowienieOdOdbiorcy + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowarVat + ") "
                                                                                                                                               + " OR (" + t.ud.UdDokTyp + " = " + (int)eTypDok.SprzedazParagon + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuParagonu.PAPfPapFv + ") )";
            MsSqlU.ExeCom(zapytanie);

            // Supplier orders are purchases, so their domestic rows receive the purchase wording
            // instead.
            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_UstawieniaDok + " SET " + t.ud.UdRodzajOperacjiVAT + " = 'Zakup krajowy - Z' WHERE " + t.ud.UdRodzajTransakcjiVAT + " = " + (int)eRodzajTransakcjiVAT.Krajowa + " AND ((" + t.ud.UdDokTyp + " = " + (int)eTypDok.ZamowienieDostawcy + " AND " + t.ud.UdDokPodTyp + " = " + (int)eTypPodtypuZD.ZamowienieDostawcyTowary + ") )";
            MsSqlU.ExeCom(zapytanie);



            // Each block below adds one configuration row per foreign VAT kind for a single type
            // and subtype pair. The domestic row for these pairs already existed and was updated
            // above, so it is not inserted again.
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.FakturaSprzedaży, "FS - faktura sprzedaży", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów (poza UE) - EX");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.FakturaSprzedaży, "FS - faktura sprzedaży", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.FakturaSprzedaży, "FS - faktura sprzedaży", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.FakturaSprzedaży, "FS - faktura sprzedaży", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.FakturaSprzedaży, "FS - faktura sprzedaży", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciążenie - OOs");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.FakturaSprzedaży, "FS - faktura sprzedaży", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");


            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaSprzedazyZbiorcza, (int)eIdDokumentu.FakturaSprzedaży, "FSz - faktura sprzedaży zbiorcza", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaSprzedazyZbiorcza, (int)eIdDokumentu.FakturaSprzedaży, "FSz - faktura sprzedaży zbiorcza", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaSprzedazyZbiorcza, (int)eIdDokumentu.FakturaSprzedaży, "FSz - faktura sprzedaży zbiorcza", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaSprzedazyZbiorcza, (int)eIdDokumentu.FakturaSprzedaży, "FSz - faktura sprzedaży zbiorcza", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaSprzedazyZbiorcza, (int)eIdDokumentu.FakturaSprzedaży, "FSz - faktura sprzedaży zbiorcza", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciążenie - OOs");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaSprzedazyZbiorcza, (int)eIdDokumentu.FakturaSprzedaży, "FSz - faktura sprzedaży zbiorcza", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");

            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaZbiorcza, (int)eIdDokumentu.FakturaSprzedaży_Zal, "FSzal - faktura sprzedaży zaliczkowa", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaZbiorcza, (int)eIdDokumentu.FakturaSprzedaży_Zal, "FSzal - faktura sprzedaży zaliczkowa", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaZbiorcza, (int)eIdDokumentu.FakturaSprzedaży_Zal, "FSzal - faktura sprzedaży zaliczkowa", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaZbiorcza, (int)eIdDokumentu.FakturaSprzedaży_Zal, "FSzal - faktura sprzedaży zaliczkowa", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaZbiorcza, (int)eIdDokumentu.FakturaSprzedaży_Zal, "FSzal - faktura sprzedaży zaliczkowa", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciążenie - OOs");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaZbiorcza, (int)eIdDokumentu.FakturaSprzedaży_Zal, "FSzal - faktura sprzedaży zaliczkowa", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");

            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaCzastkowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa cząstkowa (nowa)", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaCzastkowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa cząstkowa (nowa)", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaCzastkowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa cząstkowa (nowa)", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaCzastkowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa cząstkowa (nowa)", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaCzastkowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa cząstkowa (nowa)", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciązenie - OOs");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaCzastkowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa cząstkowa (nowa)", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");

            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaKoncowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa końcowa (nowa)", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaKoncowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa końcowa (nowa)", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaKoncowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa końcowa (nowa)", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaKoncowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa końcowa (nowa)", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaKoncowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa końcowa (nowa)", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciązenie - OOs");
            InsertNowyTypDok((int)eTypDok.FakturaSprzedazy, (int)eTypPodtypuSprzedazy.FakturaZaliczkowaKoncowaNowa, (int)eIdDokumentu.FakturaSprzedaży_Zal_c, "FSzc - faktura sprzedaży zaliczkowa końcowa (nowa)", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");


            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.KFS, "KFS - Korekta faktury sprzedaży", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.KFS, "KFS - Korekta faktury sprzedaży", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.KFS, "KFS - Korekta faktury sprzedaży", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.KFS, "KFS - Korekta faktury sprzedaży", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.KFS, "KFS - Korekta faktury sprzedaży", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciązenie - OOs");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuSprzedazy.Faktura, (int)eIdDokumentu.KFS, "KFS - Korekta faktury sprzedaży", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");

            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuKorektySprzedazy.KFSzc, (int)eIdDokumentu.KFS, "KFSzc - korekta faktury sprzedaży zaliczkowej cząstkowej (nowa)", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuKorektySprzedazy.KFSzc, (int)eIdDokumentu.KFS, "KFSzc - korekta faktury sprzedaży zaliczkowej cząstkowej (nowa)", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuKorektySprzedazy.KFSzc, (int)eIdDokumentu.KFS, "KFSzc - korekta faktury sprzedaży zaliczkowej cząstkowej (nowa)", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuKorektySprzedazy.KFSzc, (int)eIdDokumentu.KFS, "KFSzc - korekta faktury sprzedaży zaliczkowej cząstkowej (nowa)", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuKorektySprzedazy.KFSzc, (int)eIdDokumentu.KFS, "KFSzc - korekta faktury sprzedaży zaliczkowej cząstkowej (nowa)", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciązenie - OOs");
            InsertNowyTypDok((int)eTypDok.KFakturaSprzedazy, (int)eTypPodtypuKorektySprzedazy.KFSzc, (int)eIdDokumentu.KFS, "KFSzc - korekta faktury sprzedaży zaliczkowej cząstkowej (nowa)", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");


            InsertNowyTypDok((int)eTypDok.WydanieZewnetrzneNotOdbior, (int)eTypPodtypuZew.WydanieZewTowaryVAT, (int)eIdDokumentu.WZ, "WZv - wydanie zewnętrzne z VAT", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.WydanieZewnetrzneNotOdbior, (int)eTypPodtypuZew.WydanieZewTowaryVAT, (int)eIdDokumentu.WZ, "WZv - wydanie zewnętrzne z VAT", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.WydanieZewnetrzneNotOdbior, (int)eTypPodtypuZew.WydanieZewTowaryVAT, (int)eIdDokumentu.WZ, "WZv - wydanie zewnętrzne z VAT", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.WydanieZewnetrzneNotOdbior, (int)eTypPodtypuZew.WydanieZewTowaryVAT, (int)eIdDokumentu.WZ, "WZv - wydanie zewnętrzne z VAT", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.WydanieZewnetrzneNotOdbior, (int)eTypPodtypuZew.WydanieZewTowaryVAT, (int)eIdDokumentu.WZ, "WZv - wydanie zewnętrzne z VAT", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciązenie - OOs");
            InsertNowyTypDok((int)eTypDok.WydanieZewnetrzneNotOdbior, (int)eTypPodtypuZew.WydanieZewTowaryVAT, (int)eIdDokumentu.WZ, "WZv - wydanie zewnętrzne z VAT", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");


            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowar, (int)eIdDokumentu.ZO, "ZK - zamówienie od klienta", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowar, (int)eIdDokumentu.ZO, "ZK - zamówienie od klienta", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowar, (int)eIdDokumentu.ZO, "ZK - zamówienie od klienta", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowar, (int)eIdDokumentu.ZO, "ZK - zamówienie od klienta", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowar, (int)eIdDokumentu.ZO, "ZK - zamówienie od klienta", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciązenie - OOs");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowar, (int)eIdDokumentu.ZO, "ZK - zamówienie od klienta", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");

            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowarVat, (int)eIdDokumentu.ZO_VAT, "ZKzal - zamówienie od klienta zaliczkowe", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowarVat, (int)eIdDokumentu.ZO_VAT, "ZKzal - zamówienie od klienta zaliczkowe", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowarVat, (int)eIdDokumentu.ZO_VAT, "ZKzal - zamówienie od klienta zaliczkowe", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowarVat, (int)eIdDokumentu.ZO_VAT, "ZKzal - zamówienie od klienta zaliczkowe", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowarVat, (int)eIdDokumentu.ZO_VAT, "ZKzal - zamówienie od klienta zaliczkowe", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciązenie - OOs");
            InsertNowyTypDok((int)eTypDok.ZamowienieOdOdbiorcy, (int)eTypPodtypuZOOd.ZamowieniaOdbiorcyTowarVat, (int)eIdDokumentu.ZO_VAT, "ZKzal - zamówienie od klienta zaliczkowe", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");


            InsertNowyTypDok((int)eTypDok.SprzedazParagon, (int)eTypPodtypuParagonu.PAPfPapFv, (int)eIdDokumentu.PAi, "PAi - paragon imienny", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów - EX");
            InsertNowyTypDok((int)eTypDok.SprzedazParagon, (int)eTypPodtypuParagonu.PAPfPapFv, (int)eIdDokumentu.PAi, "PAi - paragon imienny", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.SprzedazParagon, (int)eTypPodtypuParagonu.PAPfPapFv, (int)eIdDokumentu.PAi, "PAi - paragon imienny", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.SprzedazParagon, (int)eTypPodtypuParagonu.PAPfPapFv, (int)eIdDokumentu.PAi, "PAi - paragon imienny", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.SprzedazParagon, (int)eTypPodtypuParagonu.PAPfPapFv, (int)eIdDokumentu.PAi, "PAi - paragon imienny", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciązenie - OOs");
            InsertNowyTypDok((int)eTypDok.SprzedazParagon, (int)eTypPodtypuParagonu.PAPfPapFv, (int)eIdDokumentu.PAi, "PAi - paragon imienny", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");

            // Supplier orders pass 115 directly as the pattern value, use import and acquisition
            // wording, and get no row for sales outside the country, so this block has five rows
            // where the others have six.
            InsertNowyTypDok((int)eTypDok.ZamowienieDostawcy, (int)eTypPodtypuZD.ZamowienieDostawcyTowary, 115, "ZD - zamówienie do dostawcy", (int)eRodzajTransakcjiVAT.EksportPoza, "Import towarów - IM");
            InsertNowyTypDok((int)eTypDok.ZamowienieDostawcy, (int)eTypPodtypuZD.ZamowienieDostawcyTowary, 115, "ZD - zamówienie do dostawcy", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowe nabycie towarów - WNT");
            InsertNowyTypDok((int)eTypDok.ZamowienieDostawcy, (int)eTypPodtypuZD.ZamowienieDostawcyTowary, 115, "ZD - zamówienie do dostawcy", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTN");
            InsertNowyTypDok((int)eTypDok.ZamowienieDostawcy, (int)eTypPodtypuZD.ZamowienieDostawcyTowary, 115, "ZD - zamówienie do dostawcy", (int)eRodzajTransakcjiVAT.EksportUslug, "Import usług - IMU");
            InsertNowyTypDok((int)eTypDok.ZamowienieDostawcy, (int)eTypPodtypuZD.ZamowienieDostawcyTowary, 115, "ZD - zamówienie do dostawcy", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciązenie - OOz");

            // RS with the eTypPodtypuRachSprzedazy subtype gets all seven kinds, domestic
            // included, because no domestic RS row was updated in this step.
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuRachSprzedazy.RachunekSprzedazy, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.Krajowa, "Sprzedaż krajowa - S");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuRachSprzedazy.RachunekSprzedazy, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.EksportPoza, "Eksport towarów (poza UE) - EX");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuRachSprzedazy.RachunekSprzedazy, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.WewnWspolnotDostawy, "Wewnątrzwspólnotowa dostawa towarów - WDT");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuRachSprzedazy.RachunekSprzedazy, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.TrojstronTransakcja, "Transakcja trójstronna - WTTD");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuRachSprzedazy.RachunekSprzedazy, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.EksportUslug, "Eksport usług - EXU");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuRachSprzedazy.RachunekSprzedazy, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.OdwrotneObciazenie, "Odwrotne obciążenie - OOs");
            InsertNowyTypDok((int)eTypDok.SprzedazRachunek, (int)eTypPodtypuRachSprzedazy.RachunekSprzedazy, (int)eIdDokumentu.RS, "RS - rachunek sprzedaży", (int)eRodzajTransakcjiVAT.SprzedazPozaTerytuKraju, "Sprzedaż poza terytorium kraju - SPTK");


            // Written only after all inserts, so the stored version is not raised to 1.15.0 until
            // this step's statements have been issued.
            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.15.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_15_do_1_16();            
        }

        /// <summary>
        /// Adds an SMS API id column to both the settings and the SMS settings tables, with an
        /// empty default, writes 1.14.0 and continues the chain.
        /// </summary>
        static void Konwersja_1_13_do_1_14()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsSmsApiId + " varchar(50) NOT NULL DEFAULT ''";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_UstawieniaSms + " ADD " + t.sms.SmsApiId + " varchar(50) NOT NULL DEFAULT ''";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.14.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_14_do_1_15();
        }

        /// <summary>
        /// Adds a flag column defaulting to 0 to the settings table, writes 1.13.0 and continues.
        /// </summary>
        static void Konwersja_1_12_do_1_13()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsLogiPiszDoPliku + " bit NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.13.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_13_do_1_14();
        }


        /// <summary>
        /// Widens the layout table with more lookup, text, checked-combo, date and second-grid
        /// columns. All the text columns are NOT NULL with empty defaults, so rows already stored
        /// stay valid.
        /// </summary>
        static void Konwersja_1_11_do_1_12()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Pamietanie + " ADD " +
                               t.pa.PaLook4 + " varchar(8000) NOT NULL DEFAULT '', " +
                               t.pa.PaTxt1 + " varchar(8000) NOT NULL DEFAULT '', " +
                               t.pa.PaTxt2 + " varchar(8000) NOT NULL DEFAULT '', " +
                               t.pa.PaTxt3 + " varchar(8000) NOT NULL DEFAULT '', " +
                               t.pa.PaTxt4 + " varchar(8000) NOT NULL DEFAULT '', " +
                               t.pa.PaCheckedCombo3 + " varchar(8000) NOT NULL DEFAULT '', " +
                               t.pa.PaCheckedCombo4 + " varchar(8000) NOT NULL DEFAULT '', " +
                               t.pa.PaData3 + " datetime NULL, " +
                               t.pa.PaData4 + " datetime NULL, " +
                               t.pa.PaGrid2 + " text NOT NULL DEFAULT ''";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.12.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_12_do_1_13();
        }


        /// <summary>
        /// Loads template rows from an embedded resource into the template table; the UNIQUE name
        /// constraint means a name already present is rejected by the database. Writes 1.11.0 and
        /// continues.
        /// </summary>
        static void Konwersja_1_10_do_1_11()
        {
            string resource = Pelmeto.Properties.Resources.Zzzqa_Inv_Szablony_1_11;
            MsSqlU.WczytajTabeleXml(new System.IO.StringReader(resource), eTabl.Zzzqa_Inv_Szablony.ToString(), false);
            
            string zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.11.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_11_do_1_12();
        }


        /// <summary>
        /// Adds SdTypDok with default Dokument, so every status row already present is tagged as a
        /// warehouse document. It then adds KP and KW configuration rows and creates insert, update
        /// and delete triggers on nz__Finanse that write status rows tagged DokObrFin. Writes
        /// 1.10.0 and continues.
        /// </summary>
        static void Konwersja_1_9_do_1_10()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_StatusDok + " ADD " + t.sd.SdTypDok + " int NOT NULL DEFAULT " + (int)eTypDokuMag.Dokument;
            MsSqlU.ExeCom(zapytanie);



            // Finance triggers use only the type condition, because finance rows are checked by
            // type alone.
            string typyDokFin = TypyFinDokTrigger();

            // Uses the KP/KW insert without VAT columns because those columns are only added by
            // the 1.14 to 1.15 step, later in the chain.
            InsertNowyTypDokKpKw((int)eTypDok.Znf_KP, (int)eTypPodtypuKP.KP, (int)eIdDokumentu.KP, "KP - kasa przyjmie");
            InsertNowyTypDokKpKw((int)eTypDok.Znf_KW, (int)eTypPodtypuKW.KW, (int)eIdDokumentu.KW, "KW - kasa wyda");


            // Works the same as the document insert trigger, but it also writes SdTypDok, and its
            // open-row lookup matches SdTypDok too.
            zapytanie = "CREATE TRIGGER zzzqaInv_nz__Finanse_Insert" + Environment.NewLine +
                        " ON " + gtU.na.nz__Finanse + Environment.NewLine +
                        " AFTER INSERT" + Environment.NewLine +
                        " AS  " + Environment.NewLine +
                        " DECLARE @dok_id int, @typ int, @jest_triggerek int" + Environment.NewLine +
                        " select @dok_id = " + gtU.nzf.nz_Id + " , @typ = " + gtU.nzf.nz_Typ + " from Inserted " + Environment.NewLine +
                        " if " + Environment.NewLine + typyDokFin + Environment.NewLine +
                        " begin" + Environment.NewLine +
                        " select TOP 1 @jest_triggerek = (" + t.sd.SdId + ") from " + eTabl.Zzzqa_Inv_StatusDok + " where " + t.sd.SdIdDok + " = @dok_Id and " + t.sd.SdTypDok + " = " + (int)eTypDokuMag.DokObrFin + " and (" + t.sd.SdStatus + " = " + (int)eStatusDok.Niewysl + " or " + t.sd.SdStatus + " = " + (int)eStatusDok.ZmodyfNiewysl + ")" + Environment.NewLine +
                        " if (@jest_triggerek is null) " + Environment.NewLine +
                        " INSERT INTO " + eTabl.Zzzqa_Inv_StatusDok + "(" + t.sd.SdIdDok + ", " + t.sd.SdStatus + ", " + t.sd.SdDataStatusu + ", " + t.sd.SdTypDok + ") " + Environment.NewLine +
                        " VALUES (@dok_id, " + (int)eStatusDok.Niewysl + ", GETDATE(), " + (int)eTypDokuMag.DokObrFin + ") " + Environment.NewLine +
                        " else  UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET " + t.sd.SdStatus + " = " + (int)eStatusDok.Niewysl + ", " + t.sd.SdDataStatusu + " = GETDATE() WHERE " + t.sd.SdId + " = @jest_triggerek" + Environment.NewLine +
                        " end" + Environment.NewLine;
            // Executes the finance insert trigger; its open-row lookup and insert carry SdTypDok =
            // DokObrFin, so it never touches rows of warehouse documents with the same id.
            MsSqlU.ExeCom(zapytanie);

            // Finance update trigger: a new open row gets ZmodyfNiewysl tagged DokObrFin, and an
            // existing open row only has its date refreshed.
            zapytanie = "CREATE TRIGGER zzzqaInv_nz__Finanse_Update" + Environment.NewLine +
                        " ON " + gtU.na.nz__Finanse + Environment.NewLine +
                        " AFTER UPDATE" + Environment.NewLine +
                        " AS  " + Environment.NewLine +
                        " DECLARE @dok_id int, @typ int, @jest_triggerek int" + Environment.NewLine +
                        " select @dok_id = " + gtU.nzf.nz_Id + " , @typ = " + gtU.nzf.nz_Typ + " from Inserted " + Environment.NewLine +
                        " if " + Environment.NewLine + typyDokFin + Environment.NewLine +
                        " begin" + Environment.NewLine +
                        " select TOP 1 @jest_triggerek = (" + t.sd.SdId + ") from " + eTabl.Zzzqa_Inv_StatusDok + " where " + t.sd.SdIdDok + " = @dok_Id and " + t.sd.SdTypDok + " = " + (int)eTypDokuMag.DokObrFin + " and (" + t.sd.SdStatus + " = " + (int)eStatusDok.Niewysl + " or " + t.sd.SdStatus + " = " + (int)eStatusDok.ZmodyfNiewysl + ")" + Environment.NewLine +
                        " if (@jest_triggerek is null) " + Environment.NewLine +
                        " INSERT INTO " + eTabl.Zzzqa_Inv_StatusDok + "(" + t.sd.SdIdDok + ", " + t.sd.SdStatus + ", " + t.sd.SdDataStatusu + ", " + t.sd.SdTypDok + ") " + Environment.NewLine +
                        " VALUES (@dok_id, " + (int)eStatusDok.ZmodyfNiewysl + ", GETDATE(), " + (int)eTypDokuMag.DokObrFin + ") " + Environment.NewLine +
                        " else  UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET " + t.sd.SdDataStatusu + " = GETDATE() WHERE " + t.sd.SdId + " = @jest_triggerek" + Environment.NewLine +
                        " end" + Environment.NewLine;
            MsSqlU.ExeCom(zapytanie);

            // Finance delete trigger: removes only DokObrFin status rows for the deleted id.
            zapytanie = "CREATE TRIGGER zzzqaInv_nz__Finanse_Delete" + Environment.NewLine +
                        " ON " + gtU.na.nz__Finanse + Environment.NewLine +
                        " AFTER DELETE" + Environment.NewLine +
                        " AS  " + Environment.NewLine +
                        " DECLARE @dok_id int, @typ int, @jest_triggerek int" + Environment.NewLine +
                        " select @dok_id = " + gtU.nzf.nz_Id + " , @typ = " + gtU.nzf.nz_Typ + " from Deleted " + Environment.NewLine +
                        " if " + Environment.NewLine + typyDokFin + Environment.NewLine +
                        " begin" + Environment.NewLine +
                        " DELETE FROM " + eTabl.Zzzqa_Inv_StatusDok + " WHERE " + t.sd.SdIdDok + " = @dok_id and " + t.sd.SdTypDok + " = " + (int)eTypDokuMag.DokObrFin + Environment.NewLine +
                        " end" + Environment.NewLine;
            MsSqlU.ExeCom(zapytanie);


            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.10.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            // Continues the chain; skipping this call would leave the database at 1.10.0 while the
            // program expects the later steps.
            Konwersja_1_10_do_1_11();
        }

        /// <summary>
        /// Adds login, contractor-sending and log-file options to the settings, a user column to
        /// the status table and a template-type column to templates, then creates the permissions
        /// table. Status rows already stored are attributed to user 1 through the default.
        /// </summary>
        static void Konwersja_1_8_do_1_9()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsLogWymagane + " bit NOT NULL DEFAULT 0, " +
                                                                                       t.us.UsSprKhWysylaj + " int NOT NULL DEFAULT 1, " +
                                                                                       t.us.UsLogiNieOtwPliku + " bit NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_StatusDok + " ADD " + t.sd.SdUzytkownik + " int NOT NULL DEFAULT 1";
            MsSqlU.ExeCom(zapytanie);


            zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Szablony + " ADD " + t.sz.SzTypSzabl + " int NOT NULL DEFAULT 1";
            MsSqlU.ExeCom(zapytanie);

            // Permission rows pair a user id and a module id with an access bit defaulting to 0;
            // the permissions grid joins on these two ids.
            zapytanie = "CREATE TABLE " + eTabl.Zzzqa_Inv_Uprawnienia + "(" +
                        t.up.UpId + " int IDENTITY NOT NULL, " +
                        t.up.UpIdUzytkownika + " int NOT NULL, " +
                        t.up.UpIdModulu + " int NOT NULL, " +
                        t.up.UpDostep + " bit NOT NULL DEFAULT 0, " +
                        "CONSTRAINT pkInv" + t.up.UpId + " PRIMARY KEY (" + t.up.UpId + "))";
            MsSqlU.ExeCom(zapytanie);



            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.9.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            // Continues the chain at the 1.9 step, which tags status rows by source.
            Konwersja_1_9_do_1_10();
        }

        /// <summary>
        /// Adds two print options to the settings and two checked-combo memory columns to the
        /// layout table, writes 1.8.0 and continues.
        /// </summary>
        static void Konwersja_1_7_do_1_8()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsDrukGrupujKh + " bit NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsDrukIloscKopii + " int NOT NULL DEFAULT 1";
            MsSqlU.ExeCom(zapytanie);


            zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Pamietanie + " ADD " + t.pa.PaCheckedCombo1 + " varchar(8000) NOT NULL DEFAULT '', " +
                                                                                t.pa.PaCheckedCombo2 + " varchar(8000) NOT NULL DEFAULT ''";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.8.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_8_do_1_9();
        }

        /// <summary>
        /// Adds SMS operator settings, creates the per-operator SMS settings table, gives templates
        /// a message type and a linked SMS template id, and adds SMS tracking columns to the status
        /// table. Writes 1.7.0 and continues.
        /// </summary>
        static void Konwersja_1_6_do_1_7()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsSmsOperator + " int NOT NULL DEFAULT 1, " +
                                                                                       t.us.UsSmsAdres + " varchar(100) NOT NULL DEFAULT '', " +
                                                                                       t.us.UsSmsLogin + " varchar(100) NOT NULL DEFAULT '', " +
                                                                                       t.us.UsSmsHaslo + " varchar(255) NOT NULL DEFAULT '', " +
                                                                                       t.us.UsSmsPoleod + " varchar(20) NOT NULL DEFAULT ''";
            MsSqlU.ExeCom(zapytanie);


            zapytanie = "CREATE TABLE " + eTabl.Zzzqa_Inv_UstawieniaSms + "(" +
                        t.sms.SmsId + " int IDENTITY NOT NULL, " +
                        t.sms.SmsIdOperatora + " int NOT NULL, " +
                        t.sms.SmsLogin + " varchar(50) NOT NULL DEFAULT '', " +
                        t.sms.SmsHaslo + " varchar(255) NOT NULL DEFAULT '', " +
                        t.sms.SmsPoleOd + " varchar(50) NOT NULL DEFAULT '', " +
                        "CONSTRAINT pkInv" + t.sms.SmsId + " PRIMARY KEY (" + t.sms.SmsId + "))";
            MsSqlU.ExeCom(zapytanie);


            // Existing templates receive message type 1 and SMS template id 0 through the
            // defaults.
            zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Szablony + " ADD " + t.sz.SzTypWiad + " int NOT NULL DEFAULT 1, " + 
                                                                              t.sz.SzIdSzablSms + " INT NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(zapytanie);


            // The SMS id and status columns are nullable, so status rows unrelated to SMS leave
            // them NULL; the operator defaults to 0.
            zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_StatusDok + " ADD " + t.sd.SdSmsOperator + " int NOT NULL DEFAULT 0, " + 
                                                                               t.sd.SdSmsId + " varchar(255) NULL, " +
                                                                               t.sd.SdSmsStatus + " varchar(1024) NULL";
            MsSqlU.ExeCom(zapytanie);


            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.7.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_7_do_1_8();
        }

        /// <summary>
        /// Adds an SSL flag to the mail settings, defaulting to 0, writes 1.6.0 and continues.
        /// </summary>
        static void Konwersja_1_5_do_1_6()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsMailSsl + " bit NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.6.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_6_do_1_7();
        }

        /// <summary>
        /// Adds three mail-copy options; UsMailBezKopii defaults to 1 and the other two to 0 and an
        /// empty address. Writes 1.5.0 and continues.
        /// </summary>
        static void Konwersja_1_4_do_1_5()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " +
                               t.us.UsMailBezKopiiUkr + " bit NOT NULL DEFAULT 0, " +
                               t.us.UsMailBezKopii + " bit NOT NULL DEFAULT 1, " +
                               t.us.UsMailKopii + " varchar(100) NOT NULL DEFAULT ''";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.5.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_5_do_1_6();
        }

        /// <summary>
        /// Adds a flag defaulting to 0, writes 1.4.0 and continues.
        /// </summary>
        static void Konwersja_1_3_do_1_4()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsSprAnulujZmodyf + " bit NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.4.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_4_do_1_5();
        }


        /// <summary>
        /// Adds a tray flag defaulting to 1, so existing installs get it switched on. Writes 1.3.0
        /// and continues.
        /// </summary>
        static void Konwersja_1_2_do_1_3()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsTray + " bit NOT NULL DEFAULT 1";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.3.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_3_do_1_4();
        }

        /// <summary>
        /// Replaces the update trigger so it also reads dok_StatusKsieg and acts only when that
        /// value is 0 or 2. The type condition is an OR chain, so it is wrapped in parentheses;
        /// without them AND would bind only to the last type pair and every other pair would pass
        /// whatever the status. Writes 1.2.0 and continues.
        /// </summary>
        static void Konwersja_1_1_do_1_2()
        {
            string typyDok = TypyDokTrigger();

            string zapytanie = "ALTER TRIGGER zzzqaInv_dokDocument_Update" + Environment.NewLine +
                                " ON " + gtU.na.dokDocument + Environment.NewLine +
                                " AFTER UPDATE" + Environment.NewLine +
                                " AS  " + Environment.NewLine +
                                " DECLARE @dok_id int, @typ int, @podtyp int, @jest_triggerek int, @status int" + Environment.NewLine +
                                " select @dok_id = dok_Id , @typ = dok_Typ, @podtyp = dok_Podtyp, @status = dok_StatusKsieg from Inserted " + Environment.NewLine +
                                " if (" + Environment.NewLine + typyDok + Environment.NewLine + ") " + Environment.NewLine +
                                " and (@status = 0 or @status = 2)" + Environment.NewLine +
                                " begin" + Environment.NewLine +
                                " select TOP 1 @jest_triggerek = ("+t.sd.SdId+") from "+eTabl.Zzzqa_Inv_StatusDok+" where "+t.sd.SdIdDok+" = @dok_Id and ("+t.sd.SdStatus+" = "+(int)eStatusDok.Niewysl+" or "+t.sd.SdStatus+" = "+(int)eStatusDok.ZmodyfNiewysl+")" + Environment.NewLine +
                                " if (@jest_triggerek is null) " + Environment.NewLine +
                                " INSERT INTO " + eTabl.Zzzqa_Inv_StatusDok + "(" + t.sd.SdIdDok + ", " + t.sd.SdStatus + ", " + t.sd.SdDataStatusu + ") " + Environment.NewLine +
                                " VALUES (@dok_id, " + (int)eStatusDok.ZmodyfNiewysl + ", GETDATE()) " + Environment.NewLine +
                                " else  UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET "+t.sd.SdDataStatusu+" = GETDATE() WHERE "+t.sd.SdId+" = @jest_triggerek" + Environment.NewLine +
                                " end" + Environment.NewLine;
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.2.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_2_do_1_3();
        }

        /// <summary>
        /// Adds the days-back and contractor-feature options, both defaulting to 0, writes 1.1.0
        /// and continues.
        /// </summary>
        static void Konwersja_1_0_do_1_1()
        {
            string zapytanie = "ALTER TABLE " + eTabl.Zzzqa_Inv_Ustawienia + " ADD " + t.us.UsSprLiczbaDniWstecz + " int NOT NULL DEFAULT 0, " +
                                                                                       t.us.UsSprKhCecha + " int NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(zapytanie);

            zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsWersja + " = '1.1.0' WHERE " + t.us.UsId + " = 1";
            MsSqlU.ExeCom(zapytanie);

            Konwersja_1_1_do_1_2();
        }


        /// <summary>
        /// Inserts one configuration row. idWzorca is written to the UdWzorzecTyp column, not
        /// UdWzorzecId, and text values go through kU.s while numbers are concatenated directly.
        /// Columns not listed take their table defaults, so UdWysylaj, UdIdSzabl and UdWzorzecId
        /// start at 0.
        /// </summary>
        static void InsertNowyTypDok(int dokTyp, int dokPodTyp, int idWzorca, string nazwa, int RodzajTransakcjiVAT, string RodzajOperacjiVAT)
        {
            string zapytanie = "INSERT INTO " + eTabl.Zzzqa_Inv_UstawieniaDok + "(" +
                               t.ud.UdDokTyp + ", " + t.ud.UdDokPodTyp + ", " + t.ud.UdWzorzecTyp + ", " + t.ud.UdDokNazwa + ", " + t.ud.UdRodzajTransakcjiVAT + ", " + t.ud.UdRodzajOperacjiVAT + ") VALUES (" +
                                dokTyp + ", " + dokPodTyp + ", " + idWzorca + ", " + kU.s(nazwa) + ", " + RodzajTransakcjiVAT + ", " + kU.s(RodzajOperacjiVAT) + ")";
            MsSqlU.ExeCom(zapytanie);
        }

        /// <summary>
        /// Same as InsertNowyTypDok but without the two VAT columns, so it can run in the 1.9 step,
        /// before those columns exist.
        /// </summary>
        static void InsertNowyTypDokKpKw(int dokTyp, int dokPodTyp, int idWzorca, string nazwa)
        {
            string zapytanie = "INSERT INTO " + eTabl.Zzzqa_Inv_UstawieniaDok + "(" +
                               t.ud.UdDokTyp + ", " + t.ud.UdDokPodTyp + ", " + t.ud.UdWzorzecTyp + ", " + t.ud.UdDokNazwa + ") VALUES (" +
                                dokTyp + ", " + dokPodTyp + ", " + idWzorca + ", " + kU.s(nazwa) + ")";
            MsSqlU.ExeCom(zapytanie);
        }

        /// <summary>
        /// Returns the remembered-state row for a view, creating it first when absent. The inserted
        /// row sets only PaIdWidoku and the other columns take their defaults; the select is then
        /// run again so the returned row comes from the database. This is the method that creates
        /// the row the layout save updates.
        /// </summary>
        public static DataRow PamietanieToDataRow(eTabl tabl)
        {
            string zapytanie = "SELECT * FROM " + eTabl.Zzzqa_Inv_Pamietanie + " WHERE " + t.pa.PaIdWidoku + " = " + (int)tabl;
            DataRow dr = MsSqlU.ExeComToDataRow(zapytanie);
            if (dr == null)
            {
                string zapytanieInsert = "INSERT INTO " + eTabl.Zzzqa_Inv_Pamietanie + "(" + t.pa.PaIdWidoku + ") VALUES (" + (int)tabl + ")";
                MsSqlU.ExeCom(zapytanieInsert);
                dr = MsSqlU.ExeComToDataRow(zapytanie);
            }
            return dr;
        }

        /// <summary>
        /// Fills the user grid with active users (Status = 1) and always leaves out user 1. The
        /// layout is saved before the new data replaces the columns and restored after the editors
        /// are set up.
        /// </summary>
        public static bool PersonelToGrid(GridControl grid, bool saveLayout, bool restoreLayout, eTabl tabl)
        {
            // The layout is captured before the reload, so column changes made by the user are
            // kept.
            if (saveLayout)
                SaveGridLayout(tabl, grid.MainView as GridView);
            // colUprawn is a constant 0 column that exists only to host the hyperlink editor; it
            // carries no data.
            string zapytanie = "SELECT " + gtU.uz.uz_id + " AS 'Id', " + gtU.uz.Nazwisko + " AS '" + gtU.Get(gtU.uz.Nazwisko) + "', " + gtU.uz.Imie + " AS '" + gtU.Get(gtU.uz.Imie) + "', 0 AS  'colUprawn' FROM " + gtU.na.zzzqaInv_Uzytkownik + " WHERE " + gtU.uz.Status + " = 1 AND " + gtU.uz.uz_id + " <> 1 ORDER BY " + gtU.uz.Nazwisko + ", " + gtU.uz.Imie + "";
            bool ok = MsSqlU.ExeComToGrid(zapytanie, grid, false);

            if (ok)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;



                    // The editor is registered in the grid's repository before being assigned to
                    // the column.
                    DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repHyp = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
                    grid.RepositoryItems.Add(repHyp);
                    gw.Columns["colUprawn"].ColumnEdit = repHyp;
                    gw.Columns["colUprawn"].Caption = "Uprawnienia";
                    gw.Columns["colUprawn"].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

                    // Sets the text the link shows in each row.
                    repHyp.Caption = "Zmień";


                    // Restored after the editors are attached.
                    if (restoreLayout)
                        RestoreGridLayout(tabl, gw);

                    return ok;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
            
        }

        /// <summary>
        /// This grid stores and restores its layout under its own key, Zzzqa_Inv_UstawieniaDok.
        /// The adapter must already have an UpdateCommand, because its
        /// connection is reused for the select.
        /// </summary>
        public static bool KonfigDokToGrid(GridControl grid, bool saveLayout, bool restoreLayout, SqlDataAdapter adapter)
        {
            // Saved under the configuration table's key, so this grid has its own remembered
            // layout separate from the others.
            if (saveLayout)
                tab.SaveGridLayout(eTabl.Zzzqa_Inv_UstawieniaDok, grid.MainView as GridView);

            // Columns are aliased to captions from t.Get, and the column lookups below use the
            // same captions, so a caption change in t.Get changes both sides together. Rows are
            // ordered by name, then by VAT kind.
            string zapytanie = "SELECT " + t.ud.UdId + " AS 'Id', " + t.ud.UdWysylaj + " AS '" + t.Get(t.ud.UdWysylaj) + "', " + t.ud.UdDokTyp + " AS '" + t.Get(t.ud.UdDokTyp) + "', " + t.ud.UdDokPodTyp + " AS '" + t.Get(t.ud.UdDokPodTyp) + "', " + t.ud.UdDokNazwa + " AS '" + t.Get(t.ud.UdDokNazwa) + "', " + t.ud.UdRodzajOperacjiVAT + " AS '" + t.Get(t.ud.UdRodzajOperacjiVAT) + "', " + t.ud.UdRodzajTransakcjiVAT + " AS '" + t.Get(t.ud.UdRodzajTransakcjiVAT) + "', " + t.ud.UdWzorzecId + " AS '" + t.Get(t.ud.UdWzorzecId) + "', " + t.ud.UdIdSzabl + " AS '" + t.Get(t.ud.UdIdSzabl) + "', " + t.ud.UdWzorzecTyp + " AS '" + t.Get(t.ud.UdWzorzecTyp) + "' FROM " + eTabl.Zzzqa_Inv_UstawieniaDok + " ORDER BY " + t.ud.UdDokNazwa + ", " + t.ud.UdRodzajTransakcjiVAT + "";
            // Replaces the adapter's SelectCommand on every call, so afterwards the adapter pairs
            // this select with its own update command over one connection.
            adapter.SelectCommand = new SqlCommand(zapytanie, adapter.UpdateCommand.Connection);
            bool ok = MsSqlU.ExeComToGrid(grid, adapter, false);

            if (ok)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;

                    // Only email templates are offered as choices for the template column, and
                    // ConstU.NieWybrCombo is passed as the empty choice.
                    zapytanie = "SELECT " + t.sz.SzId + " AS 'Id', " + t.sz.SzNazwa + " AS 'Nazwa' FROM " + eTabl.Zzzqa_Inv_Szablony + " WHERE " + t.sz.SzTypWiad + " = " + (int)en.TypWiad.Email + " ORDER BY 'Nazwa'";
                    DataTable dt = MsSqlU.ExeComToDataTable(zapytanie);
                    gw.Columns[t.Get(t.ud.UdIdSzabl)].ColumnEdit = DevU.TableToRepLookUp(dt, ConstU.NieWybrCombo);

                    // Type, subtype, VAT kind and pattern type are hidden and also removed from
                    // the customization form, so the user cannot bring them back; they remain in
                    // the data.
                    gw.Columns[t.Get(t.ud.UdDokTyp)].Visible = false;
                    gw.Columns[t.Get(t.ud.UdDokTyp)].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[t.Get(t.ud.UdDokPodTyp)].Visible = false;
                    gw.Columns[t.Get(t.ud.UdDokPodTyp)].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[t.Get(t.ud.UdRodzajTransakcjiVAT)].Visible = false;
                    gw.Columns[t.Get(t.ud.UdRodzajTransakcjiVAT)].OptionsColumn.ShowInCustomizationForm = false;

                    // The operation text stays visible but cannot be added or removed through the
                    // customization form.
                    gw.Columns[t.Get(t.ud.UdRodzajOperacjiVAT)].Visible = true;
                    gw.Columns[t.Get(t.ud.UdRodzajOperacjiVAT)].OptionsColumn.ShowInCustomizationForm = false;                                        

                    gw.Columns[t.Get(t.ud.UdWzorzecTyp)].Visible = false;
                    gw.Columns[t.Get(t.ud.UdWzorzecTyp)].OptionsColumn.ShowInCustomizationForm = false;

                    // The document name is read-only, because rows stand for fixed document kinds.
                    gw.Columns[t.Get(t.ud.UdDokNazwa)].OptionsColumn.AllowEdit = false;
                    gw.Columns[t.Get(t.ud.UdWzorzecId)].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;


                    // Best-fit runs before the restore, so saved widths replace the computed ones.
                    gw.BestFitColumns();
                    

                    if (restoreLayout)
                        tab.RestoreGridLayout(eTabl.Zzzqa_Inv_UstawieniaDok, gw);

                    // Set after the layout restore, these are the last changes made to the three
                    // columns' edit options.
                    gw.Columns[t.Get(t.ud.UdWysylaj)].OptionsColumn.AllowEdit = true;
                    gw.Columns[t.Get(t.ud.UdWzorzecId)].OptionsColumn.AllowEdit = true;
                    gw.Columns[t.Get(t.ud.UdIdSzabl)].OptionsColumn.AllowEdit = true;
                    grid.Select();

                    return ok;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Lists templates with the name of the linked SMS template from a self-join; a template
        /// without a link shows NULL there. A filter is added only for arguments that are not
        /// Wszystkie. Example: all message types with one template type adds only the template-type
        /// condition. Ids must be above 0 to appear.
        /// </summary>
        public static bool SzablonyToGrid(GridControl grid, bool saveLayout, bool restoreLayout, en.TypWiad typWiad, en.TypSzabl typSzabl)
        {
            if (saveLayout)
                tab.SaveGridLayout(eTabl.Zzzqa_Inv_Szablony, grid.MainView as GridView);

            string zapytanie = "SELECT s1." + t.sz.SzId + " AS 'Id', s1." + t.sz.SzTypWiad + " AS '" + t.Get(t.sz.SzTypWiad) + "', s1." + t.sz.SzTypSzabl + " AS '" + t.Get(t.sz.SzTypSzabl) + "', s1." + t.sz.SzNazwa + " AS '" + t.Get(t.sz.SzNazwa) + "', s1." + t.sz.SzTemat + " AS '" + t.Get(t.sz.SzTemat) + "', s1." + t.sz.SzIsHtml + " AS '" + t.Get(t.sz.SzIsHtml) + "', s1." + t.sz.SzPriorytet + " AS '" + t.Get(t.sz.SzPriorytet) + "', s2." + t.sz.SzNazwa + " AS 'Szablon SMS' FROM " + eTabl.Zzzqa_Inv_Szablony + " s1 LEFT OUTER JOIN " + eTabl.Zzzqa_Inv_Szablony + " s2 ON s2." + t.sz.SzId + " = s1." + t.sz.SzIdSzablSms + " WHERE s1." + t.sz.SzId + " > 0" + (typWiad == en.TypWiad.Wszystkie ? "" : " AND s1." + t.sz.SzTypWiad + " = " + (int)typWiad) + (typSzabl == en.TypSzabl.Wszystkie ? "" : " AND s1." + t.sz.SzTypSzabl + " = " + (int)typSzabl) + " ORDER BY s1." + t.sz.SzNazwa;
            
            
            bool ok = MsSqlU.ExeComToGrid(zapytanie, grid, false);
            if (ok)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;
                    
                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repItmCmb = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    // Combo items are built from the enums, so stored integers display as the
                    // texts from en.Get.
                    foreach (en.TypSzabl typ in System.Enum.GetValues(typeof(en.TypSzabl)))
                        repItmCmb.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(en.Get(typ), (int)typ, -1));
                    gw.Columns[t.Get(t.sz.SzTypSzabl)].ColumnEdit = repItmCmb;

                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repItemCmbTypWiad = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    foreach (en.TypWiad wiad in System.Enum.GetValues(typeof(en.TypWiad)))
                        repItemCmbTypWiad.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(en.Get(wiad), (int)wiad, -1));
                    gw.Columns[t.Get(t.sz.SzTypWiad)].ColumnEdit = repItemCmbTypWiad;

                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repPriorytet = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    // Priority items come from System.Net.Mail.MailPriority, whose integer values
                    // are what SzPriorytet stores.
                    foreach (System.Net.Mail.MailPriority priorytet in System.Enum.GetValues(typeof(System.Net.Mail.MailPriority)))
                        repPriorytet.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(en.Get(priorytet), (int)priorytet, -1));
                    gw.Columns[t.Get(t.sz.SzPriorytet)].ColumnEdit = repPriorytet;
                    // Fixed widths keep the narrow columns from being stretched; the restore below
                    // can still change them.
                    gw.Columns[t.Get(t.sz.SzPriorytet)].OptionsColumn.FixedWidth = true;
                    gw.Columns[t.Get(t.sz.SzPriorytet)].Width = 75;

                    gw.Columns[t.Get(t.sz.SzIsHtml)].OptionsColumn.FixedWidth = true;
                    gw.Columns[t.Get(t.sz.SzIsHtml)].Width = 80;


                    gw.Columns[t.Get(t.sz.SzTypWiad)].OptionsColumn.FixedWidth = true;
                        gw.Columns[t.Get(t.sz.SzTypWiad)].Width = 90;

                    // Restored after editors and widths are set.
                    if (restoreLayout)
                        tab.RestoreGridLayout(eTabl.Zzzqa_Inv_Szablony, gw);
                    
                    grid.Select();

                    return ok;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Shows every contractor with its address of type 1. kh_Id is selected twice: 'Id' for the
        /// grid and a hidden 'IdKh' copy. The first address is an inner join, so a contractor with
        /// no type 1 address does not appear.
        /// </summary>
        public static bool KontrahenciToGrid(GridControl grid, bool saveLayout, bool restoreLayout)
        {
            if (saveLayout)
                tab.SaveGridLayout(eTabl.kh__Kontrahent, grid.MainView as GridView);

            string zapytanie = "SELECT kh_Id AS 'Id', kh_Id AS 'IdKh', " + t.adr.kh_Symbol + " AS '" + t.Get(t.adr.kh_Symbol) + "', " + t.adr.adr_NazwaPelna + " AS '" + t.Get(t.adr.adr_NazwaPelna) + "', " + t.adr.adr_NIP + " AS '" + t.Get(t.adr.adr_NIP) + "', " + t.adr.adr_Adres + " AS '" + t.Get(t.adr.adr_Adres) + "', " + t.adr.adr_Kod + " AS '" + t.Get(t.adr.adr_Kod) + "', " + t.adr.adr_Miejscowosc + " AS '" + t.Get(t.adr.adr_Miejscowosc) + "', " + t.adr.kh_EMail + " AS '" + t.Get(t.adr.kh_EMail) + "', " + t.adr.adr_Telefon + " AS '" + t.Get(t.adr.adr_Telefon) + "', " + t.adr.kh_ZgodaMark + " AS '" + t.Get(t.adr.kh_ZgodaMark) + "' FROM " + eTabl.kh__Kontrahent + ", " + eTabl.adr__Ewid + " WHERE adr_IdObiektu = kh_Id AND adr_TypAdresu = 1 ORDER BY '" + t.Get(t.adr.kh_Symbol) + "'";
            bool ok = MsSqlU.ExeComToGrid(zapytanie, grid, true);
            if (ok)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;
                    // Best-fit runs before the restore, so saved widths win.
                    gw.BestFitColumns();

                    gw.Columns["IdKh"].Visible = false;
                    gw.Columns["IdKh"].OptionsColumn.ShowInCustomizationForm = false;
                    
                    if (restoreLayout)
                        RestoreGridLayout(eTabl.kh__Kontrahent, gw);

                    return ok;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Fills a lookup with employee features and puts a zero row first. The Nr auto-increment
        /// column is added before loading, so loaded rows are numbered from 1. EditValue 0 selects
        /// the zero row.
        /// </summary>
        public static bool CechyPracownikowToLookUp(LookUpEdit look, string zerowyWiersz)
        {
            try
            {
                DataTable dt = new DataTable();
                DataColumn dc = new DataColumn("Nr");
                dc.AutoIncrement = true;
                dc.AutoIncrementSeed = 1;
                dt.Columns.Add(dc);

                string zapytanie = "SELECT cpr_Nazwa, cpr_Id FROM sl_CechaPr ORDER BY cpr_Nazwa";
                MsSqlU.ExeComToDataTable(zapytanie, dt);
                DataRow dr = dt.NewRow();
                dr["cpr_Id"] = 0;
                dr["cpr_Nazwa"] = zerowyWiersz;
                // Inserted at index 0 so the zero entry tops the list; its id of 0 is the value
                // EditValue points at.
                dt.Rows.InsertAt(dr, 0);



                // The data source is cleared before the columns, so the editor does not hold the
                // old table while being reconfigured.
                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = "cpr_Nazwa";
                look.Properties.ValueMember = "cpr_Id";
                look.Properties.Columns.Add(new LookUpColumnInfo("cpr_Nazwa", 0));
                look.EditValue = 0;


                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Builds a derived table holding one row per non-zero value of en.Uprawnienia and
        /// left-joins the user's permissions to it, so every module is listed even without a stored
        /// row. Example: values 0, 1, 2 give "(SELECT 1 AS 'Moduł' UNION SELECT 2) AS Pola". A
        /// module with no stored row shows Id 0 and access 1.
        /// </summary>
        public static bool UprawnieniaUzytkownikowToGrid(GridPodstawowy grid, int idUzytkownika)
        {
            string zapytanie = string.Empty;
            foreach (int val in System.Enum.GetValues(typeof(en.Uprawnienia)))
            {
                // Value 0 is left out of the module list.
                if (val != 0)
                {
                    if (zapytanie.Length == 0)
                        zapytanie = "(SELECT " + val + " AS 'Moduł'";
                    else
                        zapytanie += " UNION SELECT " + val;
                }                
            }

            zapytanie += ") AS Pola";

            // ISNULL gives 1 for missing rows, so in the grid an unsaved module appears granted,
            // while the table default for a saved row is 0.
            zapytanie = "SELECT  ISNULL(" + t.up.UpId + ", 0) AS 'Id', [Moduł], ISNULL(" + t.up.UpDostep + ", 1) AS 'colCheck' FROM " + zapytanie + " LEFT OUTER JOIN " + eTabl.Zzzqa_Inv_Uprawnienia + " ON " + t.up.UpIdModulu + " = [Moduł] AND " + t.up.UpIdUzytkownika + " = " + idUzytkownika + " ORDER BY 'Moduł'";
            bool ok = MsSqlU.ExeComToGrid(zapytanie, grid, false);
            if (ok)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;

                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repItmCmb = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    // The combo holds every enum value, 0 included, to translate module numbers
                    // into names.
                    foreach (en.Uprawnienia upr in System.Enum.GetValues(typeof(en.Uprawnienia)))
                        repItmCmb.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(en.Get(upr), (int)upr, -1));
                    gw.Columns["Moduł"].ColumnEdit = repItmCmb;

                    // colCheck is the only column explicitly made editable here.
                    gw.Columns["colCheck"].OptionsColumn.AllowEdit = true;

                    gw.Columns["colCheck"].Caption = t.Get(t.up.UpDostep);

                    gw.BestFitColumns();
                    grid.Select();

                    return ok;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// With dokFin true only KP and KW rows are listed; otherwise every other kind. The display
        /// name adds " - " and the VAT operation text only when that text is not empty. Example:
        /// name 'FS' with 'Eksport usług - EXU' shows 'FS - Eksport usług - EXU', and an empty
        /// operation shows just 'FS'.
        /// </summary>
        public static void RodzajeDokToCheckCombo(CheckedComboBoxEdit combo, bool dokFin, string zerowyWiersz, object editValueStr)
        {
            string zapytanie = "SELECT " + t.ud.UdId + " AS 'Id', (cast(UdDokNazwa as varchar (100)) + case when UdRodzajOperacjiVAT  = '' then '' else ' - ' + cast(UdRodzajOperacjiVAT as varchar (100)) end) AS 'Nazwa' FROM " + eTabl.Zzzqa_Inv_UstawieniaDok + " WHERE " + t.ud.UdDokTyp + (dokFin ? "" : " NOT") + " IN (" + (int)eTypDok.Znf_KP + ", " + (int)eTypDok.Znf_KW + ") AND " + t.ud.UdRodzajTransakcjiVAT + " = " +  t.ud.UdRodzajTransakcjiVAT + " ORDER BY " + t.ud.UdDokNazwa + ", " + t.ud.UdRodzajTransakcjiVAT + "";
            DataTable dt = MsSqlU.ExeComToDataTable(zapytanie);
            DevU.TableToCheckedCombo(dt, combo,  editValueStr);
        }

        /// <summary>
        /// Same display name as the checked combo, plus a zero row with id 0 and zero type values.
        /// editValueStr is cast to string: null parses to 0, while a non-string value throws and
        /// the catch returns false.
        /// </summary>
        public static bool RodzajeDokToLookUp(LookUpEdit look, string zerowyWiersz, object editValueStr)
        {
            try
            {
                string zapytanie = "SELECT " + t.ud.UdId + " AS 'Id', " + t.ud.UdDokNazwa + " AS '" + t.Get(t.ud.UdDokNazwa) + "', " + t.ud.UdDokTyp + " AS '" + t.Get(t.ud.UdDokTyp) + "', " + t.ud.UdDokPodTyp + " AS '" + t.Get(t.ud.UdDokPodTyp) + "', " + t.ud.UdRodzajTransakcjiVAT + " AS '" + t.Get(t.ud.UdRodzajTransakcjiVAT) + "', " + t.ud.UdRodzajOperacjiVAT + " AS '" + t.Get(t.ud.UdRodzajOperacjiVAT) + "', (cast(UdDokNazwa as varchar (100)) + case when UdRodzajOperacjiVAT  = '' then '' else ' - ' + cast(UdRodzajOperacjiVAT as varchar (100)) end) AS '" + t.Get(t.ud.UdRodzajiTypDokumentu) + "' FROM " + eTabl.Zzzqa_Inv_UstawieniaDok + " ORDER BY '" + t.Get(t.ud.UdDokNazwa) + "','" + t.Get(t.ud.UdRodzajTransakcjiVAT) + "'";
                DataTable dt = MsSqlU.ExeComToDataTable(zapytanie);
                DataRow dr = dt.NewRow();
                dr["Id"] = 0;
                dr[t.Get(t.ud.UdDokTyp)] = 0;
                dr[t.Get(t.ud.UdDokPodTyp)] = 0;
                dr[t.Get(t.ud.UdRodzajTransakcjiVAT)] = 0;
                dr[t.Get(t.ud.UdDokNazwa)] = zerowyWiersz;
                dr[t.Get(t.ud.UdRodzajiTypDokumentu)] = zerowyWiersz;
                dt.Rows.InsertAt(dr, 0);

                int editValue = 0;
                // Text that is not a number leaves editValue at 0, which selects the zero row.
                int.TryParse((string)editValueStr, out editValue);

                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = t.Get(t.ud.UdRodzajiTypDokumentu);
                look.Properties.ValueMember = "Id";
                look.Properties.Columns.Add(new LookUpColumnInfo(t.Get(t.ud.UdRodzajiTypDokumentu), 0));
                look.EditValue = editValue;
                // A value with no matching row leaves ItemIndex at -1; falling back to 0 selects
                // the zero row. Example: "17" with no row of Id 17 shows the zero row.
                if (look.ItemIndex < 0)
                    look.ItemIndex = 0;
                look.Visible = true;
                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Lists only SMS templates of the given type; DevU.TableToLookUp adds the zero row and
        /// selects 0.
        /// </summary>
        public static void SzablonySmsToLookUp(LookUpEdit look, int typSzabl, string zerowyWiersz)
        {
            string zapytanie = "SELECT " + t.sz.SzId + " AS 'Id', " + t.sz.SzNazwa + " AS 'Nazwa' FROM " + eTabl.Zzzqa_Inv_Szablony + " WHERE " + t.sz.SzTypWiad + " = " + (int)en.TypWiad.Sms + " AND " + t.sz.SzTypSzabl + " = " + typSzabl + " ORDER BY " + t.sz.SzNazwa + "";
            DataTable dt = MsSqlU.ExeComToDataTable(zapytanie);
            DevU.TableToLookUp(dt, look, zerowyWiersz, 0);
        }

        /// <summary>
        /// Lists contractors with a type 1 address, shows symbol and full name, and adds a zero row
        /// with an empty symbol. Value handling matches RodzajeDokToLookUp, including the fallback
        /// to the first row.
        /// </summary>
        public static bool KontrahenciToLookUp(LookUpEdit look, string zerowyWiersz, object editValueStr)
        {
            try
            {
                string zapytanie = "SELECT kh_Id AS 'Id', " + t.adr.kh_Symbol + " AS '" + t.Get(t.adr.kh_Symbol) + "', " + t.adr.adr_NazwaPelna + " AS '" + t.Get(t.adr.adr_NazwaPelna) + "' FROM " + eTabl.kh__Kontrahent + ", " + eTabl.adr__Ewid + " WHERE adr_IdObiektu = kh_Id AND adr_TypAdresu = 1 ORDER BY '" + t.Get(t.adr.kh_Symbol) + "'";
                DataTable dt = MsSqlU.ExeComToDataTable(zapytanie);
                DataRow dr = dt.NewRow();
                dr["Id"] = 0;
                dr[t.Get(t.adr.kh_Symbol)] = string.Empty;
                dr[t.Get(t.adr.adr_NazwaPelna)] = zerowyWiersz;
                dt.Rows.InsertAt(dr, 0);

                int editValue = 0;
                int.TryParse((string)editValueStr, out editValue);

                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = t.Get(t.adr.adr_NazwaPelna);
                look.Properties.ValueMember = "Id";
                look.Properties.Columns.Add(new LookUpColumnInfo(t.Get(t.adr.kh_Symbol), 70));
                look.Properties.Columns.Add(new LookUpColumnInfo(t.Get(t.adr.adr_NazwaPelna), 130));
                look.EditValue = editValue;
                if (look.ItemIndex < 0)
                    look.ItemIndex = 0;
                look.Visible = true;
                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Same pattern as the employee-feature lookup, for employee groups: numbered rows, a zero
        /// row first, EditValue 0.
        /// </summary>
        public static bool GrupyPracownikowToLookUp(LookUpEdit look, string zerowyWiersz)
        {
            try
            {
                DataTable dt = new DataTable();
                DataColumn dc = new DataColumn("Nr");
                dc.AutoIncrement = true;
                dc.AutoIncrementSeed = 1;
                dt.Columns.Add(dc);

                string zapytanie = "SELECT grp_Nazwa, grp_Id FROM sl_GrupaPrac ORDER BY grp_Nazwa";
                MsSqlU.ExeComToDataTable(zapytanie, dt);
                DataRow dr = dt.NewRow();
                dr["grp_Id"] = 0;
                dr["grp_Nazwa"] = zerowyWiersz;
                dt.Rows.InsertAt(dr, 0);

                

                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = "grp_Nazwa";
                look.Properties.ValueMember = "grp_Id";
                look.Properties.Columns.Add(new LookUpColumnInfo("grp_Nazwa", 0));
                look.EditValue = 0;
                

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Shows the status history of one document. The source tag is chosen from tabl: the status
        /// table means Dokument, and any other value means DokObrFin, so a warehouse document and a
        /// finance document with the same id show separate histories.
        /// </summary>
        public static bool StatusyDokToGrid(GridPodstawowy grid, eTabl tabl, int idDok)
        {
            string zapytanie = SelectStatusy(false) + " WHERE " + t.sd.SdIdDok + " = " + idDok + " AND " + t.sd.SdTypDok + " = " + (tabl == eTabl.Zzzqa_Inv_StatusDok ? (int)eTypDokuMag.Dokument : (int)eTypDokuMag.DokObrFin);

            bool ok = MsSqlU.ExeComToGrid(zapytanie, grid, false);
            if (ok)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;

                    DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repDataSt = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
                    // Mask "g" is the general date with short time pattern, and it is also used
                    // for display.
                    repDataSt.Mask.EditMask = "g";
                    repDataSt.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
                    repDataSt.Mask.UseMaskAsDisplayFormat = true;
                    gw.Columns[t.Get(t.sd.SdDataStatusu)].ColumnEdit = repDataSt;

                    gw.Columns[t.Get(t.sd.SdUzytkownik)].ColumnEdit = gtU.c.UzytkownicyToRepLookUp();

                    gw.Columns[t.Get(t.sd.SdIdDok)].Visible = false;
                    gw.Columns[t.Get(t.sd.SdIdDok)].OptionsColumn.ShowInCustomizationForm = false;

                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repItmCmb = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    // Brak is left out of the operator list.
                    foreach (SmsU.OperatorSms oper in System.Enum.GetValues(typeof(SmsU.OperatorSms)))
                    {
                        if (oper != SmsU.OperatorSms.Brak)
                            repItmCmb.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(SmsU.Get(oper), (int)oper, -1));
                    }
                    gw.Columns[t.Get(t.sd.SdSmsOperator)].ColumnEdit = repItmCmb;



                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repItmCmbStatus = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    // Wszystkie is a filter choice rather than a stored status, so it is left out
                    // of the display list.
                    foreach (eStatusDok status in System.Enum.GetValues(typeof(eStatusDok)))
                    {
                        if (status != eStatusDok.Wszystkie)
                            repItmCmbStatus.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(en.Get(status), (int)status, -1));
                    }
                    gw.Columns[t.Get(t.sd.SdStatus)].ColumnEdit = repItmCmbStatus;

                    gw.BestFitColumns();

                    return ok;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Lists documents with their latest status for the chosen source and filters. Both
        /// branches alias their columns to the same names (finance aliases nz_IdKontra, nz_Typ and
        /// a constant 0 to the document column names), so the column setup after the query works
        /// for either branch.
        /// </summary>
        public static void StatusyDokToGrid(GridPodstawowy grid, bool saveLayout, bool restoreLayout, eTabl tabl, string idikiMagazyn, string idikiRodzajDok, eStatusDok ostatniStatus, string idikiGrupy, string idikiCechy, enu.TakNieWszystkie powiazaneKfs, DateTime dataOd, DateTime dataDo)
        {
            if (saveLayout)
                SaveGridLayout(tabl, grid.MainView as GridView);

            string sql = string.Empty;

            if (tabl == eTabl.Zzzqa_Inv_StatusDok)
            {
                // KwotaPierwotna is net value divided by dok_KursL. When powiazaneKfs is not
                // Wszystkie, a subquery counts corrections whose dok_IdDostawcy points at the
                // document: Tak keeps counts above 0, any other value keeps counts of 0.
                sql = "SELECT " + gtU.dok.dok_Id + " AS 'Id', " + gtU.dok.dok_Id + " AS '" + t.sd.SdIdDok + "', " + gtU.dok.dok_DataWyst + " AS '" + Znaczniki.GetZnacz(eFaktury.Data) + "', " + gtU.dok.dok_Termin + " AS '" + Znaczniki.GetZnacz(eFaktury.Termin) + "', " + gtU.dok.dok_NrPelnyOryg + " AS '" + Znaczniki.GetZnacz(eFaktury.Nr) + "', " + t.ud.UdRodzajOperacjiVAT + " AS 'Rodzaj transakcji VAT', " + t.adr.kh_Symbol + " AS 'Symbol Kontrahenta', " + t.adr.adr_NazwaPelna + " AS 'Kontrahent', " + gtU.dok.dok_WartNetto + " / " + gtU.dok.dok_KursL + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaPierwotna) + "', " + gtU.dok.dok_DoZaplaty + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaDoZaplaty) + "', " + gtU.dok.dok_NazwaWaluty + " AS '" + Znaczniki.GetZnacz(eFaktury.Waluta) + "', CASE WHEN LEN(" + gtU.dok.dok_PlatTermin + ") < 1 THEN ' 'ELSE " + gtU.dok.dok_PlatTermin + " END  AS '" + Znaczniki.GetZnacz(eFaktury.Podtytul) + "', CASE WHEN LEN(" + gtU.dok.dok_UwagiStopka + ") < 1 THEN ' 'ELSE " + gtU.dok.dok_UwagiStopka + " END  AS '" + Znaczniki.GetZnacz(eFaktury.Uwagi) + "', ISNULL(" + t.sd.SdStatus + ", 0) AS 'Ostatni status', ISNULL(" + t.sd.SdId + ", 0) AS 'Status id', " + ((int)eTypDokuMag.Dokument) + " AS " + t.sd.SdTypDok + ", " + gtU.kh.kh_Symbol + ", " + gtU.dok.dok_OdbiorcaId + ", " + gtU.dok.dok_Typ + ", " + gtU.dok.dok_Podtyp + ", " + t.ud.UdIdSzabl + ", " + t.ud.UdWzorzecId + ", " + t.ud.UdWzorzecTyp + ", " + t.ud.UdDokNazwa + ", " + t.ud.UdRodzajTransakcjiVAT + " FROM " + gtU.na.dokDocument + " d" + SelectStatusyDokKoncowka(false, idikiRodzajDok, idikiMagazyn, ostatniStatus, idikiGrupy, idikiCechy, dataOd, dataDo, "" + gtU.dok.dok_Id + "", "" + gtU.dok.dok_Typ + "", "" + gtU.dok.dok_Podtyp + "", "" + gtU.dok.dok_RodzajNumeratora + "", "" + gtU.dok.dok_OdbiorcaId + "", "" + gtU.dok.dok_DataWyst + "") + (powiazaneKfs == enu.TakNieWszystkie.Wszystkie ? "" : " AND (SELECT COUNT (dok." + gtU.dok.dok_Id + ") FROM " + gtU.na.dokDocument + " dok WHERE dok." + gtU.dok.dok_IdDostawcy + " = d." + gtU.dok.dok_Id + " AND dok." + gtU.dok.dok_Typ + " = " + ((int)eTypDok.KFakturaSprzedazy) + ") " + (powiazaneKfs == enu.TakNieWszystkie.Tak ? " > " : " = ") + "0");
            }
            else
            {
                // Finance rows reuse nz_DataPowst for both date columns and nz_KwotaOderwana for
                // both amounts. The literal "0" passed for the subtype and VAT fields means the
                // configuration join matches only rows whose subtype and VAT kind are 0. No
                // warehouse list is passed.
                sql = "SELECT " + gtU.nzf.nz_Id + " AS 'Id', " + gtU.nzf.nz_Id + " AS '" + t.sd.SdIdDok + "', " + gtU.nzf.nz_DataPowst + " AS '" + Znaczniki.GetZnacz(eFaktury.Data) + "', " + gtU.nzf.nz_DataPowst + " AS '" + Znaczniki.GetZnacz(eFaktury.Termin) + "', " + gtU.nzf.nz_NrPelny + " AS '" + Znaczniki.GetZnacz(eFaktury.Nr) + "', " + t.adr.adr_NazwaPelna + " AS 'Kontrahent', " + gtU.nzf.nz_KwotaOderwana + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaPierwotna) + "', " + gtU.nzf.nz_KwotaOderwana + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaDoZaplaty) + "', " + gtU.nzf.nz_FSymbol + " AS '" + Znaczniki.GetZnacz(eFaktury.Waluta) + "', '' AS '" + Znaczniki.GetZnacz(eFaktury.Podtytul) + "', '' AS '" + Znaczniki.GetZnacz(eFaktury.Uwagi) + "', ISNULL(" + t.sd.SdStatus + ", 0) AS 'Ostatni status', ISNULL(" + t.sd.SdId + ", 0) AS 'Status id', " + ((int)eTypDokuMag.DokObrFin) + " AS " + t.sd.SdTypDok + ", " + gtU.kh.kh_Symbol + ", " + gtU.nzf.nz_IdKontra + " AS " + gtU.dok.dok_OdbiorcaId + ", " + gtU.nzf.nz_Typ + " AS " + gtU.dok.dok_Typ + ", 0 AS " + gtU.dok.dok_Podtyp + ", " + t.ud.UdIdSzabl + ", " + t.ud.UdWzorzecId + ", " + t.ud.UdWzorzecTyp + ", " + t.ud.UdDokNazwa + " FROM " + gtU.na.nz__Finanse + SelectStatusyDokKoncowka(true, idikiRodzajDok, string.Empty, ostatniStatus, idikiGrupy, idikiCechy, dataOd, dataDo, "" + gtU.nzf.nz_Id + "", "" + gtU.nzf.nz_Typ + "", "0", "0", "" + gtU.nzf.nz_IdKontra + "", "" + gtU.nzf.nz_DataPowst + "");
            }

            bool ok = MsSqlU.ExeComToGrid(sql, grid, true);

            if (ok)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;

                    // Here the restore comes before the editor and visibility setup, so those
                    // settings are applied last.
                    if (restoreLayout)
                        RestoreGridLayout(tabl, gw);

                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repItmCmb = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    foreach (eStatusDok status in System.Enum.GetValues(typeof(eStatusDok)))
                    {
                        if (status != eStatusDok.Wszystkie)
                            repItmCmb.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(en.Get(status), (int)status, -1));
                    }
                    gw.Columns["Ostatni status"].ColumnEdit = repItmCmb;




                    // N2 shows two decimals with group separators.
                    string format = "{0:N2}";
                    gw.Columns[Znaczniki.GetZnacz(eFaktury.KwotaPierwotna)].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    gw.Columns[Znaczniki.GetZnacz(eFaktury.KwotaPierwotna)].DisplayFormat.FormatString = format;

                    gw.Columns[Znaczniki.GetZnacz(eFaktury.KwotaDoZaplaty)].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    gw.Columns[Znaczniki.GetZnacz(eFaktury.KwotaDoZaplaty)].DisplayFormat.FormatString = format;

                    // Ids, type fields and configuration values are kept in the data for later use
                    // but hidden and removed from the customization form.
                    gw.Columns[t.sd.SdIdDok.ToString()].Visible = false;
                    gw.Columns[t.sd.SdIdDok.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns["Status id"].Visible = false;
                    gw.Columns["Status id"].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[t.sd.SdTypDok.ToString()].Visible = false;
                    gw.Columns[t.sd.SdTypDok.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[t.adr.kh_Symbol.ToString()].Visible = false;
                    gw.Columns[t.adr.kh_Symbol.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[gtU.dok.dok_OdbiorcaId.ToString()].Visible = false;
                    gw.Columns[gtU.dok.dok_OdbiorcaId.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[gtU.dok.dok_Typ.ToString()].Visible = false;
                    gw.Columns[gtU.dok.dok_Typ.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[gtU.dok.dok_Podtyp.ToString()].Visible = false;
                    gw.Columns[gtU.dok.dok_Podtyp.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[t.ud.UdIdSzabl.ToString()].Visible = false;
                    gw.Columns[t.ud.UdIdSzabl.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[t.ud.UdWzorzecId.ToString()].Visible = false;
                    gw.Columns[t.ud.UdWzorzecId.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[t.ud.UdWzorzecTyp.ToString()].Visible = false;
                    gw.Columns[t.ud.UdWzorzecTyp.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[t.ud.UdDokNazwa.ToString()].Visible = false;
                    gw.Columns[t.ud.UdDokNazwa.ToString()].OptionsColumn.ShowInCustomizationForm = false;

                    //ukryte kolumny
                    gw.Columns[Znaczniki.GetZnacz(eFaktury.Podtytul)].Visible = false;
                    gw.Columns[Znaczniki.GetZnacz(eFaktury.Podtytul)].OptionsColumn.ShowInCustomizationForm = false;

                    gw.Columns[Znaczniki.GetZnacz(eFaktury.Uwagi)].Visible = false;
                    gw.Columns[Znaczniki.GetZnacz(eFaktury.Uwagi)].OptionsColumn.ShowInCustomizationForm = false;

                    grid.Select();
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return;
                }
            }
        }



        /// <summary>
        /// With dokfin true the document id is negated; its only caller passes false.
        /// </summary>
        private static string SelectStatusy(bool dokfin)
        {
            // Selects the status history columns with captions from t.Get; the caller appends the
            // WHERE clause.
            string zapytanie = "SELECT " + t.sd.SdId + " AS 'Id', " + t.sd.SdIdDok + (dokfin ? " * -1" : "" ) + " AS '" + t.Get(t.sd.SdIdDok) + "', " + t.sd.SdStatus + " AS '" + t.Get(t.sd.SdStatus) + "', " + t.sd.SdDataStatusu + " AS '" + t.Get(t.sd.SdDataStatusu) + "', " + t.sd.SdUzytkownik + " AS '" + t.Get(t.sd.SdUzytkownik) + "', " + t.sd.SdSmsOperator + " AS '" + t.Get(t.sd.SdSmsOperator) + "', " + t.sd.SdSmsStatus + " AS '" + t.Get(t.sd.SdSmsStatus) + "' FROM " + eTabl.Zzzqa_Inv_StatusDok + "";
            return zapytanie;
        }


        /// <summary>
        /// Builds everything after the FROM table: joins to the type 1 address, the matching
        /// configuration row and the latest status, then the WHERE filters. The field-name
        /// parameters let one builder serve both sources; for documents poleRodzajTransakcjiVAT
        /// receives dok_RodzajNumeratora, for finance the literal 0.
        /// </summary>
        private static string SelectStatusyDokKoncowka(bool dokFin, string idikiRodzaju, string idikiMag, eStatusDok ostatniStatus, string idikiGrupy, string idikiCechy, DateTime dataOd, DateTime dataDo, string poleIdDok, string poleTypDok, string polePodTypDok, string poleRodzajTransakcjiVAT, string poleIdKh, string poleData)
        {
            string warunekRodzaju = "";
            string zapytanie = "";

            // idikiRodzaju is a comma-separated list of configuration ids, turned into an OR of
            // exact type, subtype and VAT triples. Example: ids whose rows are (2,0,0) and (6,2,0)
            // give " AND ((typ = 2 AND podtyp = 0 AND vat = 0) OR (typ = 6 AND podtyp = 2 AND vat
            // = 0))". Ids with no rows add no filter.
            if (idikiRodzaju.Length > 0)
            {
                zapytanie = "SELECT " + t.ud.UdDokTyp + ", " + t.ud.UdDokPodTyp + ", " + t.ud.UdRodzajTransakcjiVAT + " FROM " + eTabl.Zzzqa_Inv_UstawieniaDok + " WHERE " + t.ud.UdId + " IN (" + idikiRodzaju + ")";

                DataTable dt = MsSqlU.ExeComToDataTable(zapytanie);
                foreach (DataRow dr in dt.Rows)
                {
                    if (warunekRodzaju.Length > 0)
                        warunekRodzaju += " OR ";

                    warunekRodzaju += "(" + poleTypDok + " = " + dr[t.ud.UdDokTyp.ToString()] + " AND " + polePodTypDok + " = " + dr[t.ud.UdDokPodTyp.ToString()] + " AND " + poleRodzajTransakcjiVAT + " = " + dr[t.ud.UdRodzajTransakcjiVAT.ToString()] + ")";
                }

                if (warunekRodzaju.Length > 0)
                    warunekRodzaju = " AND (" + warunekRodzaju + ")";
            }

            // RANK over SdId descending marks the newest status row of each document with r = 1;
            // SdId is the primary key, so ties cannot occur. The date filter is inclusive of the
            // whole end day: up to day D means before midnight starting D+1. Group or feature
            // lists containing -1 also admit contractors without a group or with no feature.
            // Filtering by one status excludes documents with no status row, whose joined status
            // is NULL.
            zapytanie = " INNER JOIN " + gtU.na.adr__Ewid + " ON " + gtU.adr.adr_IdObiektu + " = " + poleIdKh + " AND " + t.adr.adr_TypAdresu + " = 1 INNER JOIN " + eTabl.Zzzqa_Inv_UstawieniaDok + " ON " + t.ud.UdDokTyp + " = " + poleTypDok + " AND " + t.ud.UdDokPodTyp + " = " + polePodTypDok + " AND " + t.ud.UdRodzajTransakcjiVAT + " = " + poleRodzajTransakcjiVAT + " LEFT OUTER JOIN ( SELECT RANK() OVER (PARTITION BY " + t.sd.SdIdDok + " ORDER BY " + t.sd.SdId + " DESC) r, * FROM " + eTabl.Zzzqa_Inv_StatusDok + " WHERE " + t.sd.SdTypDok + " = " + (dokFin ? (int)eTypDokuMag.DokObrFin : (int)eTypDokuMag.Dokument) + ") st ON " + poleIdDok + " = st." + t.sd.SdIdDok + " AND st.r = 1 LEFT OUTER JOIN " + gtU.na.kh__Kontrahent + " ON " + gtU.kh.kh_Id + " = " + poleIdKh + " LEFT OUTER JOIN " + gtU.na.gt__Grupa + " ON " + gtU.grk.grk_Id + " = " + gtU.kh.kh_IdGrupa + " WHERE " + poleData + " >= " + kU.d(dataOd) + " AND " + poleData + " < " + kU.d(dataDo.AddDays(1)) + (dokFin ? "" : (idikiMag.Length > 0 ? " AND " + gtU.dok.dok_IdMagazynu + " IN (" + idikiMag + ")" : "")) + warunekRodzaju + (ostatniStatus == eStatusDok.Wszystkie ? "" : " AND " + t.sd.SdStatus + " = " + (int)ostatniStatus) + ((idikiGrupy.Length == 0) ? "" : " AND (" + gtU.kh.kh_IdGrupa + " IN(" + idikiGrupy + ")" + (idikiGrupy.Contains("-1") ? " OR " + gtU.kh.kh_IdGrupa + " IS NULL" : "") + ")") + ((idikiCechy.Length == 0) ? "" : " AND (" + poleIdKh + " IN(SELECT " + gtU.ck.ck_IdObiektu + " FROM " + gtU.na.kh_CK + " WHERE " + gtU.ck.ck_IdCechy + " IN (" + idikiCechy + "))" + (idikiCechy.Contains("-1") ? " OR (SELECT TOP 1 " + gtU.ck.ck_IdCechy + " FROM " + gtU.na.kh_CK + " WHERE " + gtU.ck.ck_IdObiektu + " = " + poleIdKh + ") IS NULL" : "") + ")");

            return zapytanie;
        }

        /// <summary>
        /// Lists contractor features; the zero row is added only when zerowyWiersz has text.
        /// editValue is converted with ToString, so null throws and the catch returns false; text
        /// that is not a number selects 0, and an unmatched value falls back to the first row.
        /// </summary>
        public static bool CechyKhToLookUp(LookUpEdit look, string zerowyWiersz, object editValue)
        {
            try
            {
                string zapytanie = "SELECT " + gtU.ckh.ckh_Id + " AS 'Id', " + gtU.ckh.ckh_Nazwa + " AS 'Nazwa' FROM " + gtU.na.kh_CKh + " ORDER BY " + gtU.ckh.ckh_Nazwa + "";
                DataTable dt = MsSqlU.ExeComToDataTable(zapytanie);
                if (zerowyWiersz.Length > 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["Id"] = 0;
                    dr["Nazwa"] = zerowyWiersz;
                    dt.Rows.InsertAt(dr, 0);
                }

                int id = 0;
                int.TryParse(editValue.ToString(), out id);

                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = "Nazwa";
                look.Properties.ValueMember = "Id";
                look.Properties.Columns.Add(new LookUpColumnInfo("Nazwa", 0));
                look.EditValue = id;
                if (look.ItemIndex < 0)
                    look.ItemIndex = 0;
                look.Visible = true;
                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        #endregion Metody statyczne
    }
}
