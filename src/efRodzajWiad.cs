namespace Pelmeto {
    /// <summary>
    /// Dowolny,Windykacja,Informacja
    /// </summary>
    public enum efRodzajWiad
    {
        /// <summary>
        /// Dowolny
        /// </summary>
        Dowolny,
        /// <summary>
        /// Windykacja
        /// </summary>
        Windykacja,
        /// <summary>
        /// Informacja
        /// </summary>
        Informacja
    }
}
