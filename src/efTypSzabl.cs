namespace Pelmeto {
    /// <summary>
    /// Wszystkie,WindPojedyn,WindZbiorczo,Info,PlikZewn
    /// </summary>
    public enum efTypSzabl
    {
        /// <summary>
        /// Wszystkie
        /// </summary>
        Wszystkie,
        /// <summary>
        /// WindPojedyn
        /// </summary>
        WindPojedyn,
        /// <summary>
        /// WindZbiorczo
        /// </summary>
        WindZbiorczo,
        /// <summary>
        /// Info
        /// </summary>
        Info,
        /// <summary>
        /// PlikZewn
        /// </summary>
        PlikZewn
    }
}
