namespace Pelmeto
{
    /// <summary>
    /// Wszystkie,Terminowe,TerminoweDzisiaj,Terminowe7dni,Przeterminowane,PrzeterminowaneDo7dni,Przeterminowane8_14dni,Przeterminowane15_30dni,Przeterminowane31_45dni,Przeterminowane46_60dni,Przeterminowane60dni
    /// </summary>
    public enum efTypFaktury
    {
        /// <summary>
        /// Wszystkie
        /// </summary>
        Wszystkie,
        /// <summary>
        /// Terminowe
        /// </summary>
        Terminowe,
        /// <summary>
        /// TerminoweDzisiaj
        /// </summary>
        TerminoweDzisiaj,
        /// <summary>
        /// Terminowe7dni
        /// </summary>
        Terminowe7dni,
        /// <summary>
        /// Przeterminowane
        /// </summary>
        Przeterminowane,
        /// <summary>
        /// PrzeterminowaneDo7dni
        /// </summary>
        PrzeterminowaneDo7dni,
        /// <summary>
        /// Przeterminowane8_14dni
        /// </summary>
        Przeterminowane8_14dni,
        /// <summary>
        /// Przeterminowane15_30dni
        /// </summary>
        Przeterminowane15_30dni,
        /// <summary>
        /// Przeterminowane31_45dni
        /// </summary>
        Przeterminowane31_45dni,
        /// <summary>
        /// Przeterminowane46_60dni
        /// </summary>
        Przeterminowane46_60dni,
        /// <summary>
        /// Przeterminowane60dni
        /// </summary>
        Przeterminowane60dni
    }
}
