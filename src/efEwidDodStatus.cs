namespace Pelmeto
{
    /// <summary>
    /// Wszystkie,Rozliczone,Nierozliczone
    /// </summary>
    public enum efEwidDodStatus
    {
        /// <summary>
        /// Wszystkie
        /// </summary>
        Wszystkie,
        /// <summary>
        /// Rozliczone
        /// </summary>
        Rozliczone,
        /// <summary>
        /// Nierozliczone
        /// </summary>
        Nierozliczone
    }
}
