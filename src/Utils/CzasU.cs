using System;
using System.Globalization;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace Pelmeto.Utils
{
    /// <summary>Dates: periods set in date editors, dates written as yyyyMMdd.</summary>
    public class CzasU
    {
        /// <summary>From the first to the last day of the current month moved by przesuniecie months.</summary>
        public static void SetOkresMies(DateEdit od, DateEdit @do, int przesuniecie)
        {
            DateTime p = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(przesuniecie);
            od.DateTime = p;
            @do.DateTime = p.AddMonths(1).AddDays(-1);
        }

        /// <summary>From 1 January to 31 December of the current year moved by przesuniecie years.</summary>
        public static void SetOkresRok(DateEdit od, DateEdit @do, int przesuniecie)
        {
            DateTime p = new DateTime(DateTime.Today.Year + przesuniecie, 1, 1);
            od.DateTime = p;
            @do.DateTime = p.AddYears(1).AddDays(-1);
        }

        /// <summary>A date written as yyyyMMdd.</summary>
        public static DateTime StrToData(string tekst)
        {
            return DateTime.ParseExact(tekst, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>Today as the number yyyyMMdd, also shown in the status bar item.</summary>
        public static int Zaraz(BarStaticItem dzis)
        {
            DateTime d = DateTime.Today;
            if (dzis != null) dzis.Caption = "Dziś: " + d.ToString("dd-MM-yyyy");
            return d.Year * 10000 + d.Month * 100 + d.Day;
        }
    }
}
