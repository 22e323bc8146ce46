/*
 * Holds program-wide state as static members: the logged-in user id, an RPC-failure flag, two rich
 * edit controls, and the last and next check times. Both time setters raise a change event; only
 * the last-check time is also written to settings row 1. Permission lookups and all writes to the
 * document status history go through MsSqlU with parameters built by P, so null arguments reach
 * SQL as NULL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraRichEdit;
using Pelmeto.Utils;

namespace Pelmeto
{
    /// <summary>
    /// Stan programu wspólny dla okien i wysyłki: zalogowany użytkownik, czasy sprawdzania,
    /// uprawnienia i zapis statusów dokumentów (Zzzqa_Inv_StatusDok).
    /// </summary>
    public static class glo
    {
        public delegate void ChangingHandler(object sender, ChangingEventArgs ca);
        public static event ChangingHandler SprOstatnieChange;
        public static event ChangingHandler SprNastepneChange;

        public static int IdZalogowany;
        /// <summary>Ustawiane, gdy wysyłka padła na niedostępnym serwerze RPC (Subiekt nie odpowiada).</summary>
        public static bool bladSerwerRpcNiedostepny;
        public static RichEditControl richEdit, richEdit2;

        /// <summary>
        /// Backing fields for SprOstatnie and SprNastepne; reads never touch the database, only the
        /// SprOstatnie setter does.
        /// </summary>
        static DateTime sprOstatnie, sprNastepne;

        /// <summary>Czas ostatniego sprawdzania; zapisywany też w ustawieniach (UsSprOstatnie), skąd czyta go start programu.</summary>
        public static DateTime SprOstatnie
        {
            get { return sprOstatnie; }
            set
            {
                DateTime stary = sprOstatnie;
                sprOstatnie = value;
                // The UPDATE runs only when the value really changes and the connection is open,
                // but the event below fires on every set. For example, assigning the same time
                // twice raises SprOstatnieChange with equal old and new values and sends no
                // UPDATE.
                if (stary != value && MsSqlU.ConnectState == ConnectionState.Open)
                    MsSqlU.ExeCom("UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET " + t.us.UsSprOstatnie + " = @data WHERE " + t.us.UsId + " = 1", P("@data", value));
                // Handlers get a null sender; the old value was captured before assignment, so the
                // event args carry both times.
                SprOstatnieChange?.Invoke(null, new ChangingEventArgs(stary, value));
            }
        }

        public static DateTime SprNastepne
        {
            get { return sprNastepne; }
            set
            {
                DateTime stary = sprNastepne;
                sprNastepne = value;
                // Unlike SprOstatnie, nothing is persisted here; the value lives only in memory
                // and the event fires even when it is unchanged.
                SprNastepneChange?.Invoke(null, new ChangingEventArgs(stary, value));
            }
        }

        /// <summary>Użytkownik 1 ma wszystkie prawa; inny tylko te zapisane w Zzzqa_Inv_Uprawnienia z dostępem.</summary>
        public static bool GetUprawnienie(en.Uprawnienia upr)
        {
            // User 1 returns before any query, so their checks work even with no open connection.
            if (IdZalogowany == 1) return true;
            object o = MsSqlU.ExeComToObject("SELECT " + t.up.UpDostep + " FROM " + eTabl.Zzzqa_Inv_Uprawnienia + " WHERE " + t.up.UpIdUzytkownika + " = @uz AND " + t.up.UpIdModulu + " = @mod",
                P("@uz", IdZalogowany), P("@mod", (int)upr));
            // Bez wiersza moduł jest dostępny, tak jak pokazuje go siatka uprawnień (ISNULL(UpDostep, 1)).
            return o == null || o is DBNull || Convert.ToBoolean(o);
        }

        public static string MsgBrakUprawnien(en.Uprawnienia upr)
        {
            return "Brak uprawnień: " + en.Get(upr);
        }

        /// <summary>Dopisuje nowy wiersz historii statusów dokumentu.</summary>
        public static void DodajStatusDok(object idDok, object typDok, eStatusDok status)
        {
            // The row is stamped with the server's GETDATE() and the current IdZalogowany; typDok
            // passes through as given, and null becomes SQL NULL via P.
            MsSqlU.ExeCom("INSERT INTO " + eTabl.Zzzqa_Inv_StatusDok + "(" + t.sd.SdIdDok + ", " + t.sd.SdStatus + ", " + t.sd.SdDataStatusu + ", " + t.sd.SdUzytkownik + ", " + t.sd.SdTypDok +
                ") VALUES (@dok, @st, GETDATE(), @uz, @typ)", P("@dok", idDok), P("@st", (int)status), P("@uz", IdZalogowany), P("@typ", typDok));
        }

        /// <summary>Zmienia status istniejącego wiersza historii (SdId).</summary>
        public static void ZapiszStatusDok(object idStatusu, eStatusDok status)
        {
            // The row is overwritten in place (status, date, user), so no extra history row is
            // added.
            MsSqlU.ExeCom("UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET " + t.sd.SdStatus + " = @st, " + t.sd.SdDataStatusu + " = GETDATE(), " + t.sd.SdUzytkownik + " = @uz WHERE " + t.sd.SdId + " = @id",
                P("@id", idStatusu), P("@st", (int)status), P("@uz", IdZalogowany));
        }

        /// <summary>
        /// Dokument wysłany: otwarty wiersz (Niewysl/ZmodyfNiewysl) dostaje Wyslany/ZmodyfWyslany;
        /// dokument bez otwartego wiersza dostaje nowy wiersz Wyslany.
        /// </summary>
        public static void ZapiszStatusDok(DataRow row)
        {
            // The row needs "Status id" and "Ostatni status" columns; DBNull or null gives 0 and
            // sends it to the last branch, which also needs the columns named by t.sd.SdIdDok and
            // t.sd.SdTypDok.
            int idStatusu = Int(row["Status id"]);
            int ostatni = Int(row["Ostatni status"]);
            // For example, "Status id" 57 with last status ZmodyfNiewysl updates row 57 to
            // ZmodyfWyslany; with Niewysl it becomes Wyslany.
            if (idStatusu > 0 && (ostatni == (int)eStatusDok.Niewysl || ostatni == (int)eStatusDok.ZmodyfNiewysl))
                ZapiszStatusDok(idStatusu, ostatni == (int)eStatusDok.ZmodyfNiewysl ? eStatusDok.ZmodyfWyslany : eStatusDok.Wyslany);
            else if (idStatusu > 0)
            {
                // Sfera zapisał już SMS tej wysyłki w wierszu "Status id": przechodzi on do nowego wiersza Wyslany.
                MsSqlU.ExeCom("INSERT INTO " + eTabl.Zzzqa_Inv_StatusDok + "(" + t.sd.SdIdDok + ", " + t.sd.SdStatus + ", " + t.sd.SdDataStatusu + ", " + t.sd.SdUzytkownik + ", " + t.sd.SdTypDok + ", " + t.sd.SdSmsOperator + ", " + t.sd.SdSmsId + ", " + t.sd.SdSmsStatus +
                    ") SELECT " + t.sd.SdIdDok + ", @st, GETDATE(), @uz, " + t.sd.SdTypDok + ", " + t.sd.SdSmsOperator + ", " + t.sd.SdSmsId + ", " + t.sd.SdSmsStatus + " FROM " + eTabl.Zzzqa_Inv_StatusDok + " WHERE " + t.sd.SdId + " = @id",
                    P("@id", idStatusu), P("@st", (int)eStatusDok.Wyslany), P("@uz", IdZalogowany));
                // The old row's SMS columns are cleared only when its status was not already a
                // sent one, so a row already marked Wyslany or ZmodyfWyslany keeps its SMS data
                // alongside the new copy.
                if (ostatni != (int)eStatusDok.Wyslany && ostatni != (int)eStatusDok.ZmodyfWyslany)
                    ZapiszStatusDokSms(idStatusu, SmsU.OperatorSms.Brak, null, null);
            }
            else
                DodajStatusDok(row[t.sd.SdIdDok.ToString()], row[t.sd.SdTypDok.ToString()], eStatusDok.Wyslany);
        }

        /// <summary>
        /// Rows are written one after another with separate commands; an exception on one row stops
        /// the loop and leaves the earlier rows already changed.
        /// </summary>
        public static void ZapiszStatusDok(List<DataRow> rows)
        {
            foreach (DataRow row in rows)
                ZapiszStatusDok(row);
        }

        public static void ZapiszStatusDokSms(object idStatusu, SmsU.OperatorSms operatorSms, string smsId, string smsStatus)
        {
            // All three SMS columns are overwritten together; a null smsId or smsStatus is stored
            // as NULL.
            MsSqlU.ExeCom("UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET " + t.sd.SdSmsOperator + " = @op, " + t.sd.SdSmsId + " = @sms, " + t.sd.SdSmsStatus + " = @st WHERE " + t.sd.SdId + " = @id",
                P("@id", idStatusu), P("@op", (int)operatorSms), P("@sms", smsId), P("@st", smsStatus));
        }

        public static void ZapiszStatusDokSms(List<DataRow> rows, SmsU.OperatorSms operatorSms, string smsId, string smsStatus)
        {
            // "Status id" is passed as is, so a DBNull id gives WHERE SdId = NULL, which updates
            // no row.
            foreach (DataRow row in rows)
                ZapiszStatusDokSms(row["Status id"], operatorSms, smsId, smsStatus);
        }

        /// <summary>Zaznacza niedostępny serwer RPC, aby następne sprawdzanie odczekało (FrmMain.SprawdzanieDokumentow).</summary>
        public static void SprawdzDostepnoscSerweraRpc(string komunikat)
        {
            // The match is case-sensitive, and the flag is only ever set here, never cleared.
            if (komunikat != null && (komunikat.Contains("RPC") || komunikat.Contains("800706BA")))
                bladSerwerRpcNiedostepny = true;
        }

        static int Int(object o)
        {
            // Unlike kU.ObjectToInt, non-numeric text makes Convert.ToInt32 throw instead of
            // giving 0.
            return o == null || o is DBNull ? 0 : Convert.ToInt32(o);
        }

        static SqlParameter P(string nazwa, object wartosc)
        {
            // A parameter whose Value is null counts as not supplied, so null is replaced with
            // DBNull, which sends SQL NULL.
            return new SqlParameter(nazwa, wartosc ?? DBNull.Value);
        }
    }
}
