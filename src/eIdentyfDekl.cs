namespace Pelmeto
{
    /// <summary>
    /// NazwaTab,Symbol PIT-4R,Symbol PIT-5,Symbol PIT-5L,Symbol PIT-8AR,Symbol CIT-2,Symbol VAT-7,Symbol VAT-7K,Typ wpłaty,Okres miesięczny,Okres kwartalny,Okres ZUS
    /// </summary>
    public enum eIdentyfDekl
    {
        /// <summary>
        /// NazwaTab
        /// </summary>
        NazwaTab,
        /// <summary>
        /// Symbol PIT-4R
        /// </summary>
        SymbPit4,
        /// <summary>
        /// Symbol PIT-5
        /// </summary>
        SymbPit5,
        /// <summary>
        /// Symbol PIT-5L
        /// </summary>
        SymbPit5l,
        /// <summary>
        /// Symbol PIT-8AR
        /// </summary>
        SymbPit8ar,
        /// <summary>
        /// Symbol CIT-2
        /// </summary>
        SymbCit2,
        /// <summary>
        /// Symbol VAT-7
        /// </summary>
        SymbVat7,
        /// <summary>
        /// Symbol VAT-7K
        /// </summary>
        SymbVat7k,
        /// <summary>
        /// Typ wpłaty
        /// </summary>
        TypWplatyZus,
        /// <summary>
        /// Okres miesięczny
        /// </summary>
        OkresMies,
        /// <summary>
        /// Okres kwartalny
        /// </summary>
        OkresKwart,
        /// <summary>
        /// Okres ZUS
        /// </summary>
        OkresZus
    }
}
