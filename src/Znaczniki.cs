/*
 * Fills and checks template markers written between "<" and ">", whose body is a table label, " -
 * " and a field label, optionally followed by an arithmetic step and "%format%separator". Filling
 * loads the template into a RichEditControl and maps "table - field" keys to values from a
 * contractor row, a document row or a list of invoice rows. ZamienZnaczniki then replaces the
 * matching markers in the body and in hyperlink addresses, and any marker still left gets a "#
 * BRAK #" or "# NIE ROZPOZNANO #" prefix and is logged. The Sprawdz methods check a template and
 * return a Blad with a position and a message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Pelmeto.Utils;
using DevExpress.XtraRichEdit;

namespace Pelmeto
{
    /// <summary>
    /// Has only static members. The constants below set the marker syntax shared by the patterns,
    /// by filling and by the checks.
    /// </summary>
    internal class Znaczniki
    {
        /// <summary>
        /// Most patterns escape these delimiters. SprawdzZnakiZastrz, SprawdzKolejZnakowSpec,
        /// SprawdzPoprawnosc and SprawdzListe put them into regexes unescaped, so they must stay
        /// characters with no regex meaning, as "&lt;" and "&gt;" are.
        /// </summary>
        public const string ZnakOpen = "<";
        public const string ZnakClose = ">";

        /// <summary>
        /// Separates the table label from the field label inside a known marker. It also joins a
        /// marker's text to the message text in every Blad message.
        /// </summary>
        public const string ZnakPodzial = " - ";
        /// <summary>
        /// An optional "table: " prefix that PatternZnacznikiWszystkie and
        /// ZamienNieprzetworzoneZnaczniki capture as nazwaTabeli0 and keep out of the marker body.
        /// </summary>
        public const string ZnakPodzialDod = ": ";

        /// <summary>
        /// Written after "&lt;" in a marker whose value is null or empty.
        /// ZamienNieprzetworzoneZnaczniki recognises this prefix, so such a marker is not logged a
        /// second time.
        /// </summary>
        public const string ZnakBrak = "# BRAK # - ";
        public const string ZnakNieRozpoznano = "# NIE ROZPOZNANO # - ";

        /// <summary>
        /// Stands in for an escaped "\&lt;". It has the same two-character length, so indices found
        /// in masked text still point at the same places in the unmasked text.
        /// </summary>
        const string ZamiennikZnakOpen = "#@";
        const string ZamiennikZnakClose = "@#";

        /// <summary>
        /// Has the same text as ZnakPodzial. Dictionary keys are built as label + Przerywnik +
        /// label, so they equal the body of a marker such as "&lt;Dokument - Numer&gt;".
        /// </summary>
        const string Przerywnik = " - ";

        /// <summary>
        /// Reverse lookup from a label to an enum member name, for example "Numer" gives "Nr". It
        /// works only for eFaktury. For any other type, or for a label with no match, it returns
        /// "", and SprawdzPoprawnosc treats "" as an unknown field.
        /// </summary>
        public static string GetName(Type typ, string value)
        {
            eFaktury[] enuFV;

            if (typ.Name == typeof(eFaktury).Name)
            {
                enuFV = (eFaktury[])Enum.GetValues(typ);
                foreach (eFaktury e in enuFV)
                    if (GetZnacz(e) == value)
                        return e.ToString();
            }
            return "";
        }
        /// <summary>
        /// These labels do two jobs. They are the field names users type in markers, and
        /// ZamienDanymi also uses them as column names of the document rows. The loops there walk
        /// eFaktury by numeric value. A value in a walked range with no label here gives the key
        /// "Dokument - ", and a second such value makes Dictionary.Add throw because the key is
        /// already present.
        /// </summary>
        public static string GetZnacz(eFaktury znacz)
        {
            switch (znacz)
            {
                case eFaktury.NazwaTab: return "Dokument";
                case eFaktury.PoczLista: return "Początek listy";
                case eFaktury.KoniecLista: return "Koniec listy";
                case eFaktury.SumaPierwotna: return "Suma pierwotna";
                case eFaktury.SumaPozostala: return "Suma pozostała do zapłaty";
                case eFaktury.Nr: return "Numer";
                case eFaktury.Data: return "Data wystawienia";
                case eFaktury.Termin: return "Termin płatności";
                case eFaktury.KwotaPierwotna: return "Kwota pierwotna";
                case eFaktury.KwotaDoZaplaty: return "Kwota do zapłaty";
                case eFaktury.Podtytul: return "Podtytuł";
                case eFaktury.Uwagi: return "Uwagi";
                case eFaktury.Waluta: return "Waluta";
                case eFaktury.RodzajOperacjiVAT: return "Rodzaj transakcji VAT";
                default: return "";
            }
        }
        /// <summary>
        /// OkresMies, OkresKwart and OkresZus are the labels that IdentyfOkres compares its okres
        /// argument against.
        /// </summary>
        public static string GetZnacz(eIdentyfDekl znacz)
        {
            switch (znacz)
            {
                case eIdentyfDekl.SymbPit4: return "Symbol podatku PIT-4";
                case eIdentyfDekl.SymbPit5: return "Symbol podatku PIT-5";
                case eIdentyfDekl.SymbPit5l: return "Symbol podatku PIT-5L";
                case eIdentyfDekl.SymbPit8ar: return "Symbol podatku PIT-8AR";
                case eIdentyfDekl.SymbCit2: return "Symbol podatku CIT-2";
                case eIdentyfDekl.SymbVat7: return "Symbol podatku VAT-7";
                case eIdentyfDekl.SymbVat7k: return "Symbol podatku VAT-7K";
                case eIdentyfDekl.TypWplatyZus: return "Typ wpłaty składek ZUS";
                case eIdentyfDekl.OkresMies: return "Okres podatku miesięczny";
                case eIdentyfDekl.OkresKwart: return "Okres podatku kwartalny";
                case eIdentyfDekl.OkresZus: return "Okres rozliczeniowy ZUS";
                case eIdentyfDekl.NazwaTab: return "Identyfikatory deklaracji";
                default: return "";
            }
        }
        public static string GetZnacz(eInne znacz)
        {
            switch (znacz)
            {
                case eInne.UwagiDok: return "Braki i uwagi w dokumentach";
                case eInne.OkresOd: return "Okres rozliczeniowy od";
                case eInne.OkresDo: return "Okres rozliczeniowy do";
                default: return "";
            }
        }

        /// <summary>
        /// Matches any marker: "&lt;", an optional "table: " prefix captured as nazwaTabeli0, the
        /// body cialo made of characters other than "&lt;" and "&gt;", then "&gt;". "&lt;Dokument -
        /// Numer&gt;" has no ": ", so the optional group fails and cialo is "Dokument - Numer".
        /// "&lt;&gt;" also matches, with an empty cialo.
        /// </summary>
        public static string PatternZnacznikiWszystkie()
        {
            return "(" + Regex.Escape(ZnakOpen) + ")" +
                "((?<nazwaTabeli0>[^" + Regex.Escape(ZnakOpen + ZnakClose) + "]*)(" + Regex.Escape(ZnakPodzialDod) + "))?" +
                "(?<cialo>[^" + Regex.Escape(ZnakOpen + ZnakClose) + "]*)(" + Regex.Escape(ZnakClose) + ")";
        }
        /// <summary>
        /// Matches a well-formed marker. For "&lt;Dokument - Kwota do zapłaty %N2%,&gt;" the greedy
        /// nazwaWartosci first takes the space before "%". It then backtracks one character so that
        /// " %" can open format0, which leaves nazwaWartosci "Kwota do zapłaty", format "N2" and
        /// sep ",". A table name cannot contain ":", "(" or ")", and a field name cannot contain
        /// "%".
        /// </summary>
        public static string PatternZnacznikiZnane()
        {
            return "(" + Regex.Escape(ZnakOpen) + ")" +
                "(?<tekstZnacznika>" +
                "(?<nazwaTabeli>[^" + Regex.Escape(ZnakOpen + ZnakClose) + @":\(\)]*)(" + Regex.Escape(ZnakPodzial) + ")" +
                "(?<nazwaWartosci>[^%" + Regex.Escape(ZnakOpen + ZnakClose) + "]*)" +
                "(?<format0> %(?<format>[^%" + Regex.Escape(ZnakOpen + ZnakClose) + "]*)" +
                "(?<sep0>%(?<sep>[^%" + Regex.Escape(ZnakOpen + ZnakClose) + "]{0,})" + ")?" + ")?" +
                ")(" + Regex.Escape(ZnakClose) + ")";
        }
        /// <summary>
        /// Regex text that matches a backslash followed by either delimiter, which is the escaped
        /// form a template uses for a literal bracket.
        /// </summary>
        public static string PatternZnakSpec()
        {
            return @"\\" + ZnakOpen + "|" + @"\\" + ZnakClose;
        }

        /// <summary>
        /// Every check masks the template with this first, so an escaped bracket is never taken as
        /// a delimiter. Ordinary text that already contains "#@" or "@#" is later read back as an
        /// escape by PrzywrocZnakSpec.
        /// </summary>
        public static string ZamienZnakSpec(string text)
        {
            text = Regex.Replace(text, @"\\" + ZnakOpen, ZamiennikZnakOpen);
            text = Regex.Replace(text, @"\\" + ZnakClose, ZamiennikZnakClose);

            return text;
        }
        /// <summary>
        /// Turns the placeholders back into the escaped "\&lt;" and "\&gt;" form, keeping the
        /// backslash, for showing marker text in messages. A backslash in a Regex.Replace
        /// replacement string is literal, so "\&lt;" comes out unchanged.
        /// </summary>
        public static string PrzywrocZnakSpec(string text)
        {
            text = Regex.Replace(text, ZamiennikZnakOpen, @"\" + ZnakOpen);
            text = Regex.Replace(text, ZamiennikZnakClose, @"\" + ZnakClose);

            return text;
        }
        /// <summary>
        /// Drops the backslash, so "\&lt;" becomes a plain "&lt;" and "\&gt;" a plain "&gt;".
        /// </summary>
        public static string PrzywrocZnakSpecOstat(string text)
        {
            text = Regex.Replace(text, @"\\" + ZnakOpen, ZnakOpen);
            text = Regex.Replace(text, @"\\" + ZnakClose, ZnakClose);

            return text;
        }

        /// <summary>
        /// Builds a period code from a date range and one of the eIdentyfDekl period labels, and
        /// returns "" when the label and range do not fit. A one-month range starting in month 3
        /// gives yy + "M03" for OkresMies and "03" + yyyy for OkresZus. A three-month range gives
        /// yy + "K01" to "K04", but only when it starts in month 1, 4, 7 or 10.
        /// </summary>
        private static string IdentyfOkres(string okres, DateTime okresOd, DateTime okresDo)
        {
            // The monthly test runs first. For a one-month range passed with the OkresKwart label,
            // neither inner branch matches and the quarterly branch is never reached, so the
            // result is "".
            if (
            okresOd.Day == 1
            &&
            okresOd.AddMonths(1).AddDays(-1) == okresDo
            )
            {
                if (okres == GetZnacz(eIdentyfDekl.OkresMies))
                {
                    return okresOd.ToString("yy") + "M" + okresOd.ToString("MM");
                }
                else if (okres == GetZnacz(eIdentyfDekl.OkresZus))
                {
                    return okresOd.ToString("MMyyyy");
                }
            }
            else if (
            okresOd.Day == 1
            &&
            okresOd.AddMonths(3).AddDays(-1) == okresDo
            )
            {
                if (okres == GetZnacz(eIdentyfDekl.OkresKwart))
                {
                    string mies = "";

                    if (okresOd.Month == 1) mies = "01";
                    else if (okresOd.Month == 4) mies = "02";
                    else if (okresOd.Month == 7) mies = "03";
                    else if (okresOd.Month == 10) mies = "04";

                    // mies stays empty when the quarter does not start in month 1, 4, 7 or 10, and
                    // the method then falls through to "".
                    if (mies.Length > 0)
                        return okresOd.ToString("yy") + "K" + mies;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads the contractor's address (adr_TypAdresu = 1) joined to the contractor by idKh.
        /// Each column is aliased to t.Get of its field. Callers read the row back with the same
        /// t.Get(x) strings, so alias and key have to stay identical.
        /// </summary>
        public static DataRow DaneKontrahenta(int idKh)
        {
            string sqlCmd =
                "SELECT " +
                t.adr.adr_IdObiektu + " AS 'Id', " +
                t.adr.adr_NazwaPelna + " AS '" + t.Get(t.adr.adr_NazwaPelna) + "', " +
                t.adr.adr_Adres + " AS '" + t.Get(t.adr.adr_Adres) + "', " +
                t.adr.adr_Kod + " AS '" + t.Get(t.adr.adr_Kod) + "', " +
                t.adr.adr_Miejscowosc + " AS '" + t.Get(t.adr.adr_Miejscowosc) + "', " +
                t.adr.adr_NIP + " AS '" + t.Get(t.adr.adr_NIP) + "', " +
                t.adr.adr_Telefon + " AS '" + t.Get(t.adr.adr_Telefon) + "', " +
                t.adr.kh_Symbol + " AS '" + t.Get(t.adr.kh_Symbol) + "' " +
                "FROM " +
                eTabl.adr__Ewid + ", " + gtU.na.kh__Kontrahent + " " +
                "WHERE " +
                gtU.kh.kh_Id + " = " + idKh + " AND " +
                gtU.adr.adr_IdObiektu + " = " + idKh + " AND " +
                gtU.adr.adr_TypAdresu + " = 1";

            DataRow row = MsSqlU.ExeComToDataRow(sqlCmd);
            // kh_EMail is not in the SELECT, so its column is added to the row's table here before
            // it is filled. Callers' t.adr loops end at kh_EMail and read this column.
            row.Table.Columns.Add(t.Get(t.adr.kh_EMail), typeof(string));
            row[t.Get(t.adr.kh_EMail)] = Sfera.PobierzOdbiorce(idKh, en.TypWiad.Email);
            // Overwrites the telephone number read from the database with the result of
            // Sfera.PobierzOdbiorce for the SMS channel.
            row[t.Get(t.adr.adr_Telefon)] = Sfera.PobierzOdbiorce(idKh, en.TypWiad.Sms);
            // Equals(string.Empty) is true only for a stored empty string. A DBNull NIP is left as
            // it is and later counts as a missing value in ZamienZnaczniki.
            if (row[t.Get(t.adr.adr_NIP)].Equals(string.Empty))
                row[t.Get(t.adr.adr_NIP)] = "brak";

            return row;
        }

        /// <summary>
        /// For each dictionary key, finds every marker of the form "&lt;key[ op number][
        /// %format[%separator]]&gt;", formats the value and replaces the exact text of each match
        /// in the body and in every hyperlink's NavigateUri. Null or empty values produce a BRAK
        /// marker and a log line. Markers not named by any key are left for
        /// ZamienNieprzetworzoneZnaczniki.
        /// </summary>
        public static void ZamienZnaczniki(Dictionary<string, object> dict, DevExpress.XtraRichEdit.API.Native.Document rdoc, string waluta, StringBuilder sbLogi)
        {
            string blad = LogiU.cLista + ZnakBrak;
            // Hyperlink addresses are appended to the text so that a marker used only inside a
            // link is matched too. The text is read once, so every key is matched against the
            // document as it was when the call began.
            string tekst = rdoc.Text;
            foreach (DevExpress.XtraRichEdit.API.Native.Hyperlink hypLink in rdoc.Hyperlinks)
                tekst += hypLink.NavigateUri;

            foreach (KeyValuePair<string, object> opItem in dict)
            {
                // The arithmetic part is a space, one of * + - /, then a number of at least two
                // characters that starts with a digit. "*10" and "*2.0" match. "*2" matches
                // neither with nor without the step, so the whole marker is left unmatched and
                // later gets the NIE ROZPOZNANO prefix.
                string wzorzec =
                    "(" + Regex.Escape(ZnakOpen) + ")" +
                    "(?<tekstZnacznika>" +
                    Regex.Escape(opItem.Key) +
                    @"(?<mnozenie0> (?<znak>\*|\+|-|/)(?<mnozenie>[0-9]{1}[0-9.,]{1,})?)?" +
                    "(?<format0> %(?<format>[^%" + Regex.Escape(ZnakOpen + ZnakClose) + "]*)" +
                    "(?<sep0>%(?<sep>[^%" + Regex.Escape(ZnakOpen + ZnakClose) + "]{0,})" + ")?)?" +
                    ")(" + Regex.Escape(ZnakClose) + ")";
                MatchCollection matches = Regex.Matches(tekst, wzorzec);

                foreach (Match match in matches)
                {
                    object value = opItem.Value;
                    string str = string.Empty;

                    // DBNull.Value.ToString() is "", so a database null also takes this branch.
                    if (value == null || value.ToString().Length == 0)
                    {
                        str = ZnakOpen + ZnakBrak + match.Groups["tekstZnacznika"] + ZnakClose;
                        sbLogi.AppendLine(blad + match.Groups["tekstZnacznika"]);
                    }
                    else
                    {
                        string mnozenie = match.Groups["mnozenie"].Value.Trim();

                        // The step is applied only when a number was given, and it runs before
                        // formatting, so the format sees the changed value.
                        if (mnozenie.Length > 0)
                            value = kU.DzialanieMat(value, match.Groups["znak"].Value, mnozenie);

                        string format = match.Groups["format"].Value.Trim();
                        string separator = match.Groups["sep"].Value.Trim();

                        // "słownie" is compared case-insensitively and applies only to int or
                        // decimal values. The separator "waluta" is swapped for the currency
                        // passed in; any other separator text is passed as it is.
                        if (format.ToLower().Equals("słownie") && (value is int || value is decimal))
                        {
                            if (separator.ToLower().Equals("waluta"))
                                str = FormatLiczb.LiczbaSlownie(value, waluta);
                            else
                                str = FormatLiczb.LiczbaSlownie(value, separator);
                        }
                        else
                        {
                            if (value is DateTime)
                            {
                                // A date with no format is written as "yyyy-MM-dd". Any other
                                // format goes straight to DateTime.ToString, which throws
                                // FormatException for an invalid one.
                                if (format.Trim().Length == 0)
                                    format = "yyyy-MM-dd";

                                str = ((DateTime)value).ToString(format);
                            }
                            else if (value is decimal)
                            {
                                // sep0 is the whole "%separator" part. It lets DecimalFormat tell
                                // a bare "%" from no separator part at all.
                                str = DecimalFormat((decimal)value, format, separator, match.Groups["sep0"].Value);
                            }
                            else
                                str = value.ToString();
                        }
                    }

                    // An empty str means nothing is replaced, so the marker stays in the document.
                    if (str.Length > 0)
                    {
                        // The match text is escaped, so ReplaceAll matches it literally and
                        // replaces every identical marker at once. Later matches with the same
                        // text then find nothing left to replace.
                        rdoc.ReplaceAll(new Regex(Regex.Escape(match.Value)), str);
                        foreach (DevExpress.XtraRichEdit.API.Native.Hyperlink hypLink in rdoc.Hyperlinks)
                            hypLink.NavigateUri = Regex.Replace(hypLink.NavigateUri, Regex.Escape(match.Value), str);
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs after all known keys are replaced. It gives every remaining "&lt;...&gt;" a prefix
        /// and drops any "table: " part from its body, so "&lt;A: B&gt;" becomes "&lt;# NIE
        /// ROZPOZNANO # - B&gt;" and is logged. A marker that already carries the BRAK or NIE
        /// ROZPOZNANO prefix is rewritten with the BRAK prefix and is not logged again.
        /// </summary>
        static void ZamienNieprzetworzoneZnaczniki(DevExpress.XtraRichEdit.API.Native.Document rdoc, StringBuilder sbLogi)
        {
            string wzorzec =
                "(" + Regex.Escape(ZnakOpen) + ")" +
                "(?<brak>" + Regex.Escape(ZnakBrak) + ")?" +
                "(?<brakInne>" + Regex.Escape("# BRAK ") + ")?" +
                "(?<nierozp>" + Regex.Escape(ZnakNieRozpoznano) + ")?" +
                "((?<nazwaTabeli0>[^" + Regex.Escape(ZnakOpen + ZnakClose) + "]*)(" + Regex.Escape(ZnakPodzialDod) + "))?" +
                "(?<tekstZnacznika>[^" + Regex.Escape(ZnakOpen + ZnakClose) + "]*)(" + Regex.Escape(ZnakClose) + ")";
            string tekst = Znaczniki.ZamienZnakSpec(rdoc.Text);
            MatchCollection matches = Regex.Matches(tekst, wzorzec);

            foreach (Match match in matches)
            {
                wzorzec = Regex.Escape(match.Value);
                string str = ZnakOpen + ZnakBrak + match.Groups["tekstZnacznika"] + ZnakClose;

                if (match.Groups["brak"].Length == 0 && match.Groups["brakInne"].Length == 0 && match.Groups["nierozp"].Length == 0)
                {
                    str = ZnakOpen + ZnakNieRozpoznano + match.Groups["tekstZnacznika"] + ZnakClose;
                    sbLogi.AppendLine(LogiU.cLista + ZnakNieRozpoznano + match.Groups["tekstZnacznika"]);
                }
                rdoc.ReplaceAll(new Regex(wzorzec), str);
                foreach (DevExpress.XtraRichEdit.API.Native.Hyperlink hypLink in rdoc.Hyperlinks)
                    hypLink.NavigateUri = Regex.Replace(hypLink.NavigateUri, wzorzec, str);
            }
        }

        /// <summary>
        /// Fills a template for a single document. When isHtml is true the text is loaded and
        /// returned as RTF, otherwise as plain text. Both overloads work on the RichEditControl
        /// from glo.richEdit and call ResetText first, so the control's earlier content does not
        /// leak in.
        /// </summary>
        public static string ZamienDanymi(string text, bool isHtml, int idKh, DataRow rowDok, StringBuilder sbLogi)
        {
            DevExpress.XtraRichEdit.RichEditControl dRich = glo.richEdit;
            dRich.ResetText();
            if (isHtml)
                dRich.RtfText = text;
            else
                dRich.Text = text;

            Dictionary<string, object> dict = new Dictionary<string, object>();
            DataRow row = DaneKontrahenta(idKh);
            // The loop steps through t.adr by numeric value from adr_NazwaPelna to kh_EMail. Each
            // value in that range must be a column of the contractor row, or the DataRow indexer
            // throws ArgumentException.
            for (t.adr x = t.adr.adr_NazwaPelna; x <= t.adr.kh_EMail; x++)
                dict.Add(en.Get(eTabl.kh__Kontrahent) + Przerywnik + t.Get(x), row == null ? null : row[t.Get(x)]);
            // rowDok must have a column named by the label of each eFaktury value from Nr to
            // Waluta.
            for (eFaktury x = eFaktury.Nr; x <= eFaktury.Waluta; x++)
                dict.Add(GetZnacz(eFaktury.NazwaTab) + Przerywnik + GetZnacz(x), rowDok[GetZnacz(x)]);

            ZamienZnaczniki(dict, dRich.Document, rowDok[GetZnacz(eFaktury.Waluta)].ToString(), sbLogi);
            ZamienNieprzetworzoneZnaczniki(dRich.Document, sbLogi);

            if (isHtml)
                return dRich.RtfText;
            else
                return dRich.Text;
        }

        /// <summary>
        /// Fills a template for many invoices. Summary markers are filled first. The section
        /// between the list start and end markers is then repeated once per invoice, contractor
        /// data comes from the first invoice, and leftovers are marked last. An empty list makes
        /// faktury.First() throw InvalidOperationException.
        /// </summary>
        public static string ZamienDanymi(string text, bool isHtml, List<DataRow> faktury, StringBuilder sbLogi)
        {
            DevExpress.XtraRichEdit.RichEditControl dRich = glo.richEdit;
            dRich.ResetText();
            DevExpress.XtraRichEdit.API.Native.Document rdoc = dRich.Document;
            if (isHtml)
                dRich.RtfText = text;
            else
                dRich.Text = text;

            decimal sumaPierw = 0;
            decimal sumaPozost = 0;
            string waluta = string.Empty;

            foreach (DataRow faktura in faktury)
            {
                // A non-decimal amount, such as DBNull, adds 0. For example, invoices of 100.00
                // and 50.50, where the second has a DBNull remaining amount, give sumaPierw 150.50
                // and a sumaPozost of 100.00.
                sumaPierw += faktura[GetZnacz(eFaktury.KwotaPierwotna)] is decimal ? (decimal)faktura[GetZnacz(eFaktury.KwotaPierwotna)] : 0;
                sumaPozost += faktura[GetZnacz(eFaktury.KwotaDoZaplaty)] is decimal ? (decimal)faktura[GetZnacz(eFaktury.KwotaDoZaplaty)] : 0;
                // Every invoice overwrites waluta, so the last invoice's currency is the one used
                // everywhere below.
                waluta = faktura[GetZnacz(eFaktury.Waluta)].ToString();
            }

            Dictionary<string, object> dict = new Dictionary<string, object>();
            // Only the summary keys are in this first dictionary, so the list markers and
            // per-invoice markers survive this pass. A summary marker inside the list section is
            // filled before the section is copied, and every copy gets the same value.
            dict.Add(GetZnacz(eFaktury.NazwaTab) + Przerywnik + GetZnacz(eFaktury.SumaPierwotna), sumaPierw);
            dict.Add(GetZnacz(eFaktury.NazwaTab) + Przerywnik + GetZnacz(eFaktury.SumaPozostala), sumaPozost);
            dict.Add(GetZnacz(eFaktury.NazwaTab) + Przerywnik + GetZnacz(eFaktury.Waluta), waluta);

            ZamienZnaczniki(dict, rdoc, waluta, sbLogi);

            DevExpress.XtraRichEdit.API.Native.DocumentRange[] docRanges = null;
            // Only the first start and first end marker are used. The range runs from the start of
            // the first to the end of the second, so it takes in both markers. SprawdzListe is the
            // check that requires exactly one of each, in that order.
            DevExpress.XtraRichEdit.API.Native.DocumentRange[] tempRanges1 = rdoc.FindAll(
                new Regex(Regex.Escape(ZnakOpen) + GetZnacz(eFaktury.NazwaTab) + Przerywnik + GetZnacz(eFaktury.PoczLista) + ZnakClose));
            DevExpress.XtraRichEdit.API.Native.DocumentRange[] tempRanges2 = rdoc.FindAll(
                new Regex(Regex.Escape(ZnakOpen) + GetZnacz(eFaktury.NazwaTab) + Przerywnik + GetZnacz(eFaktury.KoniecLista) + ZnakClose));
            if (tempRanges1.Length > 0 && tempRanges2.Length > 0)
                docRanges = new DevExpress.XtraRichEdit.API.Native.DocumentRange[] {
                    rdoc.CreateRange(tempRanges1[0].Start, tempRanges2[0].End.ToInt() - tempRanges1[0].Start.ToInt()) };

            if (docRanges != null && docRanges.Length > 0)
            {
                DevExpress.XtraRichEdit.API.Native.DocumentRange docRangeTemp = docRanges[0];
                // Both list markers are removed inside the section, so the copies hold only the
                // row template.
                rdoc.ReplaceAll(new Regex(Regex.Escape(ZnakOpen) + GetZnacz(eFaktury.NazwaTab) + Przerywnik + GetZnacz(eFaktury.PoczLista) + ZnakClose), string.Empty, docRangeTemp);
                rdoc.ReplaceAll(new Regex(Regex.Escape(ZnakOpen) + GetZnacz(eFaktury.NazwaTab) + Przerywnik + GetZnacz(eFaktury.KoniecLista) + ZnakClose), string.Empty, docRangeTemp);

                string enter = rdoc.GetText(docRangeTemp);
                // When the section now begins with a line break, one position is deleted at the
                // start of the range.
                if (enter.StartsWith("\r\n"))
                {
                    DevExpress.XtraRichEdit.API.Native.DocumentRange rtemp = rdoc.CreateRange(docRangeTemp.Start.ToInt(), 1);
                    rdoc.Delete(rtemp);
                }

                // The row template is copied once into glo.richEdit2 before any invoice is filled.
                // Every later copy therefore starts from the untouched markers and not from a
                // filled row.
                RichEditControl rTemp = glo.richEdit2;
                rTemp.ResetText();
                DevExpress.XtraRichEdit.API.Native.DocumentRange r = rTemp.Document.AppendDocumentContent(docRangeTemp);

                int i = 0;
                foreach (DataRow faktura in faktury)
                {
                    // The first invoice fills the original section. Each later invoice inserts a
                    // fresh copy just after the current range, and docRangeTemp then moves to that
                    // inserted range.
                    if (i != 0)
                    {
                        DevExpress.XtraRichEdit.API.Native.DocumentPosition pos = rdoc.CreatePosition(docRangeTemp.Start.ToInt() + docRangeTemp.Length);
                        docRangeTemp = rdoc.InsertDocumentContent(pos, r);
                    }

                    i++;
                    dict = new Dictionary<string, object>();
                    // The whole document is searched, but earlier copies no longer contain invoice
                    // markers once filled. In practice the newest copy is the one that gets
                    // filled. An invoice marker placed outside the list would be filled by the
                    // first invoice, which SprawdzPoprawnosc rejects for DokZbiorczo templates.
                    for (eFaktury x = eFaktury.Nr; x <= eFaktury.KwotaDoZaplaty; x++)
                        dict.Add(GetZnacz(eFaktury.NazwaTab) + Przerywnik + GetZnacz(x), faktura[GetZnacz(x)]);

                    ZamienZnaczniki(dict, rdoc, waluta, sbLogi);
                }

                // Looks at the one position after the last copy and deletes it when GetText
                // returns an empty string for it.
                DevExpress.XtraRichEdit.API.Native.DocumentRange docRange = rdoc.CreateRange(docRangeTemp.End.ToInt(), 1);
                enter = rdoc.GetText(docRange);
                if (enter == string.Empty)
                    rdoc.Delete(docRange);
            }

            // The receiver id column must hold a boxed int, or the cast throws
            // InvalidCastException. Contractor markers are filled after the list and with an empty
            // currency, so "słownie%waluta" gets an empty currency here.
            DataRow row = DaneKontrahenta((int)faktury.First()[gtU.dok.dok_OdbiorcaId.ToString()]);
            dict = new Dictionary<string, object>();
            for (t.adr x = t.adr.adr_NazwaPelna; x <= t.adr.kh_EMail; x++)
                dict.Add(en.Get(eTabl.kh__Kontrahent) + Przerywnik + t.Get(x), row == null ? null : row[t.Get(x)]);

            ZamienZnaczniki(dict, rdoc, string.Empty, sbLogi);
            ZamienNieprzetworzoneZnaczniki(dRich.Document, sbLogi);

            if (isHtml)
                return dRich.RtfText;
            else
                return dRich.Text;
        }

        /// <summary>
        /// Formats a decimal with a one-character decimal separator, using the default "N2". When
        /// the marker has a bare "%" with nothing after it, "," is used as the decimal separator
        /// and every "," is then stripped. In that case 1234.5 becomes "123450" under a culture
        /// whose group separator is "," (e.g. en-US), and "1 23450" under pl-PL.
        /// </summary>
        static string DecimalFormat(decimal value, string format, string sep, string sep0)
        {
            // Only the first character of the separator is used, so "., " becomes ".". With "N2",
            // sep ";" and the en-US culture, 1234.5 gives "1,234;50".
            sep = sep.Trim();
            if (sep.Length > 1)
                sep = sep.Substring(0, 1);
            if (format.Trim().Length == 0)
                format = "N2";

            // A new CultureInfo built from the current culture's name can be changed without
            // touching the thread's own culture.
            System.Globalization.CultureInfo newCulture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            if (sep.Length > 0)
            {
                newCulture.NumberFormat.NumberDecimalSeparator = sep;
                newCulture.NumberFormat.CurrencyDecimalSeparator = sep;
                newCulture.NumberFormat.PercentDecimalSeparator = sep;
            }
            else if (sep0.Length > 0)
            {
                newCulture.NumberFormat.NumberDecimalSeparator = ",";
                newCulture.NumberFormat.CurrencyDecimalSeparator = ",";
                newCulture.NumberFormat.PercentDecimalSeparator = ",";
            }

            string str = value.ToString(format, newCulture);
            if (sep.Length == 0 && sep0.Length > 0)
            {
                str = str.Replace(",", "");
            }

            return str;
        }

        /// <summary>
        /// Builds an unknown-field error: the marker text, " - ", and a message naming the table
        /// and the field. Index and Length mark the field-name group, taken from the text the match
        /// ran on, which in SprawdzPoprawnosc is the masked text.
        /// </summary>
        static Blad NieRozpPola(Match match)
        {
            Blad bl = new Blad();
            StringBuilder sb = new StringBuilder();
            sb.Append(match.Value);
            sb.Append(ZnakPodzial);
            sb.Append("W tabeli '");
            sb.Append(match.Groups["nazwaTabeli"].Value);
            sb.Append("' nie istnieje pole '");
            sb.Append(match.Groups["nazwaWartosci"].Value);
            sb.Append("'");
            bl.Index = match.Groups["nazwaWartosci"].Index;
            bl.Length = match.Groups["nazwaWartosci"].Length;
            bl.Msg = sb.ToString();

            return bl;
        }
        /// <summary>
        /// Any unescaped "&lt;" or "&gt;" is an error, reported at the first one with a length of
        /// one character. Escaped brackets are masked first, so they pass.
        /// </summary>
        public static Blad SprawdzZnakiZastrz(string text)
        {
            Blad bl = new Blad();
            text = ZamienZnakSpec(text);

            MatchCollection matches = Regex.Matches(text, ZnakOpen + "|" + ZnakClose);
            if (matches.Count > 0)
            {

                StringBuilder sb = new StringBuilder();
                sb.Append("są znaki '");
                sb.Append(ZnakOpen);
                sb.Append("' i/lub '");
                sb.Append(ZnakClose);
                sb.AppendLine("' zastrzeżone dla znaczników");

                bl.Msg = sb.ToString();
                bl.Length = ZnakOpen.Length;
                bl.Index = matches[0].Index;
            }

            return bl;
        }
        /// <summary>
        /// Checks that delimiters strictly alternate, starting with "&lt;" and ending with "&gt;".
        /// In "a&gt;b" the first delimiter is "&gt;". In "&lt;a&lt;b&gt;" the delimiter at odd
        /// index 1 is "&lt;". In "&lt;a" the count is odd, and the last delimiter is reported.
        /// </summary>
        public static Blad SprawdzKolejZnakowSpec(string text)
        {
            Blad bl = new Blad();
            StringBuilder sb = new StringBuilder();

            text = ZamienZnakSpec(text);
            // Line breaks are made a single character, so each one counts as one position in the
            // returned Index.
            text = Regex.Replace(text, "\\r\\n", "\n");

            string wzorzecSprGlow = ZnakOpen + "|" + ZnakClose;
            MatchCollection coll0 = Regex.Matches(text, wzorzecSprGlow);
            for (int i = 0; i < coll0.Count; i++)
            {
                if (i == 0)
                {
                    if (coll0[i].Value == ZnakClose)
                    {
                        sb.Append("Znak '");
                        sb.Append(ZnakClose);
                        sb.Append("' nie może być pierwszym");
                        bl.Msg = sb.ToString();
                        bl.Index = coll0[i].Index;
                        bl.Length = 1;
                        return bl;
                    }
                }
                else if (i % 2 == 0)
                {
                    if (coll0[i].Value == ZnakClose)
                    {
                        sb.Append("Po znaku '");
                        sb.Append(ZnakClose);
                        sb.Append("' musi być znak '");
                        sb.Append(ZnakOpen);
                        sb.Append("'");

                        bl.Msg = sb.ToString();
                        bl.Index = coll0[i].Index;
                        bl.Length = 1;
                        return bl;
                    }
                }
                else
                {
                    if (coll0[i].Value == ZnakOpen)
                    {
                        sb.Append("Po znaku '");
                        sb.Append(ZnakOpen);
                        sb.Append("' musi być znak '");
                        sb.Append(ZnakClose);
                        sb.Append("'");

                        bl.Msg = sb.ToString();
                        bl.Index = coll0[i].Index;
                        bl.Length = 1;
                        return bl;
                    }
                }
            }

            // An odd count means the last delimiter sits at an even index. Any ">" found there
            // would already have returned above, so it is a "<" with no ">" after it.
            if (coll0.Count % 2 == 1)
            {
                sb.Append("Znak '");
                sb.Append(ZnakOpen);
                sb.Append("' nie może być ostatnim");

                bl.Msg = sb.ToString();
                bl.Index = coll0[coll0.Count - 1].Index;
                bl.Length = 1;
                return bl;
            }

            return bl;
        }
        /// <summary>
        /// Reports every marker found, each shown with its escapes restored. Index is 0 and Length
        /// is not set. When no marker is found, the Blad comes from the parameterless constructor.
        /// </summary>
        public static Blad SprawdzObecnosc(string text)
        {
            Blad bl = new Blad();
            text = ZamienZnakSpec(text);

            MatchCollection matches = Regex.Matches(text, PatternZnacznikiWszystkie());
            if (matches.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("są znaczniki:");
                foreach (Match match in matches)
                {
                    sb.Append("- ");
                    sb.AppendLine(PrzywrocZnakSpec(match.Value));
                }
                bl.Index = 0;
                bl.Msg = sb.ToString();
            }

            return bl;
        }
        /// <summary>
        /// In RTF source a literal backslash appears doubled, so an escaped "\&lt;" in the template
        /// shows up as two backslashes and "&lt;". Those are masked first, the same way as in the
        /// plain text. The i-th RTF marker is paired with the i-th text marker, which relies on
        /// both yielding markers in the same order.
        /// </summary>
        public static Blad SprawdzPoprawnoscRtf(string text, string rtf)
        {
            Blad bl = new Blad();
            rtf = Regex.Replace(rtf, @"\\\\" + ZnakOpen, ZamiennikZnakOpen);
            rtf = Regex.Replace(rtf, @"\\\\" + ZnakClose, ZamiennikZnakClose);
            text = ZamienZnakSpec(text);
            text = Regex.Replace(text, "\\r\\n", "\n");

            MatchCollection matchesRtf = Regex.Matches(rtf, PatternZnacznikiWszystkie());
            MatchCollection matchesText = Regex.Matches(text, PatternZnacznikiWszystkie());
            for (int i = 0; i < matchesRtf.Count; i++)
            {
                // A backslash not followed by "'" or by "u" and three hex characters starts an RTF
                // control word. That means formatting changes inside the marker, for example bold
                // set on part of "<Dokument - Numer>".
                string str = @"\\(?!('|u[a-fA-F0-9]{3}))";
                MatchCollection matches = Regex.Matches(matchesRtf[i].Value, str);
                if (matches.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(matchesText[i].Value);
                    sb.Append(ZnakPodzial);
                    sb.AppendLine("Znacznik nie może być formatowany różnymi stylami");
                    bl.Index = matchesText[i].Index;
                    bl.Length = matchesText[i].Length;
                    bl.Msg = sb.ToString();

                    return bl;
                }
            }

            return bl;
        }
        /// <summary>
        /// Checks run in a fixed order, and the first error found is returned. The order is: an
        /// empty "&lt;&gt;", an escaped bracket inside a marker, the list structure, each known
        /// marker's table and field, and finally any marker that is still unrecognised. Success is
        /// a Blad from the parameterless constructor.
        /// </summary>
        public static Blad SprawdzPoprawnosc(string text, en.TypSzabl typSzablonu)
        {
            text = ZamienZnakSpec(text);
            text = Regex.Replace(text, "\\r\\n", "\n");

            MatchCollection matches = Regex.Matches(text, ZnakOpen + ZnakClose);
            foreach (Match match in matches)
            {
                return new Blad(match.Index, match.Length, match.Value + ZnakPodzial + "Pusta wartość znacznika" + System.Environment.NewLine);
            }

            matches = Regex.Matches(text, PatternZnacznikiWszystkie());
            // The loop runs from the last match, so the escape error reported is the one in the
            // marker nearest the end of the text. The position is the marker's index plus the
            // placeholder's offset inside it.
            for (int i = matches.Count - 1; i >= 0; i--)
            {
                MatchCollection submatches = Regex.Matches(matches[i].Value, ZamiennikZnakOpen);
                foreach (Match submatch in submatches)
                {
                    return new Blad(matches[i].Index + submatch.Index, submatch.Length, Regex.Replace(matches[i].Value, ZamiennikZnakOpen, @"\" + ZnakOpen) + ZnakPodzial + "W znaczniku nie może być '" + @"\" + ZnakOpen + "'" + System.Environment.NewLine);
                }

                submatches = Regex.Matches(matches[i].Value, ZamiennikZnakClose);
                foreach (Match submatch in submatches)
                {
                    return new Blad(matches[i].Index + submatch.Index, submatch.Length, Regex.Replace(matches[i].Value, ZamiennikZnakClose, @"\" + ZnakClose) + ZnakPodzial + "W znaczniku nie może być '" + @"\" + ZnakClose + "'" + System.Environment.NewLine);
                }
            }

            int poczL = 0;
            int koniecL = 0;
            Blad bl;
            // poczL and koniecL stay 0 for templates other than DokZbiorczo, and for one with no
            // list. In a DokZbiorczo template without a list, every invoice field outside the five
            // exempt labels then fails the Index >= koniecL test.
            bl = SprawdzListe(text, typSzablonu, ref poczL, ref koniecL);
            if (bl != null)
                return bl;

            // Matches are collected right to left, so going from the last index down visits the
            // markers in text order; each marker checked is hidden with '#' of the same length, so
            // indices stay valid. Whatever is not hidden is then caught by
            // the final pattern.
            matches = Regex.Matches(text, PatternZnacznikiZnane(), RegexOptions.RightToLeft);
            for (int i = matches.Count - 1; i >= 0; i--)
            {
                // A null or empty result from t.GetName for the field label is treated as an
                // unknown field.
                if (matches[i].Groups["nazwaTabeli"].Value == en.Get(eTabl.kh__Kontrahent))
                {
                    string value = t.GetName(typeof(t.adr), matches[i].Groups["nazwaWartosci"].Value);
                    if (value == null || value == "")
                        return NieRozpPola(matches[i]);
                }
                else if (matches[i].Groups["nazwaTabeli"].Value == GetZnacz(eFaktury.NazwaTab))
                {
                    string value = GetName(typeof(eFaktury), matches[i].Groups["nazwaWartosci"].Value);
                    if (value == null || value == "")
                        return NieRozpPola(matches[i]);
                    else
                    {
                        // In a DokZbiorczo template, invoice fields must lie strictly between the
                        // list start and end markers. The exceptions are the list markers
                        // themselves, the currency and the two sums.
                        if (typSzablonu == en.TypSzabl.DokZbiorczo)
                        {
                            if (matches[i].Groups["nazwaWartosci"].Value != GetZnacz(eFaktury.PoczLista) &&
                                matches[i].Groups["nazwaWartosci"].Value != GetZnacz(eFaktury.KoniecLista) &&
                                matches[i].Groups["nazwaWartosci"].Value != GetZnacz(eFaktury.Waluta) &&
                                matches[i].Groups["nazwaWartosci"].Value != GetZnacz(eFaktury.SumaPierwotna) &&
                                matches[i].Groups["nazwaWartosci"].Value != GetZnacz(eFaktury.SumaPozostala))
                                if (matches[i].Index <= poczL || matches[i].Index >= koniecL)
                                {
                                    return new Blad(
                                        matches[i].Index,
                                        matches[i].Length,
                                        matches[i].Value + ZnakPodzial + "Dane dotyczące dokumentów nie mogą być poza znacznikami początku i końca listy" + System.Environment.NewLine
                                        );
                                }
                        }
                        else
                        {
                            // Other templates have no list, so the list markers and the sums are
                            // reported as unknown fields.
                            if (
                            matches[i].Groups["nazwaWartosci"].Value == GetZnacz(eFaktury.PoczLista) ||
                            matches[i].Groups["nazwaWartosci"].Value == GetZnacz(eFaktury.KoniecLista) ||
                            matches[i].Groups["nazwaWartosci"].Value == GetZnacz(eFaktury.SumaPierwotna) ||
                            matches[i].Groups["nazwaWartosci"].Value == GetZnacz(eFaktury.SumaPozostala)
                                )
                            {
                                return NieRozpPola(matches[i]);
                            }
                        }
                    }
                }
                else
                {
                    // Any table label other than the contractor table and "Dokument" is an
                    // unknown-table error, positioned on the table name.
                    return new Blad(
                        matches[i].Groups["nazwaTabeli"].Index, 
                        matches[i].Groups["nazwaTabeli"].Length, 
                        matches[i].Value + ZnakPodzial + "Nie istnieje tabela '" + matches[i].Groups["nazwaTabeli"].Value + "'" + System.Environment.NewLine
                        );
                }

                // Replaces each character with "#". "." does not match "\n", so line breaks are
                // kept, and the length is the same either way. All identical copies of the marker
                // are hidden at once.
                string c = Regex.Replace(matches[i].Value, ".", "#");
                text =
                    Regex.Replace(text, Regex.Escape(matches[i].Value), c);
            }

            // Anything still matching is a marker the known pattern could not parse, such as
            // "<Faktura>" with no " - ". The error points at its body.
            matches = Regex.Matches(text, PatternZnacznikiWszystkie());
            foreach (Match match in matches)
            {
                return new Blad(match.Groups["cialo"].Index, match.Groups["cialo"].Length, match.Value + ZnakPodzial + "Nie rozpoznano znacznika" + System.Environment.NewLine);
            }

            return new Blad();
        }

        /// <summary>
        /// Applies only to DokZbiorczo templates and returns null for any other type, or when a
        /// list is well-formed or absent. At most one start and one end marker are allowed, and the
        /// end must come after the start. The refs receive their indices, and they stay unchanged
        /// when no start marker exists.
        /// </summary>
        public static Blad SprawdzListe(string text, en.TypSzabl typSzablonu, ref int poczListy, ref int koniecListy)
        {
            string nazwTab = string.Empty;
            string nazwPocz = string.Empty;
            string nazwKon = string.Empty;

            if (typSzablonu == en.TypSzabl.DokZbiorczo)
            {
                nazwTab = GetZnacz(eFaktury.NazwaTab);
                nazwPocz = GetZnacz(eFaktury.PoczLista);
                nazwKon = GetZnacz(eFaktury.KoniecLista);
            }
            else
                return null;

            // The labels are put in unescaped. The shown labels contain no regex metacharacters,
            // so they match literally.
            string pattern = ZnakOpen + nazwTab + ZnakPodzial + nazwPocz + ZnakClose;
            MatchCollection matches = Regex.Matches(text, pattern);
            if (matches.Count > 1)
            {
                return new Blad(matches[1].Index, matches[1].Length, matches[1].Value + ZnakPodzial + "Szablon nie może zawierać więcej niż jedną listę" + System.Environment.NewLine);
            }
            else if (matches.Count == 1)
            {
                poczListy = matches[0].Index;

                pattern = ZnakOpen + nazwTab + ZnakPodzial + nazwKon + ZnakClose;
                MatchCollection submatches = Regex.Matches(text, pattern);
                if (submatches.Count > 1)
                {
                    return new Blad(submatches[1].Index, submatches[1].Length, submatches[1].Value + ZnakPodzial + "Szablon nie może zawierać więcej niż jedną listę" + System.Environment.NewLine);
                }
                else if (submatches.Count == 1)
                {
                    // koniecListy is set before the order check, so the ref holds the end index
                    // even when that error is returned.
                    koniecListy = submatches[0].Index;
                    if (submatches[0].Index < matches[0].Index)
                    {
                        return new Blad(submatches[0].Index, submatches[0].Length,
                            submatches[0].Value + ZnakPodzial + "Znacznik zamykający listę nie może być przed znacznikiem otwierającym listę" + System.Environment.NewLine);
                    }
                }
                else
                {
                    return new Blad(matches[0].Index, matches[0].Length,
                        matches[0].Value + ZnakPodzial + "Brak znacznika zamykającego listę" + System.Environment.NewLine);
                }
            }
            else
            {
                // With no start marker, an end marker alone is reported as a missing opening
                // marker.
                pattern = ZnakOpen + nazwTab + ZnakPodzial + nazwKon + ZnakClose;
                MatchCollection submatches = Regex.Matches(text, pattern);
                if (submatches.Count > 0)
                {
                    return new Blad(submatches[0].Index, submatches[0].Length,
                        submatches[0].Value + ZnakPodzial + "Brak znacznika otwierającego listę" + System.Environment.NewLine);
                }
            }

            return null;
        }
    }
}
