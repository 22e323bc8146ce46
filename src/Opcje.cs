using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Pelmeto
{
    /// <summary>
    /// Opcje tego stanowiska (nie bazy): ostatnio zalogowany użytkownik i drukarka wydruków,
    /// w pliku Opcje.xml obok programu.
    /// </summary>
    public class Opcje
    {
        public int IdUzytkownika;
        public string DrukarkaDomyslna = "";

        static string Plik
        {
            get { return Path.Combine(Application.StartupPath, "Opcje.xml"); }
        }

        /// <summary>Brak pliku albo plik nieczytelny daje opcje domyślne.</summary>
        public static Opcje LoadFromFile()
        {
            try
            {
                using (FileStream fs = File.OpenRead(Plik))
                    return (Opcje)new XmlSerializer(typeof(Opcje)).Deserialize(fs);
            }
            catch
            {
                return new Opcje();
            }
        }

        public void SaveToFile()
        {
            using (FileStream fs = File.Create(Plik))
                new XmlSerializer(typeof(Opcje)).Serialize(fs, this);
        }
    }
}
