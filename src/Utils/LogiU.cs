using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Pelmeto.Utils
{
    /// <summary>Log files of the program's jobs (printing, sending), kept in the Logi folder of the user's application data.</summary>
    public static class LogiU
    {
        /// <summary>The start of an entry (a document).</summary>
        public const string cPocz = "* ";
        /// <summary>A line under an entry.</summary>
        public const string cLista = "    - ";

        public static string Katalog
        {
            get
            {
                string k = Path.Combine(Path.GetDirectoryName(Application.LocalUserAppDataPath), "Logi");
                Directory.CreateDirectory(k);
                return k;
            }
        }

        /// <summary>The head of a log: its title, the program, the time, the computer and its user.</summary>
        public static StringBuilder Naglowek(string tytul)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(tytul);
            sb.AppendLine(GloU.NazwaWersjaProg());
            sb.AppendLine("Data: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.AppendLine("Komputer: " + Environment.MachineName + ", użytkownik: " + Environment.UserName);
            sb.AppendLine(new string('-', 60));
            return sb;
        }

        /// <summary>Saves the log as "yyyy-MM-dd_HH-mm-ss_nazwa" and opens it unless nieOtwieraj.</summary>
        public static string UtworzPlik(string nazwa, StringBuilder tresc, bool nieOtwieraj)
        {
            string plik = FileHelperU.GetFreeFileName(Path.Combine(Katalog, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss_") + nazwa));
            try
            {
                File.WriteAllText(plik, tresc.ToString(), Encoding.UTF8);
                if (!nieOtwieraj) Process.Start(plik);
            }
            catch (Exception ex)
            {
                Logi.ErrorAw("Plik logu " + plik + ": " + ex.Message);
            }
            return plik;
        }
    }
}
