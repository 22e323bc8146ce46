using System;
using System.IO;

namespace Pelmeto.Utils
{
    /// <summary>
    /// The program's running log, a file a day (Log_yyyyMMdd.txt in LogiU.Katalog): information
    /// written while PiszLog is set (the setting UsLogiPiszDoPliku), errors always.
    /// </summary>
    public static class Logi
    {
        public static bool PiszLog;
        static readonly object blokada = new object();

        public static void InfoAw(string tekst)
        {
            if (PiszLog) Pisz(DateTime.Now.ToString("HH:mm:ss.fff") + "  " + tekst);
        }

        public static void ErrorAw(string tekst)
        {
            Pisz(DateTime.Now.ToString("HH:mm:ss.fff") + "  BŁĄD: " + tekst);
        }

        public static void LogAwNewLine()
        {
            if (PiszLog) Pisz("");
        }

        static void Pisz(string linia)
        {
            try
            {
                lock (blokada)
                    File.AppendAllText(Path.Combine(LogiU.Katalog, "Log_" + DateTime.Today.ToString("yyyyMMdd") + ".txt"), linia + Environment.NewLine);
            }
            catch { }
        }
    }
}
