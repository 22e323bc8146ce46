namespace Pelmeto
{
    /// <summary>Krótka nazwa DisplayLabels, pod którą kod woła etykiety i ich enumy (en.TypWiad, en.Get ...).</summary>
    public class en : DisplayLabels { }
}
