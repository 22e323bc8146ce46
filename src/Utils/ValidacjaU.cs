using System.Text.RegularExpressions;

namespace Pelmeto.Utils
{
    public static partial class ValidacjaU
    {
        /// <summary>
        /// The mobile number in a text as typed in a customer's card ("+48 601-234-567", "0601 234 567"), in the
        /// format asked; an empty string when the text holds no Polish mobile number.
        /// </summary>
        public static string TelKomFromFK(string tekst, SmsU.FormatNumerow format)
        {
            string nr = Regex.Replace(tekst ?? "", @"[^0-9]", "");
            if (nr.StartsWith("0048")) nr = nr.Substring(4);
            else if (nr.Length == 11 && nr.StartsWith("48")) nr = nr.Substring(2);
            else if (nr.Length == 10 && nr.StartsWith("0")) nr = nr.Substring(1);
            if (!Regex.IsMatch(nr, @"^(45|50|51|53|57|60|66|69|72|73|78|79|88)[0-9]{7}$")) return "";
            return "48" + nr;
        }
    }
}
