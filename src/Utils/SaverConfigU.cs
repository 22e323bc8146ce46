using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Pelmeto.Utils
{
    /// <summary>
    /// The connection settings file Polaczenie.xml (Config as XML, the password encoded): next to the
    /// program when that file exists there, otherwise in the user's application data folder.
    /// </summary>
    public static class SaverConfigU
    {
        const string NazwaPliku = "Polaczenie.xml";

        /// <summary>The settings the program connects with.</summary>
        public static Config config = new Config();

        /// <summary>False when the settings came from the start arguments, which are not saved to the file.</summary>
        public static bool saveFileConfig = true;

        public static string Plik
        {
            get
            {
                string obok = Path.Combine(Application.StartupPath, NazwaPliku);
                if (File.Exists(obok)) return obok;
                return Path.Combine(Path.GetDirectoryName(Application.LocalUserAppDataPath), NazwaPliku);
            }
        }

        /// <summary>Reads the file into cfg; a missing or unreadable file leaves cfg as it is.</summary>
        public static bool LoadFromFile(ref Config cfg)
        {
            try
            {
                if (!File.Exists(Plik)) return false;
                using (FileStream fs = File.OpenRead(Plik))
                    cfg = (Config)new XmlSerializer(typeof(Config)).Deserialize(fs);
                return true;
            }
            catch (Exception ex)
            {
                Logi.ErrorAw("Odczyt ustawień połączenia: " + ex.Message);
                return false;
            }
        }

        public static bool SaveToFile(Config cfg)
        {
            try
            {
                using (FileStream fs = File.Create(Plik))
                    new XmlSerializer(typeof(Config)).Serialize(fs, cfg);
                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart("Nie udało się zapisać ustawień połączenia" + Environment.NewLine + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads config from the file, then takes the start arguments: serwer=, baza=, uzytkownik=, haslo=
        /// (plain text; SQL Server authentication) and windows (Windows authentication). Settings given
        /// this way are used for this run only (saveFileConfig false).
        /// </summary>
        public static void ReadStartArgs(string[] args)
        {
            LoadFromFile(ref config);
            foreach (string arg in args ?? new string[0])
            {
                string a = arg.TrimStart('-', '/');
                int i = a.IndexOfAny(new[] { '=', ':' });
                string nazwa = (i < 0 ? a : a.Substring(0, i)).ToLowerInvariant(), wartosc = i < 0 ? "" : a.Substring(i + 1);
                switch (nazwa)
                {
                    case "serwer": config.msServer = wartosc; break;
                    case "baza": config.msDatabase = wartosc; break;
                    case "uzytkownik": config.msUser = wartosc; config.msAutenty = false; break;
                    case "haslo": config.msPassword = SzyfrHaslaU.ZaKoduj(wartosc); config.msAutenty = false; break;
                    case "windows": config.msAutenty = true; break;
                    default: continue;
                }
                saveFileConfig = false;
            }
        }
    }
}
