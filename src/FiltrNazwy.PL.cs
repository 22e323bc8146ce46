/*
 * Gives each value of the ef filter enums its Polish text through nine static Get overloads,
 * chosen by the argument's enum type. Each overload is a self-contained switch with no shared
 * state. The default branch decides what an unlisted or cast-in value shows. In seven of the nine,
 * that default repeats the text of the "any" or "all" member, so an unknown filter value displays
 * as no restriction.
 */
namespace Pelmeto
{
    /// <summary>
    /// Has no base class and no instance state. Like DisplayLabels, all its overloads are named
    /// Get, so a literal 0 argument is ambiguous and needs a cast.
    /// </summary>
    public class FiltrNazwy
    {

        #region efAktywnoscPL

        /// <summary>
        /// efAktywnoscPL
        /// </summary>
        public static string Get(efAktywnosc ef)
        {
            switch (ef)
            {
                case efAktywnosc.Dowolny:
                    return "(dowolny)";
                case efAktywnosc.Aktywny:
                    return "Aktywny";
                case efAktywnosc.Nieaktywny:
                    return "Nieaktywny";
                default:
                    // An unknown efAktywnosc value displays as "(dowolny)", the same text as
                    // Dowolny.
                    return "(dowolny)";
            }
        }
        #endregion efAktywnoscPL

        #region efRodzajWiadPL
        /// <summary>
        /// efRodzajWiadPL
        /// </summary>
        public static string Get(efRodzajWiad ef)
        {
            switch (ef)
            {
                case efRodzajWiad.Dowolny:
                    return "(dowolny)";
                case efRodzajWiad.Windykacja:
                    return "Windykacja";
                case efRodzajWiad.Informacja:
                    return "Informacja";
                default:
                    return "(dowolny)";
            }
        }
        #endregion efRodzajWiadPL

        #region efTypSzablPL

        /// <summary>
        /// efTypSzablPL
        /// </summary>
        public static string Get(efTypSzabl ef)
        {
            // efTypSzabl lists four concrete kinds plus Wszystkie, while DisplayLabels.TypSzabl
            // has two kinds plus Wszystkie, so their labels differ.
            switch (ef)
            {
                case efTypSzabl.Wszystkie:
                    return "(wszystkie)";
                case efTypSzabl.WindPojedyn:
                    return "Windykacja faktura pojedyncza";
                case efTypSzabl.WindZbiorczo:
                    return "Windykacja faktury zbiorczo";
                case efTypSzabl.Info:
                    return "Wiadomość informacyjna";
                case efTypSzabl.PlikZewn:
                    return "Plik zewnętrzny";
                default:
                    return "(wszystkie)";
            }
        }
        #endregion efTypSzablPL

        #region efTypFakturyPL

        /// <summary>
        /// efTypFakturyPL
        /// </summary>
        public static string Get(efTypFaktury ef)
        {
            // The overdue labels describe day bands of up to 7, 8 to 14, 15 to 30, 31 to 45, 46 to
            // 60 and over 60 days. Two further labels cover invoices not yet due. This method only
            // maps names to text and computes no dates.
            switch (ef)
            {
                case efTypFaktury.Przeterminowane:
                    return "Przeterminowane";
                case efTypFaktury.Terminowe:
                    return "Terminowe";
                case efTypFaktury.Wszystkie:
                    return "(wszystkie)";
                case efTypFaktury.PrzeterminowaneDo7dni:
                    return "Przeterminowane - niezapłacone do 7 dni";
                case efTypFaktury.Przeterminowane8_14dni:
                    return "Przeterminowane - niezapłacone od 8 do 14 dni";
                case efTypFaktury.Przeterminowane15_30dni:
                    return "Przeterminowane - niezapłacone od 15 do 30 dni";
                case efTypFaktury.Przeterminowane31_45dni:
                    return "Przeterminowane - niezapłacone od 31 do 45 dni";
                case efTypFaktury.Przeterminowane46_60dni:
                    return "Przeterminowane - niezapłacone od 46 do 60 dni";
                case efTypFaktury.Przeterminowane60dni:
                    return "Przeterminowane - niezapłacone powyżej 60 dni";
                case efTypFaktury.Terminowe7dni:
                    return "Terminowe - płatne w ciągu najbliższych 7 dni";
                case efTypFaktury.TerminoweDzisiaj:
                    return "Terminowe - płatne w dniu dzisiejszym";
                default:
                    // Unlike most overloads here, an unlisted efTypFaktury value gives an empty
                    // string instead of the "(wszystkie)" text.
                    return "";
            }
        }
        #endregion efTypFakturyPL

        #region efDowTakNiePL

        /// <summary>
        /// efDowTakNiePL
        /// </summary>
        public static string Get(efDowTakNie ef)
        {
            switch (ef)
            {
                case efDowTakNie.Dowolny:
                    return "(dowolny)";
                case efDowTakNie.Tak:
                    return "Tak";
                case efDowTakNie.Nie:
                    return "Nie";
                default:
                    return "(dowolny)";
            }
        }
        #endregion efDowTakNiePL

        #region efStatusDostDokPL

        /// <summary>
        /// efStatusDostDokPL
        /// </summary>
        public static string Get(efStatusDostDok ef)
        {
            switch (ef)
            {
                case efStatusDostDok.Dostarczono:
                    return "Dostarczono";
                case efStatusDostDok.Niedostarczono:
                    return "Niedostarczono";
                default:
                    // Anything other than Dostarczono, including an undefined value, is shown as
                    // "Niedostarczono", so the label leans toward not delivered.
                    return "Niedostarczono";
            }
        }
        #endregion efStatusDostDokPL

        #region efTypPodmPL

        /// <summary>
        /// efTypPodmPL
        /// </summary>
        public static string Get(efTypPodm ef)
        {
            // Wszyscy is the "all" choice, and unlisted values fall back to its "(wszyscy)" text.
            switch (ef)
            {
                case efTypPodm.Wszyscy:
                    return "(wszyscy)";
                case efTypPodm.Podmioty:
                    return "Podmioty";
                case efTypPodm.Wspolnicy:
                    return "Wspólnicy";
                default:
                    return "(wszyscy)";
            }
        }
        #endregion efTypPodmPL

        #region efTypWiadPL

        /// <summary>
        /// efTypWiadPL
        /// </summary>
        public static string Get(efTypWiad ef)
        {
            // Returns the same strings as DisplayLabels.Get(TypWiad), including the "(wszystkie)"
            // fallback, though the parameter type is named differently.
            switch (ef)
            {
                case efTypWiad.Wszystkie:
                    return "(wszystkie)";
                case efTypWiad.Email:
                    return "E-mail";
                case efTypWiad.Sms:
                    return "SMS";
                default:
                    return "(wszystkie)";
            }
        }
        #endregion efTypWiadPL

        #region efEwidDodStatusPL

        /// <summary>
        /// efEwidDodStatusPL
        /// </summary>
        public static string Get(efEwidDodStatus ef)
        {
            // Rozliczone and Nierozliczone are the two settlement states, and any other value
            // shows as "(wszystkie)".
            switch (ef)
            {
                case efEwidDodStatus.Wszystkie:
                    return "(wszystkie)";
                case efEwidDodStatus.Rozliczone:
                    return "Rozliczone";
                case efEwidDodStatus.Nierozliczone:
                    return "Nierozliczone";
                default:
                    return "(wszystkie)";
            }
        }
        #endregion efEwidDodStatusPL

    }
}
