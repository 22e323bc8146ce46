namespace Pelmeto
{
    /// <summary>
    /// Dowolny,Aktywny,Nieaktywny
    /// </summary>
    public enum efAktywnosc
    {
        /// <summary>
        /// Dowolny
        /// </summary>
        Dowolny,
        /// <summary>
        /// Aktywny
        /// </summary>
        Aktywny,
        /// <summary>
        /// Nieaktywny
        /// </summary>
        Nieaktywny
    }
}
