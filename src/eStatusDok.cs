namespace Pelmeto
{
    /// <summary>
    /// Wszystkie,Wysylka,Niewysl,Anulowany,AnulowanyBrakMaila,Wyslany,ZmodyfNiewysl,ZmodyfAnulowany,ZmodyfAnulowanyBrakMaila,ZmodyfWyslany,AnulowanyPrzeterm,ZmodyfAnulowanyPrzeterm,Wydrukowany
    /// </summary>
    public enum eStatusDok
    {
        /// <summary>
        /// Wszystkie
        /// </summary>
        Wszystkie,
        /// <summary>
        /// Wysylka
        /// </summary>
        Wysylka,
        /// <summary>
        /// Niewysl
        /// </summary>
        Niewysl,
        /// <summary>
        /// Anulowany
        /// </summary>
        Anulowany,
        /// <summary>
        /// AnulowanyBrakMaila
        /// </summary>
        AnulowanyBrakMaila,
        /// <summary>
        /// Wyslany
        /// </summary>
        Wyslany,
        /// <summary>
        /// ZmodyfNiewysl
        /// </summary>
        ZmodyfNiewysl,
        /// <summary>
        /// ZmodyfAnulowany
        /// </summary>
        ZmodyfAnulowany,
        /// <summary>
        /// ZmodyfAnulowanyBrakMaila
        /// </summary>
        ZmodyfAnulowanyBrakMaila,
        /// <summary>
        /// ZmodyfWyslany
        /// </summary>
        ZmodyfWyslany,
        /// <summary>
        /// AnulowanyPrzeterm
        /// </summary>
        AnulowanyPrzeterm,
        /// <summary>
        /// ZmodyfAnulowanyPrzeterm
        /// </summary>
        ZmodyfAnulowanyPrzeterm,
        /// <summary>
        /// Wydrukowany
        /// </summary>
        Wydrukowany
    }
}
