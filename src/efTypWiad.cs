namespace Pelmeto {
    /// <summary>
    /// Wszystkie,Email,Sms
    /// </summary>
    public enum efTypWiad
    {
        /// <summary>
        /// Wszystkie
        /// </summary>
        Wszystkie,
        /// <summary>
        /// Email
        /// </summary>
        Email,
        /// <summary>
        /// Sms
        /// </summary>
        Sms
    }
}
