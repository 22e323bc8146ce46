namespace Pelmeto {
    /// <summary>
    /// Dodaj,Edytuj,Powiel,Przegladaj
    /// </summary>
    public enum eAction
    {
        /// <summary>
        /// Dodaj
        /// </summary>
        Dodaj,
        /// <summary>
        /// Edytuj
        /// </summary>
        Edytuj,
        /// <summary>
        /// Powiel
        /// </summary>
        Powiel,
        /// <summary>
        /// Przegladaj
        /// </summary>
        Przegladaj
    }
}
