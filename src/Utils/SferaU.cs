using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using InsERT;

namespace Pelmeto.Utils
{
    /// <summary>The running Subiekt GT (Sfera) the program works through, started once and kept.</summary>
    public class SferaU
    {
        public delegate void StatusChangeDelegate(StatusChangeArgs e);

        /// <summary>Raised when the program connects to or disconnects from Subiekt GT.</summary>
        public static event StatusChangeDelegate OnStatusChangeSub;

        protected static InsERT.Subiekt subiekt;

        /// <summary>The password of the operator logging in with ZalogujSubiekt (given at the program's login).</summary>
        public static string HasloOperatora = "";

        /// <summary>The program's user, as Subiekt's operator (set at the program's login).</summary>
        internal static int idOperatora = 1;

        /// <summary>Tells the listeners the state: 0 connected (when Subiekt is running), anything else disconnected.</summary>
        public static void ZmienStatusSubiekta(int status)
        {
            StatusChangeArgs a = new StatusChangeArgs();
            try
            {
                if (status == 0 && subiekt != null)
                {
                    a.Operator = subiekt.OperatorNazwa;
                    a.Podmiot = subiekt.PodmiotNazwa;
                    a.Polaczony = true;
                }
            }
            catch { a.Polaczony = false; }
            if (OnStatusChangeSub != null) OnStatusChangeSub(a);
        }

        static InsERT.Subiekt Uruchom(string oper, string haslo)
        {
            Config cfg = SaverConfigU.config;
            GT gt = new GT();
            gt.Produkt = ProduktEnum.gtaProduktSubiektGT;
            gt.Serwer = MsSqlU.GetServerName();
            gt.Baza = MsSqlU.Connection.Database;
            if (cfg.msAutenty) gt.Autentykacja = AutentykacjaEnum.gtaAutentykacjaWindows;
            else
            {
                gt.Autentykacja = AutentykacjaEnum.gtaAutentykacjaMieszana;
                gt.Uzytkownik = cfg.msUser;
                gt.UzytkownikHaslo = SzyfrHaslaU.OdKoduj(cfg.msPassword);
            }
            gt.Operator = oper;
            gt.OperatorHaslo = new Dodatki().Szyfruj(haslo);
            return gt.Uruchom(3, 6) as InsERT.Subiekt;
        }

        /// <summary>Starts Subiekt GT as the operator that is the program's user idUzytkownika (used when login is required).</summary>
        public static bool ZalogujSubiekt(int idUzytkownika)
        {
            try
            {
                idOperatora = idUzytkownika;
                string oper = MsSqlU.ExeComToString("SELECT " + gtU.uz.Identyfikator + " FROM " + gtU.na.zzzqaInv_Uzytkownik + " WHERE " + gtU.uz.uz_id + " = @id",
                    new SqlParameter("@id", idUzytkownika));
                if (oper.Length == 0) throw new ExceptionApp("Brak w Subiekcie GT użytkownika o identyfikatorze " + idUzytkownika);
                subiekt = Uruchom(oper, HasloOperatora);
                return subiekt != null;
            }
            catch (Exception ex)
            {
                subiekt = null;
                MsgU.ErrorSfera(ex);
                return false;
            }
        }

        /// <summary>
        /// The menu's log-in to Subiekt GT: as the logged-in user when the settings require login,
        /// otherwise as the operator kept in the settings (UsSubLogin, UsSubHaslo).
        /// </summary>
        public static bool ZalogujGratyfikant()
        {
            try
            {
                if (subiekt == null)
                {
                    DataRow us = MsSqlU.ExeComToDataRow("SELECT * FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1");
                    if (us == null) return false;
                    if ((bool)us["UsLogWymagane"]) ZalogujSubiekt(idOperatora);
                    else if (us["UsSubLogin"].ToString().Trim().Length == 0)
                        throw new ExceptionApp("Brak w ustawieniach nazwy użytkownika programu Subiekt GT");
                    else subiekt = Uruchom(us["UsSubLogin"].ToString(), SzyfrHaslaU.OdKoduj(us["UsSubHaslo"].ToString()));
                }
            }
            catch (Exception ex)
            {
                subiekt = null;
                MsgU.ErrorSfera(ex);
            }
            ZmienStatusSubiekta(0);
            return subiekt != null;
        }

        /// <summary>True when the NIP (digits only) is the one of Subiekt's company.</summary>
        public static bool SprawdzNipSubiekt(string nip)
        {
            string nipPodmiotu = MsSqlU.ExeComToString("SELECT TOP 1 pd_NIP FROM pd_Podmiot ORDER BY pd_Id");
            string cyfry = Regex.Replace(nip ?? "", "[^0-9]", "");
            return cyfry.Length > 0 && cyfry == Regex.Replace(nipPodmiotu, "[^0-9]", "");
        }

        /// <summary>Ends the running Subiekt GT.</summary>
        public static void ZakonczWszystkie()
        {
            try { if (subiekt != null) subiekt.Zakoncz(); }
            catch { }
            subiekt = null;
            ZmienStatusSubiekta(1);
        }
    }
}
