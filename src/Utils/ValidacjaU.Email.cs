using System.Text.RegularExpressions;

namespace Pelmeto.Utils
{
    public static partial class ValidacjaU
    {
        /// <summary>Empty when the text is one e-mail address (or empty and pustyDozwolony), else what is wrong.</summary>
        public static string Email(string email, bool pustyDozwolony)
        {
            email = (email ?? "").Trim();
            if (email.Length == 0) return pustyDozwolony ? "" : "Brak adresu e-mail";
            return Regex.IsMatch(email, @"^[^@\s;,<>""]+@[^@\s;,<>""]+\.[^@\s;,<>"".]{2,}$") ? "" : "Niepoprawny adres e-mail: " + email;
        }
    }
}
