namespace Pelmeto {
    /// <summary>
    /// Wszyscy,Podmioty,Wspolnicy
    /// </summary>
    public enum efTypPodm
    {
        /// <summary>
        /// Wszyscy
        /// </summary>
        Wszyscy,
        /// <summary>
        /// Podmioty
        /// </summary>
        Podmioty,
        /// <summary>
        /// Wspolnicy
        /// </summary>
        Wspolnicy
    }
}
