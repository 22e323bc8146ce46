namespace Pelmeto
{
    /// <summary>
    /// NazwaTab,PoczLista,KoniecLista,SumaPierwotna,SumaPozostala,Nr,Data,Termin,KwotaPierwotna,KwotaDoZaplaty,Podtytul,Uwagi,Waluta,RodzajOperacjiVAT
    /// </summary>
    public enum eFaktury
    {
        /// <summary>
        /// NazwaTab
        /// </summary>
        NazwaTab,
        /// <summary>
        /// PoczLista
        /// </summary>
        PoczLista,
        /// <summary>
        /// KoniecLista
        /// </summary>
        KoniecLista,
        /// <summary>
        /// SumaPierwotna
        /// </summary>
        SumaPierwotna,
        /// <summary>
        /// SumaPozostala
        /// </summary>
        SumaPozostala,
        /// <summary>
        /// Nr
        /// </summary>
        Nr,
        /// <summary>
        /// Data
        /// </summary>
        Data,
        /// <summary>
        /// Termin
        /// </summary>
        Termin,
        /// <summary>
        /// KwotaPierwotna
        /// </summary>
        KwotaPierwotna,
        /// <summary>
        /// KwotaDoZaplaty
        /// </summary>
        KwotaDoZaplaty,
        /// <summary>
        /// Podtytul
        /// </summary>
        Podtytul,
        /// <summary>
        /// Uwagi
        /// </summary>
        Uwagi,
        /// <summary>
        /// Waluta
        /// </summary>
        Waluta,
        /// <summary>
        /// RodzajOperacjiVAT
        /// </summary>
        RodzajOperacjiVAT
    }
}
