namespace Pelmeto {
    /// <summary>
    /// Dostarczono,Niedostarczono
    /// </summary>
    public enum efStatusDostDok
    {
        /// <summary>
        /// Dostarczono
        /// </summary>
        Dostarczono,
        /// <summary>
        /// Niedostarczono
        /// </summary>
        Niedostarczono
    }
}
