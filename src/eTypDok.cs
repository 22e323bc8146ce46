namespace Pelmeto
{
    /// <summary>
    /// Typ dokumentu Subiekta GT (dok_Typ; dla KP/KW nz_Typ). Numery zgodne z filtrami wyzwalaczy
    /// tab.TypyDokTrigger/TypyFinDokTrigger i z wierszami Dane/UstawieniaDok.xml.
    /// </summary>
    public enum eTypDok
    {
        FakturaSprzedazy = 2,
        SprzedazRachunek = 4,
        KFakturaSprzedazy = 6,
        WydanieZewnetrzneNotOdbior = 11,
        ZamowienieDostawcy = 15,
        ZamowienieOdOdbiorcy = 16,
        Znf_KP = 17,
        Znf_KW = 18,
        SprzedazParagon = 21
    }

    /// <summary>SdTypDok: dokument handlowy/magazynowy (dok__Dokument) albo finansowy (nz__Finanse).</summary>
    public enum eTypDokuMag
    {
        Dokument = 1,
        DokObrFin = 2
    }

    /// <summary>Rodzaj transakcji VAT wiersza ustawień; 0 (krajowa) to wartość domyślna kolumny.</summary>
    public enum eRodzajTransakcjiVAT
    {
        Krajowa = 0,
        EksportPoza = 1,
        WewnWspolnotDostawy = 2,
        TrojstronTransakcja = 3,
        EksportUslug = 4,
        OdwrotneObciazenie = 5,
        SprzedazPozaTerytuKraju = 6
    }

    /// <summary>Typ wzorca wydruku (wzd_TypDokumentu); każdy ma swój słownik w FrmKonfigDok.</summary>
    public enum eIdDokumentu
    {
        PAi = 24,
        FakturaSprzedaży = 101,
        RS = 104,
        WZ = 106,
        KFS = 107,
        FakturaSprzedaży_Zal = 117,
        FakturaSprzedaży_Zal_c = 118,
        ZO = 121,
        ZO_VAT = 122,
        KP = 131,
        KW = 132
    }

    /// <summary>Podtypy (dok_Podtyp) faktury sprzedaży.</summary>
    public enum eTypPodtypuSprzedazy
    {
        Faktura = 0,
        FakturaZaliczkowaZbiorcza = 1,
        FakturaSprzedazyZbiorcza = 2,
        FakturaZaliczkowaCzastkowaNowa = 4,
        FakturaZaliczkowaKoncowaNowa = 5
    }

    public enum eTypPodtypuKorektySprzedazy { KFSzc = 2 }

    public enum eTypPodtypuZew { WydanieZewTowaryVAT = 2 }

    public enum eTypPodtypuZOOd
    {
        ZamowieniaOdbiorcyTowar = 0,
        ZamowieniaOdbiorcyTowarVat = 1
    }

    public enum eTypPodtypuZD { ZamowienieDostawcyTowary = 0 }

    public enum eTypPodtypuParagonu { PAPfPapFv = 2 }

    /// <summary>Podtyp 1, nie 0: wiersze RS podtypu 0 dodaje Konwersja_1_15_do_1_16.</summary>
    public enum eTypPodtypuRachSprzedazy { RachunekSprzedazy = 1 }

    public enum eTypPodtypuKP { KP = 0 }

    public enum eTypPodtypuKW { KW = 0 }
}
