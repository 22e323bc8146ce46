namespace Pelmeto
{
    /// <summary>
    /// Dowolny,Tak,Nie
    /// </summary>
    public enum efDowTakNie
    {
        /// <summary>
        /// Dowolny
        /// </summary>
        Dowolny,
        /// <summary>
        /// Tak
        /// </summary>
        Tak,
        /// <summary>
        /// Nie
        /// </summary>
        Nie
    }
}
