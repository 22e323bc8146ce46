/*
 * Turns enum values into Polish display text, and maps System.Net.Mail priorities onto
 * EASendMail's. All methods are static and keep no state. Each is a single switch, and its default
 * branch decides what an unlisted or cast-in value shows. Callers choose a Get overload by the
 * enum type of the argument. TypSzabl, Uprawnienia, Wysylaj, TypWiad and TypDok are declared here,
 * while eTabl and eStatusDok are used but not declared in this class. TypDok has no Get overload.
 */
namespace Pelmeto
{
    /// <summary>
    /// Every overload is named Get, and a literal 0 converts implicitly to any enum type, so Get(0)
    /// is ambiguous and needs a cast to the intended enum.
    /// </summary>
    public class DisplayLabels : Pelmeto.Utils.enu
    {
        /// <summary>
        ///  MailPriority item
        /// </summary>
        /// <returns></returns>
        public static EASendMail.MailPriority GetEAMailPriority(System.Net.Mail.MailPriority item)
        {
            // Maps each member to the same-named member of the other library's enum: High to High,
            // Low to Low and Normal to Normal.
            switch (item)
            {
                case System.Net.Mail.MailPriority.High:
                    return EASendMail.MailPriority.High;
                case System.Net.Mail.MailPriority.Low:
                    return EASendMail.MailPriority.Low;
                case System.Net.Mail.MailPriority.Normal:
                    return EASendMail.MailPriority.Normal;
                default:
                    // An enum variable can hold any integer through a cast, so a value such as
                    // (MailPriority)7 lands here and is sent as Normal without an exception.
                    // Get(MailPriority) below also falls back to "Normalny", so the label and the
                    // sent priority stay in step.
                    return EASendMail.MailPriority.Normal;
            }

        }

        #region TypSzabl
        /// <summary>
        /// TypSzabl
        /// </summary>
        public enum TypSzabl
        {
            /// <summary>
            /// Zero is the "all" member, so default(TypSzabl) is Wszystkie and displays as
            /// "(wszystkie)".
            /// </summary>
            Wszystkie = 0,
            DokPojedyn = 1,
            DokZbiorczo = 2
        }

        /// <summary>
        /// TypSzabl GetPL
        /// </summary>
        public static string Get(TypSzabl item)
        {
            switch (item)
            {
                case TypSzabl.Wszystkie:
                    return "(wszystkie)";
                case TypSzabl.DokPojedyn:
                    return "Dokumenty pojedynczo";
                case TypSzabl.DokZbiorczo:
                    return "Dokumenty zbiorczo";
                default:
                    // Any value outside 0 to 2 yields an empty string rather than an exception.
                    return "";
            }
        }
        #endregion TypSzabl

        #region Uprawnienia

        /// <summary>
        /// Uprawnienia
        /// </summary>
        public enum Uprawnienia
        {
            /// <summary>
            /// The numbers are set by hand and leave gaps: 10 to 18 carry the ZarzadDok prefix, 70
            /// to 73 the Szablony prefix, then 80, 90, 100 and 130 follow. A cast from an integer
            /// in a gap, such as 20, still gives a value of this type, but it matches no case in
            /// Get.
            /// </summary>
            ZarzadDokModul = 10,
            ZarzadDokWyslijZaznacz = 15,
            ZarzadDokAnulujWysylke = 16,
            ZarzadDokDrukujZaznacz = 17,
            ZarzadDokAktualizujStatSms = 18,
            SzablonyModul = 70,
            SzablonyDodaj = 71,
            SzablonyEdytuj = 72,
            SzablonyUsun = 73,
            ParPolaczModul = 80,
            OpcjeModul = 90,
            KonfigDrukWysyl = 100,
            Autowysylka = 130
        }

        /// <summary>
        /// Uprawnienia GetPL
        /// </summary>
        public static string Get(Uprawnienia item)
        {
            switch (item)
            {
                case Uprawnienia.ZarzadDokModul:
                    return "Zarządzanie dokumentami - MODUŁ";
                case Uprawnienia.ZarzadDokWyslijZaznacz:
                    return "Zarządzanie dokumentami - Wyślij zaznaczone";
                case Uprawnienia.ZarzadDokAnulujWysylke:
                    return "Zarządzanie dokumentami - Anuluj wysyłkę";
                case Uprawnienia.ZarzadDokDrukujZaznacz:
                    return "Zarządzanie dokumentami - Drukuj zaznaczone";
                case Uprawnienia.ZarzadDokAktualizujStatSms:
                    return "Zarządzanie dokumentami - Aktualizuj statusy SMS";
                case Uprawnienia.SzablonyModul:
                    return "Szablony - MODUŁ";
                case Uprawnienia.SzablonyDodaj:
                    return "Szablony - Dodaj";
                case Uprawnienia.SzablonyEdytuj:
                    return "Szablony - Edytuj";
                case Uprawnienia.SzablonyUsun:
                    return "Szablony - Usuń";
                case Uprawnienia.ParPolaczModul:
                    return "Parametry połączenia";
                case Uprawnienia.OpcjeModul:
                    return "Opcje";
                case Uprawnienia.KonfigDrukWysyl:
                    return "Konfiguracja durowania i wysyłania dokumentów";
                case Uprawnienia.Autowysylka:
                    return "Autowysyłanie";
                default:
                    // Unlisted values, including any gap number, give an empty label.
                    return "";

            }

        }
        #endregion Uprawnienia 

