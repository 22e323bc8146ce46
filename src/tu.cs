namespace Pelmeto
{
    /// <summary>Nazwy tabeli tekstów błędów Sfery i jej kolumn (Dane/SferaBledy.xml).</summary>
    public class tu
    {
        public enum ena { Zzzqa_Inv_SferaBledy }

        public enum esb { idKod, Legenda, Opis, Tresc }
    }
}
