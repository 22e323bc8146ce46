using System.IO;

namespace Pelmeto.Utils
{
    public class FileHelperU
    {
        /// <summary>The file name itself when no such file exists, else the name with " (n)" before its extension.</summary>
        public static string GetFreeFileName(string plik)
        {
            string wynik = plik;
            for (int i = 1; File.Exists(wynik); i++)
                wynik = Path.Combine(Path.GetDirectoryName(plik), Path.GetFileNameWithoutExtension(plik) + " (" + i + ")" + Path.GetExtension(plik));
            return wynik;
        }
    }
}
