namespace Pelmeto {
    /// <summary>
    /// UwagiDok,OkresOd,OkresDo
    /// </summary>
    public enum eInne
    {
        /// <summary>
        /// UwagiDok
        /// </summary>
        UwagiDok,
        /// <summary>
        /// OkresOd
        /// </summary>
        OkresOd,
        /// <summary>
        /// OkresDo
        /// </summary>
        OkresDo
    }
}
