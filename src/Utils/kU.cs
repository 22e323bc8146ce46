using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Pelmeto.Utils
{
    /// <summary>Values written into SQL text, and small conversions.</summary>
    public static class kU
    {
        /// <summary>A text literal: 'text' with quotes doubled; null gives ''.</summary>
        public static string s(object wartosc)
        {
            return "'" + (wartosc == null ? "" : wartosc.ToString().Replace("'", "''")) + "'";
        }

        /// <summary>A date and time literal that SQL Server reads the same in every language.</summary>
        public static string d(DateTime data)
        {
            return "'" + data.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>A bit literal.</summary>
        public static string b(bool wartosc)
        {
            return wartosc ? "1" : "0";
        }

        /// <summary>The value as a whole number; 0 for null, DBNull or text that is not one.</summary>
        public static int ObjectToInt(object wartosc)
        {
            if (wartosc == null || wartosc is DBNull) return 0;
            if (wartosc is IConvertible && !(wartosc is string))
                try { return Convert.ToInt32(wartosc); } catch { return 0; }
            int i;
            return int.TryParse(wartosc.ToString().Trim(), out i) ? i : 0;
        }

        /// <summary>The values of one column of the rows, joined with the separator.</summary>
        public static string DataRowsAggregateToString(IEnumerable<DataRow> wiersze, string kolumna, string separator)
        {
            return string.Join(separator, wiersze.Select(r => r[kolumna].ToString()));
        }

        /// <summary>
        /// The number value with the operation (*, /, +, -) and the number given as text (dot or comma)
        /// done on it, as a decimal; any other value, or a wrong number, is returned unchanged.
        /// </summary>
        public static object DzialanieMat(object wartosc, string znak, string liczba)
        {
            decimal l;
            if (!(wartosc is int || wartosc is decimal || wartosc is double || wartosc is long)
                || !decimal.TryParse(liczba.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out l))
                return wartosc;
            decimal w = Convert.ToDecimal(wartosc);
            switch (znak)
            {
                case "*": return w * l;
                case "/": return l == 0 ? wartosc : w / l;
                case "+": return w + l;
                case "-": return w - l;
                default: return wartosc;
            }
        }
    }
}
