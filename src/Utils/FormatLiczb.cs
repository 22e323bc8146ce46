using System;

namespace Pelmeto.Utils
{
    public static class FormatLiczb
    {
        static readonly string[] jedn = { "", "jeden", "dwa", "trzy", "cztery", "pięć", "sześć", "siedem", "osiem", "dziewięć",
            "dziesięć", "jedenaście", "dwanaście", "trzynaście", "czternaście", "piętnaście", "szesnaście", "siedemnaście", "osiemnaście", "dziewiętnaście" };
        static readonly string[] dzies = { "", "", "dwadzieścia", "trzydzieści", "czterdzieści", "pięćdziesiąt", "sześćdziesiąt", "siedemdziesiąt", "osiemdziesiąt", "dziewięćdziesiąt" };
        static readonly string[] setki = { "", "sto", "dwieście", "trzysta", "czterysta", "pięćset", "sześćset", "siedemset", "osiemset", "dziewięćset" };
        static readonly string[][] rzedy = { null, new[] { "tysiąc", "tysiące", "tysięcy" }, new[] { "milion", "miliony", "milionów" },
            new[] { "miliard", "miliardy", "miliardów" }, new[] { "bilion", "biliony", "bilionów" } };

        /// <summary>
        /// An amount in Polish words: the whole part in words, the currency and, for a decimal, the
        /// hundredths as "nn/100" ("sto dwadzieścia trzy złote 45/100"). PLN is written as the word
        /// złoty in its right form; any other currency text is put in as given (none when empty).
        /// </summary>
        public static string LiczbaSlownie(object wartosc, string waluta)
        {
            decimal kwota = Math.Round(Convert.ToDecimal(wartosc), 2);
            decimal abs = Math.Abs(kwota);
            long calosc = (long)decimal.Truncate(abs);
            string wynik = (kwota < 0 ? "minus " : "") + Slownie(calosc);
            waluta = (waluta ?? "").Trim();
            if (waluta.Equals("PLN", StringComparison.OrdinalIgnoreCase) || waluta.Equals("zł", StringComparison.OrdinalIgnoreCase))
                waluta = Forma(calosc, new[] { "złoty", "złote", "złotych" });
            if (waluta.Length > 0) wynik += " " + waluta;
            if (!(wartosc is int || wartosc is long)) wynik += " " + ((int)((abs - calosc) * 100)).ToString("00") + "/100";
            return wynik;
        }

        static string Slownie(long liczba)
        {
            if (liczba == 0) return "zero";
            string wynik = "";
            for (int rzad = 0; liczba > 0; rzad++, liczba /= 1000)
            {
                int grupa = (int)(liczba % 1000);
                if (grupa == 0) continue;
                string s = grupa == 1 && rzad > 0 ? "" : Trojka(grupa);
                if (rzad > 0) s = (s + " " + Forma(grupa, rzedy[rzad])).Trim();
                wynik = s + (wynik.Length > 0 ? " " + wynik : "");
            }
            return wynik;
        }

        static string Trojka(int n)
        {
            string s = setki[n / 100];
            int r = n % 100;
            if (r < 20) s += " " + jedn[r];
            else s += " " + dzies[r / 10] + " " + jedn[r % 10];
            return System.Text.RegularExpressions.Regex.Replace(s.Trim(), " +", " ");
        }

        /// <summary>The form of a noun after the number: 1, 2-4 (not 12-14), the rest.</summary>
        static string Forma(long n, string[] formy)
        {
            if (n == 1) return formy[0];
            long j = n % 10, d = n % 100;
            return j >= 2 && j <= 4 && (d < 12 || d > 14) ? formy[1] : formy[2];
        }
    }
}
