namespace Pelmeto
{
    /// <summary>
    /// Adds no members of its own and exposes CzasU's members under the name Pelmeto.Czas.
    /// </summary>
    public class Czas : Pelmeto.Utils.CzasU
    {

    }
}
