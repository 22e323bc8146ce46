using System;
using System.Text;

namespace Pelmeto.Utils
{
    /// <summary>
    /// The reversible coding of the passwords and data the program stores: a check byte and the UTF-8
    /// text, XOR-ed with a byte stream made from a fixed key and the position, in Base64.
    /// </summary>
    public static class SzyfrHaslaU
    {
        static readonly byte[] klucz = Encoding.ASCII.GetBytes("kU7#qLm2@Zp9!wRx");

        static void Xor(byte[] b)
        {
            for (int i = 0; i < b.Length; i++)
                b[i] ^= (byte)(klucz[i % klucz.Length] + i * 31);
        }

        public static string ZaKoduj(string tekst)
        {
            if (string.IsNullOrEmpty(tekst)) return "";
            byte[] t = Encoding.UTF8.GetBytes(tekst);
            byte[] b = new byte[t.Length + 1];
            Array.Copy(t, 0, b, 1, t.Length);
            foreach (byte x in t) b[0] += x;
            Xor(b);
            return Convert.ToBase64String(b);
        }

        /// <summary>The text ZaKoduj coded; empty for anything else (it never throws).</summary>
        public static string OdKoduj(string kod)
        {
            try
            {
                if (string.IsNullOrEmpty(kod)) return "";
                byte[] b = Convert.FromBase64String(kod);
                Xor(b);
                byte suma = 0;
                for (int i = 1; i < b.Length; i++) suma += b[i];
                if (b.Length == 0 || suma != b[0]) return "";
                return new UTF8Encoding(false, true).GetString(b, 1, b.Length - 1);
            }
            catch
            {
                return "";
            }
        }
    }
}
