namespace Pelmeto {
    /// <summary>
    /// NieWybrano,Zzzqa_Inv_StatusDok,Zzzqa_Inv_Szablony,Zest_Inv_DokFinansowe,Zzzqa_Inv_UstawieniaDok,kh__Kontrahent,adr__Ewid,Zzzqa_Inv_Uprawnienia,Zzzqa_Inv_UstawieniaSms,Zzzqa_Inv_Ustawienia,Zzzqa_Inv_Pamietanie
    /// </summary>
    public enum eTabl
    {
        /// <summary>
        /// NieWybrano
        /// </summary>
        NieWybrano,
        /// <summary>
        /// Zzzqa_Inv_StatusDok
        /// </summary>
        Zzzqa_Inv_StatusDok,
        /// <summary>
        /// Zzzqa_Inv_Szablony
        /// </summary>
        Zzzqa_Inv_Szablony,
        /// <summary>
        /// Zest_Inv_DokFinansowe
        /// </summary>
        Zest_Inv_DokFinansowe,
        /// <summary>
        /// Zzzqa_Inv_UstawieniaDok
        /// </summary>
        Zzzqa_Inv_UstawieniaDok,
        /// <summary>
        /// kh__Kontrahent
        /// </summary>
        kh__Kontrahent,
        /// <summary>
        /// adr__Ewid
        /// </summary>
        adr__Ewid,
        /// <summary>
        /// Zzzqa_Inv_Uprawnienia
        /// </summary>
        Zzzqa_Inv_Uprawnienia,
        /// <summary>
        /// Zzzqa_Inv_UstawieniaSms
        /// </summary>
        Zzzqa_Inv_UstawieniaSms,
        /// <summary>
        /// Zzzqa_Inv_Ustawienia
        /// </summary>
        Zzzqa_Inv_Ustawienia,
        /// <summary>
        /// Zzzqa_Inv_Pamietanie
        /// </summary>
        Zzzqa_Inv_Pamietanie
    }
}
