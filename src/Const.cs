namespace Pelmeto
{
    /// <summary>
    /// Stałe wykorzystywane w programie
    /// </summary>
    class Const : Pelmeto.Utils.ConstU
    {
        /// <summary>
        /// Zalaczniki (Str):15-ty pozycja rozdzielona
        /// </summary>
        public const string ZalaczSep = "<";
        /// <summary>
        /// Zalaczniki (Str):11-ta pozycja rozdzielona
        /// </summary>
        public const string ZalaczKreska = "_";

        /// <summary>
        /// Dopuszczalne rozszerzenia plików z załącznikami
        /// </summary>
        public const string ZalaczRozsz = "*.pdf;*.doc;*.rtf;*.xls";

        /// <summary>
        /// Załaczniki (Str) - brak pliku
        /// </summary>
        public const string ZalaczBrakPliku = "# BRAK PLIKU # - ";

        /// <summary>
        /// Pattern dla załączników w bazie danych: System.Text.RegularExpressions.Regex.Matches(wyciagnij_plik, Const.PatternZalacznikiFromDatabase)
        /// </summary>
        public const string PatternZalacznikiFromDatabase = @"(?<=<)[^<]{1,}(?=<)";

    }
}
