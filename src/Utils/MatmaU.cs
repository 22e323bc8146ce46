using System.Security.Cryptography;
using System.Text;

namespace Pelmeto.Utils
{
    /// <summary>Signatures of the licence data: a keyed hash (HMAC-SHA256) of the text.</summary>
    public static class MatmaU
    {
        static readonly byte[] klucz = Encoding.ASCII.GetBytes("Matma/podpis/3f9c1e27");

        /// <summary>The 32-byte signature of the text.</summary>
        public static byte[] podpisz(string tekst)
        {
            using (HMACSHA256 h = new HMACSHA256(klucz))
                return h.ComputeHash(Encoding.UTF8.GetBytes(tekst ?? ""));
        }

        /// <summary>
        /// The check of a licence key read as bytes: the first byte must be the first byte of the
        /// signature of the rest (their hex digits).
        /// </summary>
        public static bool TestSum(byte[] b)
        {
            if (b == null || b.Length < 2) return false;
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < b.Length; i++) sb.Append(b[i].ToString("X"));
            return podpisz(sb.ToString())[0] == b[0];
        }
    }
}