        #region Wysylaj

        /// <summary>
        /// Wysylaj
        /// </summary>
        public enum Wysylaj
        {
            /// <summary>
            /// The member Wysylaj has the same name as the enum, so inside this class it is written
            /// Wysylaj.Wysylaj. Zero again stands for "all".
            /// </summary>
            Wszystkie = 0,
            Wysylaj = 1,
            Niewysylaj = 2
        }

        /// <summary>
        /// Wysylaj GetPL
        /// </summary>
        public static string Get(Wysylaj item)
        {

            switch (item)
            {
                case Wysylaj.Wszystkie:
                    return "(wszystkie)";
                case Wysylaj.Wysylaj:
                    return "Wysyłaj";
                case Wysylaj.Niewysylaj:
                    return "Nie wysyłaj";
                default:
                    return "";
            }
        }

        #endregion Wysylaj 

        #region TypWiad

        /// <summary>
        /// TypWiad
        /// </summary>
        public enum TypWiad
        {
            Wszystkie = 0,
            Email = 1,
            Sms = 2
        }

        /// <summary>
        /// TypWiad GetPL
        /// </summary>
        public static string Get(TypWiad item)
        {
            switch (item)
            {
                case TypWiad.Wszystkie:
                    return "(wszystkie)";
                case TypWiad.Email:
                    return "E-mail";
                case TypWiad.Sms:
                    return "SMS";
                default:
                    // Unlike TypSzabl and Wysylaj, an unlisted value falls back to "(wszystkie)"
                    // instead of an empty string, so it reads the same as Wszystkie.
                    return "(wszystkie)";
            }
        }
        #endregion TypWiad

        #region eTabl

        /// <summary>
        /// eTabl GetPL
        /// </summary>
        public static string Get(eTabl item)
        {
            // Five eTabl members get labels. Zzzqa_Inv_Uprawnienia is shown as "Personel".
            switch (item)
            {
                case eTabl.Zzzqa_Inv_StatusDok:
                    return "Dokumenty handlowe i magazynowe";
                case eTabl.Zest_Inv_DokFinansowe:
                    return "Dokumenty finansowe";
                case eTabl.Zzzqa_Inv_Szablony:
                    return "Szablony wiadomości";
                case eTabl.kh__Kontrahent:
                    return "Kontrahenci";
                case eTabl.Zzzqa_Inv_Uprawnienia:
                    return "Personel";
                default:
                    // Any other eTabl value shows as "Nie wybrano" rather than a blank label.
                    return "Nie wybrano";
            }
        }
        #endregion eTabl

        #region TypDok

        /// <summary>
        /// TypDok
        /// </summary>
        public enum TypDok
        {
            /// <summary>
            /// TypDok has no Get overload in this class, so it gets no display text from it.
            /// </summary>
            Wszystkie = 0,
            HandloweMagaz = 1,
            Finansowe = 2
        }
        #endregion TypDok 

        #region MailPriorityPL

        /// <summary>
        /// MailPriority GetPL
        /// </summary>
        public static string Get(System.Net.Mail.MailPriority item)
        {
            switch (item)
            {
                case System.Net.Mail.MailPriority.High:
                    return "Wysoki";
                case System.Net.Mail.MailPriority.Low:
                    return "Niski";
                case System.Net.Mail.MailPriority.Normal:
                    return "Normalny";
                default:
                    return "Normalny";
            }
        }
        #endregion MailPriorityPL

        #region eStatusDokPL

        /// <summary>
        /// eStatusDok GetPL
        /// </summary>
        public static string Get(eStatusDok item)
        {
            // Thirteen eStatusDok members get labels. Each Zmodyf member reuses the wording of its
            // base status with a "Zmodyfikowany" prefix.
            switch (item)
            {
                case eStatusDok.Wszystkie:
                    return "(wszystkie)";
                case eStatusDok.Wysylka:
                    return "W trakcie wysyłki";
                case eStatusDok.Niewysl:
                    return "Niewysłany";
                case eStatusDok.Anulowany:
                    return "Anulowana wysyłka";
                case eStatusDok.AnulowanyBrakMaila:
                    return "Anulowana wysyłka (brak adresu e-mail)";
                case eStatusDok.Wyslany:
                    return "Wysłany";
                case eStatusDok.ZmodyfNiewysl:
                    return "Zmodyfikowany niewysłany";
                case eStatusDok.ZmodyfAnulowany:
                    return "Zmodyfikowany anulowana wysyłka";
                case eStatusDok.ZmodyfAnulowanyBrakMaila:
                    return "Zmodyfikowany anulowana wysyłka (brak adresu e-mail)";
                case eStatusDok.ZmodyfWyslany:
                    return "Zmodyfikowany wysłany";
                case eStatusDok.AnulowanyPrzeterm:
                    return "Anulowana wysyłka (upłynął czas wysyłki)";
                case eStatusDok.ZmodyfAnulowanyPrzeterm:
                    return "Zmodyfikowany anulowana wysyłka (upłynął czas wysyłki)";
                case eStatusDok.Wydrukowany:
                    return "Wydrukowany";
                default:
                    // Unlisted statuses and undefined casts come back as an empty string.
                    return "";
            }
        }

        #endregion eStatusDokPL
    }
}
