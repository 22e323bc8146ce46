/*
 * Prints and e-mails trade, warehouse and financial documents through a cached Subiekt GT session,
 * driven by background workers that pass a DataRow array in ListaObiektow. DrukujDokumenty prints
 * each row on the configured printer. The e-mail worker groups rows by address, contractor,
 * warehouse number and currency, and in automatic mode lets CzyWysylac filter them. It then sends
 * each document alone through WyslijDokument, or gathers the group for one message through the
 * list overload of WyslijDokumenty. Both senders render PDFs with DrukujDoPliku into the folder
 * from KatalogPdf, resolve recipients with PobierzOdbiorce, mail with WyslijEmail and then try an
 * SMS. Settings come from row 1 of the settings table, and the worker empties the PDF folder after
 * the last group.
 */
using InsERT;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EASendMail;
using System.Drawing;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using Pelmeto.Utils;

namespace Pelmeto
{
    /// <summary>
    /// Static helpers only. Every public entry point reaches Subiekt GT through the lazily opened
    /// Subiekt property, and the HTML mail path relies on the shared glo.richEdit control that the
    /// e-mail worker creates.
    /// </summary>
    class Sfera : SferaU
    {
        /// <summary>
        /// Returns the shared folder where document PDFs and library attachments are written before
        /// mailing, creating it on first use so the callers can write into it without checking.
        /// </summary>
        public static string KatalogPdf()
        {
            string sciezka = Regex.Replace(Application.CommonAppDataPath, @"\\[0-9.]*$", "") + "\\Dokumenty";
            if (!Directory.Exists(sciezka)) Directory.CreateDirectory(sciezka);
            return sciezka;
        }
        /// <summary>
        /// Deletes the files directly inside the PDF folder, not subfolders. The e-mail worker
        /// calls it at the end of a run to remove PDFs and attachments that the senders left
        /// behind.
        /// </summary>
        public static void WyczyscKatalogPdf()
        {
            string sciezka = KatalogPdf();
            String[] fileList = Directory.GetFiles(sciezka);
            foreach (String file_name in fileList)
            {
                // A file that cannot be deleted, for example one still open elsewhere, is skipped
                // silently so the remaining files are still removed.
                try
                {
                    if (File.Exists(file_name)) File.Delete(file_name);
                }
                catch { }
            }
        }

        /// <summary>
        /// Lazily opens and caches the Subiekt GT session. If the settings require login, the
        /// ZalogujSubiekt path is used; otherwise the session is started from the saved database
        /// configuration and the operator stored in settings.
        /// </summary>
        public static InsERT.Subiekt Subiekt
        {
            get
            {
                // After the first successful open, every later read returns the same session
                // without querying settings again. Assigning null (as the probe failure below
                // does) forces a fresh open on the next read.
                if (subiekt != null)
                {
                    return subiekt;
                }
                else
                {
                    // Settings always live in the row with id 1 of the settings table; the other
                    // methods here read the same row.
                    string qu = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE " + t.us.UsId + " = 1";
                    DataRow row = MsSqlU.ExeComToDataRow(qu);
                    // When the settings require an operator login, opening is delegated to
                    // ZalogujSubiekt with the id of the logged-in program user, and that call is
                    // expected to fill the cached session.
                    if ((Boolean)row[t.us.UsLogWymagane.ToString()] == true)
                    {
                        ZalogujSubiekt(glo.IdZalogowany);
                    }
                    else
                    {
                        // Without a Subiekt operator name in the settings the session cannot be
                        // opened, so an exception is thrown before any GT object is built.
                        if (row[t.us.UsSubLogin.ToString()].ToString().Trim().Length == 0)
                        {
                            throw new Exception("Brak w ustawieniach nazwy użytkownika programu Subiekt GT");
                        }

                        // The SQL connection details (authentication mode, user, encoded password,
                        // database) are read from the saved configuration file into cfg.
                        Config cfg = new Config();
                        SaverConfigU.LoadFromFile(ref cfg);

                        GT gt = new GT();
                        if (gt == null)
                        {
                            throw new Exception("Nie udało się utworzyć obiektu GT");
                        }
                        Dodatki dodatki = new Dodatki();
                        gt.Produkt = ProduktEnum.gtaProduktSubiektGT;
                        gt.Serwer = MsSqlU.GetServerName();
                        // Windows authentication needs no SQL credentials; mixed mode passes the
                        // SQL user and the password decoded with SzyfrHaslaU.
                        if (cfg.msAutenty == true)
                        {
                            gt.Autentykacja = AutentykacjaEnum.gtaAutentykacjaWindows;
                        }
                        else
                        {
                            gt.Autentykacja = AutentykacjaEnum.gtaAutentykacjaMieszana;
                            gt.Uzytkownik = cfg.msUser;
                            gt.UzytkownikHaslo = SzyfrHaslaU.OdKoduj(cfg.msPassword);
                        }
                        gt.Baza = cfg.msDatabase;
                        gt.Operator = row[t.us.UsSubLogin.ToString()].ToString();
                        // The operator password is stored encoded in settings; it is decoded first
                        // and then re-encoded with Dodatki.Szyfruj before being handed to GT.
                        gt.OperatorHaslo = dodatki.Szyfruj(SzyfrHaslaU.OdKoduj(row[t.us.UsSubHaslo.ToString()].ToString()));
                        // The "as" cast leaves the session null if Uruchom returns something that
                        // is not a Subiekt object, which leads into the failure branch below.
                        subiekt = gt.Uruchom(3, 6) as InsERT.Subiekt;
                    }

                    if (subiekt != null)
                    {
                        try
                        {
                            // Reading the operator and company names probes the new session; if
                            // either read throws, the session is reported, shut down with Zakoncz
                            // and cleared so it is not cached in a broken state.
                            string test = subiekt.OperatorNazwa;
                            test = subiekt.PodmiotNazwa;
                            ZmienStatusSubiekta(0);
                        }
                        catch (Exception ex)
                        {
                            MsgU.ErrorSfera(ex);
                            subiekt.Zakoncz();
                            subiekt = null;
                        }
                        return subiekt;
                    }
                    else
                    {
                        // Callers must test the property for null; DrukujDokumenty does so before
                        // using it, and shows its own message in that case.
                        MsgU.ErrorStandart("Nie udało się otworzyć Subiekta GT");

                        if (subiekt != null)
                        {
                            if (row[t.us.UsLicKlucz.ToString()].ToString().Length > 0)
                            {
                                if (!SprawdzNipSubiekt(row[t.us.UsLicNip.ToString()].ToString()))
                                {
                                    MsgU.ErrorStandart("NIP licencji nie jest zgodny z NIP'em podmiotu w Subiekcie GT");
                                    return null;
                                }
                            }
                        }

                        return subiekt;
                    }
                }

            }
        }

        /// <summary>
        /// DoWork handler for the print worker. It expects a WorkerPasek sender whose
        /// ListaObiektow[0] is a DataRow[] of documents; each row is printed through Subiekt GT
        /// with the template chosen for its document type. Progress and a log file are produced,
        /// and a failing document is logged and skipped without stopping the batch.
        /// </summary>
        public static void DrukujDokumenty(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Reading Subiekt here opens the session if it is not open yet; the property is
                // read again for every document below.
                if (Subiekt != null)
                {
                    WorkerPasek worker = sender as WorkerPasek;
                    DataRow[] rows = worker.ListaObiektow[0] as DataRow[];
                    bool logiPelne = true;

                    int iloscDok = rows.Length;
                    int bladDok = 0;
                    int drukowane = 0;
                    int iterator = 0;
                    string qu;

                    qu = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE " + t.us.UsId + " = 1";
                    DataRow row = MsSqlU.ExeComToDataRow(qu);
                    // With the "errors only" setting on, successful documents leave no lines in
                    // the log; the catch block then writes the document header only when an error
                    // happens.
                    logiPelne = !(bool)row[t.us.UsLogiTylkoBledy.ToString()];

                    StringBuilder sbLogi = LogiU.Naglowek("Log drukowania dokumentów");
                    sbLogi.AppendLine();
                    sbLogi.AppendLine("Dokumentów do wydruku: " + iloscDok);
                    sbLogi.AppendLine();

                    Opcje opcje = Opcje.LoadFromFile();

                    // With grouping by contractor on, rows are ordered by the "Kontrahent" column.
                    // CopyToDataTable().Select() turns the ordered sequence back into a DataRow
                    // array, so later rows belong to a new table rather than the worker's one.
                    if ((Boolean)row[t.us.UsDrukGrupujKh.ToString()] == true)
                    {
                        var rowsSorted = rows.OrderBy(x => x["Kontrahent"]);
                        rows = rowsSorted.CopyToDataTable().Select();
                    }

                    foreach (DataRow wiersz in rows)
                    {
                        // The iterator advances twice per document (once here, once after printing
                        // or in the catch), so iterator / 2 + 1 gives the document number: the
                        // first document sees iterator 1 (1 / 2 + 1 = 1), the second sees 3 (3 / 2
                        // + 1 = 2).
                        string doWydruku = "Dokument " + (++iterator / 2 + 1) + " z " + iloscDok + " - " 
                            + wiersz[Znaczniki.GetZnacz(eFaktury.Nr)] + " do " + wiersz["Kontrahent"];
                        try
                        {
                            // Progress is iterator * 50 / count, so it reaches 100 after the last
                            // document. With 4 documents the first reports 1 * 50 / 4 = 12 and
                            // then 2 * 50 / 4 = 25, and the last ends at 8 * 50 / 4 = 100.
                            worker.ReportProgress(iterator * 50 / iloscDok, doWydruku);
                            if (logiPelne == true) sbLogi.AppendLine(LogiU.cPocz + doWydruku);

                            // Print templates are chosen per document type, first for this
                            // workstation by machine name; the fallback below takes the template
                            // row whose workstation is empty or NULL. With neither, idWzorca stays
                            // 0.
                            qu = "SELECT * FROM " + gtU.na.wzd + " WHERE " + gtU.wzd.TypDokumentu + " = "
                            + wiersz[t.ud.UdWzorzecTyp.ToString()] + " AND " + gtU.wzd.Stanowisko + " = " + kU.s(Environment.MachineName);
                            DataTable pom = MsSqlU.ExeComToDataTable(qu);
                            int idWzorca = 0;
                            if (pom.Rows.Count > 0)
                            {
                                idWzorca = (int)pom.Rows[0][gtU.wzd.IdWzorca.ToString()];
                            }
                            else
                            {
                                qu = "SELECT * FROM " + gtU.na.wzd + " WHERE " + gtU.wzd.TypDokumentu + " = " 
                                + wiersz[t.ud.UdWzorzecTyp.ToString()] + " AND (" + gtU.wzd.Stanowisko + " = "
                                + kU.s(String.Empty) + " OR " + gtU.wzd.Stanowisko + " IS NULL)";
                                pom = MsSqlU.ExeComToDataTable(qu);
                                if (pom.Rows.Count > 0)
                                {
                                    idWzorca = (int)pom.Rows[0][gtU.wzd.IdWzorca.ToString()];
                                }
                            }

                            // The system default printer is switched off so the printer chosen in
                            // the program options is used, with the copy count from the settings
                            // row.
                            UstawieniaWydruku uw = new UstawieniaWydruku();
                            uw.DrukarkaDomyslSysOp = false;
                            uw.Drukarka = opcje.DrukarkaDomyslna;
                            uw.WzorzecWydruku = idWzorca;
                            uw.IloscKopii = (int)row[t.us.UsDrukIloscKopii.ToString()];

                            // Trade and warehouse documents are loaded through Dokumenty; every other
                            // type is loaded as a financial document through FinManager.
                            if ((en.TypDok)wiersz[t.sd.SdTypDok.ToString()] != en.TypDok.HandloweMagaz)
                            { //dokumenty finansowe
                                // Whatever the loading path, the document is closed in finally, so
                                // a failed print does not leave it open in the Subiekt session.
                                FinDokument drukFak = Subiekt.FinManager.Wczytaj((int)wiersz[t.sd.SdIdDok.ToString()]) as FinDokument;
                                try { drukFak.DrukujWgUstawien(uw); }
                                finally { drukFak.Zamknij(); }
                            }
                            else
                            {
                                SuDokument drukFak = Subiekt.Dokumenty.Wczytaj((int)wiersz[t.sd.SdIdDok.ToString()]) as SuDokument;
                                try { drukFak.DrukujWgUstawien(uw); }
                                finally { drukFak.Zamknij(); }
                            }
                            if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Wydrukowano");
                            drukowane++;
                            // The printed status is recorded only after DrukujWgUstawien returned
                            // without an exception.
                            glo.DodajStatusDok(wiersz[t.sd.SdIdDok.ToString()], wiersz[t.sd.SdTypDok.ToString()], eStatusDok.Wydrukowany);

                            worker.ReportProgress(++iterator * 50 / iloscDok, doWydruku + Environment.NewLine);
                        }
                        catch (Exception ex)
                        {
                            // In errors-only mode the document header was not written earlier, so
                            // it is added here before the error text.
                            if (logiPelne == false) sbLogi.AppendLine(LogiU.cPocz + doWydruku);
                            sbLogi.AppendLine(LogiU.cLista + MsgU.ErrorSfera(ex, false));
                            worker.ReportProgress(++iterator * 50 / iloscDok, doWydruku + Environment.NewLine + "Błąd");
                            bladDok++;
                        }
                    }

                    sbLogi.AppendLine();
                    sbLogi.AppendLine();
                    if (drukowane > 0) sbLogi.AppendLine("Wydrukowano dokumentów: " + drukowane + " z " + iloscDok);
                    if (bladDok > 0) sbLogi.AppendLine("Wystąpiły błędy podczas drukowania dokumentów: " + bladDok + " z " + iloscDok);
                    // The last argument comes from the "do not open log file" setting and is
                    // passed to UtworzPlik with the log content.
                    LogiU.UtworzPlik("DrukowanieDokumentow.txt", sbLogi, (bool)row[t.us.UsLogiNieOtwPliku.ToString()]);
                }
                else MsgU.ErrorStandart("Nie udało się otworzyć Subiekta GT");
            }
            catch (Exception ex)
            {
                // Errors outside the per-document loop, such as reading settings or a failed
                // grouping, end the whole run and are shown through ErrorSfera.
                MsgU.ErrorSfera(ex);
            }
        }
              
        /// <summary>
        /// DoWork handler for the e-mail worker. ListaObiektow[0] holds the document rows and
        /// ListaObiektow[1] a flag for automatic mode. Each document ends up counted exactly once
        /// as sent, cancelled or failed, and the totals plus every error go to a log file; in
        /// automatic mode a report is also sent when any document failed.
        /// </summary>
        public static void WyslijDokumenty(object sender, DoWorkEventArgs e)
        {
            WorkerPasek worker = sender as WorkerPasek;
            DataRow[] rows = worker.ListaObiektow[0] as DataRow[];
            bool auto = (bool)worker.ListaObiektow[1];

            // Fresh rich edit controls are created for this run; WyslijEmail renders HTML bodies
            // through glo.richEdit.
            glo.richEdit = new RichEditControl();
            glo.richEdit2 = new RichEditControl();

            int iloscDok = rows.Length;
            int iloscWyslDok = 0;
            int anulowaneDok = 0;
            int bladDok = 0;
            int iterator = 0;
            string qu;

            qu = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE " + t.us.UsId + " = 1";
            DataRow rowUst = MsSqlU.ExeComToDataRow(qu);
            Boolean logiPelne = !((Boolean)rowUst[t.us.UsLogiTylkoBledy.ToString()]);

            StringBuilder sbLogi = LogiU.Naglowek("Log" + (auto ? " automatycznego" : "") + " wysyłania dokumentów");
            sbLogi.AppendLine();
            sbLogi.AppendLine("Dokumentów do wysłania: " + iloscDok);
            sbLogi.AppendLine();

            //podział dokumentów wg kontrahentów
            var dokumenty = rows.GroupBy(x => x[gtU.dok.AdreshId.ToString()].ToString() + "_" + x[gtU.dok.Kontrahent.ToString()] + "_"
                + x[gtU.dok.MagNumer.ToString()] + "_" + x[Znaczniki.GetZnacz(eFaktury.Waluta)]);

            // Rows are grouped by a key joining address id, contractor, warehouse number and
            // currency with "_", e.g. "15_ABC_1_PLN", so a collective message never mixes
            // recipients or currencies. The first row of a group supplies the template, recipients
            // and log header for all of it.
            foreach (var dok in dokumenty)
            {
                DataRow rowDok = dok.First();
                string doWyslania = Environment.NewLine + "----- Dokumenty typu '" + rowDok[t.ud.UdDokNazwa.ToString()]
                    + "' do " + rowDok[gtU.kh.Symbol.ToString()] + " (" + rowDok["Kontrahent"]
                    + "), ilość: " + dok.Count() + ", waluta: " + rowDok[Znaczniki.GetZnacz(eFaktury.Waluta)];
                bool naglowekZapisany = false;
                // Snapshot of how many documents were counted before this group; the outer catch
                // uses it to find what this group already counted.
                int policzone = iloscWyslDok + anulowaneDok + bladDok;

                try
                {
                    if (logiPelne == true)
                    {
                        sbLogi.AppendLine(doWyslania);
                        naglowekZapisany = true;
                    }

                    // The message template is taken from the first row's document type and reused
                    // for the whole group, including the collective send after the loop.
                    qu = "SELECT * FROM " + eTabl.Zzzqa_Inv_Szablony + " WHERE " + t.sz.SzId + " = " + rowDok[t.ud.UdIdSzabl.ToString()];
                    DataRow rowSzabl = MsSqlU.ExeComToDataRow(qu);
                    // The address list is built once per group: the int overload returns the
                    // tagged addresses as one semicolon-separated string, and the string overload
                    // splits it into separate entries.
                    List<string> emaile = PobierzOdbiorce(
                        PobierzOdbiorce((int)rowDok[gtU.dok.AdreshId.ToString()], en.TypWiad.Email));
                    // Documents whose template is collective are gathered here and sent in one
                    // message after the loop instead of one by one.
                    List<DataRow> resztaDok = new List<DataRow>();

                    foreach (DataRow row in dok)
                    {
                        // Same two-step numbering and 0-100 progress as in DrukujDokumenty; the
                        // iterator advances twice per document whether it is sent, cancelled,
                        // queued or fails.
                        string doWyslania2 = "Dokument " + (++iterator / 2 + 1) + " z " + iloscDok + " - " + row[Znaczniki.GetZnacz(eFaktury.Nr)];
                        try
                        {
                            worker.ReportProgress(iterator * 50 / iloscDok, doWyslania2);
                            if (logiPelne == true) sbLogi.AppendLine(LogiU.cPocz + doWyslania2);

                            Boolean dalej = true;
                            // Manual runs send every row; in automatic mode CzyWysylac decides,
                            // and when it returns false it has already stored a cancelled status
                            // for the document.
                            if (auto == true) dalej = CzyWysylac(row, rowUst, emaile, sbLogi, logiPelne);

                            if (dalej == false)
                            {
                                anulowaneDok++;
                            }
                            else
                            {
                                // ExceptionApp marks expected configuration or data problems:
                                // missing print template, missing message template or no valid
                                // address. Such errors are only logged, while other exception
                                // types also trigger the reset and server check in the catch.
                                if ((int)row[t.ud.UdWzorzecId.ToString()] == 0) throw new ExceptionApp("Dla typu dokumentów '" + row[t.ud.UdDokNazwa.ToString()] + "' nie wybrano wzoraca wydruku");
                                if ((int)row[t.ud.UdIdSzabl.ToString()] == 0) throw new ExceptionApp("Dla typu dokumentów '" + row[t.ud.UdDokNazwa.ToString()] + "' nie wybrano szablonu wiadomości");
                                if (emaile.Count == 0) throw new ExceptionApp("Brak poprawnego adresu e-mail");

                                // A single-document template sends this row at once; any other
                                // template type queues it for the collective message.
                                if ((en.TypSzabl)rowSzabl[t.sz.SzTypSzabl.ToString()] == en.TypSzabl.DokPojedyn)
                                {
                                    // WyslijDokument reports a missing PDF as a non-empty string;
                                    // that is turned into an ExceptionApp so it is counted and
                                    // logged like the other errors.
                                    string blad = WyslijDokument(row, rowUst, emaile, sbLogi);
                                    if (blad.Length == 0)
                                    {
                                        glo.ZapiszStatusDok(row);
                                        if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Wysłano");
                                        iloscWyslDok++;
                                    }
                                    else throw new ExceptionApp(blad);
                                }
                                else
                                {
                                    resztaDok.Add(row);
                                    if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Do zbiorczej wysyłki");
                                }
                            }

                            // Queued documents are not yet counted as sent; they are counted only
                            // when the collective send after the loop succeeds.
                            worker.ReportProgress(++iterator * 50 / iloscDok, doWyslania2 + Environment.NewLine);
                        }
                        catch (Exception ex)
                        {
                            if (logiPelne == false)
                            {
                                if (naglowekZapisany == false)
                                {
                                    sbLogi.AppendLine(doWyslania);
                                    naglowekZapisany = true;
                                }
                                sbLogi.AppendLine(LogiU.cPocz + doWyslania2);
                            }
                            sbLogi.AppendLine(LogiU.cLista + MsgU.ErrorSfera(ex, false));
                            worker.ReportProgress(++iterator * 50 / iloscDok, doWyslania2 + Environment.NewLine + "Błąd");
                            bladDok++;

                            // For unexpected errors the rich edit controls are replaced, since the
                            // failure may have happened while rendering, and
                            // glo.SprawdzDostepnoscSerweraRpc is called with the error message.
                            if (ex.GetType() != typeof(ExceptionApp))
                            {
                                glo.richEdit = new RichEditControl();
                                glo.richEdit2 = new RichEditControl();
                                glo.SprawdzDostepnoscSerweraRpc(ex.Message);
                            }
                        }
                    }

                    // If the collective send throws, the outer catch counts the documents of the
                    // group not yet counted as failed.
                    if (resztaDok.Count > 0)
                    {
                        // All queued documents go in one message with one PDF each; on success
                        // they all get the sent status at once.
                        string blad = WyslijDokumenty(resztaDok, rowUst, rowSzabl, emaile, sbLogi);
                        if (blad.Length == 0)
                        {
                            glo.ZapiszStatusDok(resztaDok);
                            iloscWyslDok += resztaDok.Count;
                            if (logiPelne == true)
                            {
                                sbLogi.AppendLine();
                                sbLogi.AppendLine(LogiU.cLista + "Wysłano zbiorczo dokumenty: " + kU.DataRowsAggregateToString(resztaDok, Znaczniki.GetZnacz(eFaktury.Nr), ", "));
                            }
                        }
                        else throw new ExceptionApp(blad);
                    }
                }
                catch (Exception ex)
                {
                    // Outer catch: errors from template loading or the collective send land here.
                    // Example: a group of 5 has 2 sent singly, 1 failed and 2 queued when the
                    // collective send throws; this group already counted 3, so bladDok grows by 5
                    // - 3 = 2.
                    if (logiPelne == false)
                    {
                        if (naglowekZapisany == false)
                        {
                            sbLogi.AppendLine(doWyslania);
                            naglowekZapisany = true;
                        }                        
                    }
                    sbLogi.AppendLine(LogiU.cLista + MsgU.ErrorSfera(ex, false));
                    // Documents of the group already counted as sent, cancelled or failed are not
                    // counted again.
                    bladDok += dok.Count() - (iloscWyslDok + anulowaneDok + bladDok - policzone);
                    if (ex.GetType() != typeof(ExceptionApp))
                    {
                        glo.richEdit = new RichEditControl();
                        glo.richEdit2 = new RichEditControl();
                        glo.SprawdzDostepnoscSerweraRpc(ex.Message);
                    }
                }
            }

            // Both senders may leave attachment files in the PDF folder, so the whole folder is
            // emptied once after the last group.
            WyczyscKatalogPdf();
            sbLogi.AppendLine();
            sbLogi.AppendLine();
            if (iloscWyslDok > 0) sbLogi.AppendLine("Wysłano dokumentów: " + iloscWyslDok + " z " + iloscDok);
            if (anulowaneDok > 0) sbLogi.AppendLine("Anulowano wysyłke dla dokumentów: " + anulowaneDok + " z " + iloscDok);
            if (bladDok > 0) sbLogi.AppendLine("Wystąpiły błędy podczas wysyłania dokumentów: " + bladDok + " z " + iloscDok);

            // In automatic mode nobody watches the run, so a report with the full log is sent
            // whenever any document failed.
            if (auto == true)
            {
                if (bladDok > 0) Wiadomosci.WyslijRaport(sbLogi.ToString());
            }
            // Automatic runs write to a separate log file, prefixed "Auto", so they do not
            // overwrite the log of manual runs.
            LogiU.UtworzPlik((auto ? "Auto" : "") + "WysylanieDokumentow.txt", sbLogi, (bool)rowUst[t.us.UsLogiNieOtwPliku.ToString()]);
        }      

        /// <summary>
        /// Sprawdza czy dokument powinien być wysłany automatycznie
        /// </summary>
        private static Boolean CzyWysylac(DataRow rowDok, DataRow rowUst, List<string> listEmail, StringBuilder sbLogi, Boolean logiPelne)
        {
            // Decides whether an automatically found document is sent. Every path except the one
            // that returns true stores a cancelled status for the document (with the expired,
            // missing-mail or plain reason) and optionally logs it, so the caller only has to
            // count it as cancelled.
            Boolean dodaneDok = (Boolean)rowUst[t.us.UsSprAutoDodane.ToString()];
            Boolean zmodyfDok = (Boolean)rowUst[t.us.UsSprAutoZmodyf.ToString()];
            int liczbaDniWstecz = (int)rowUst[t.us.UsSprLiczbaDniWstecz.ToString()];
            int cechaKh = (int)rowUst[t.us.UsSprKhCecha.ToString()];
            en.Wysylaj warunekWysylki = (en.Wysylaj)rowUst[t.us.UsSprKhWysylaj.ToString()];
            // Documents whose status date is older than today minus the configured days are
            // expired; with 7 days, a status dated 8 days ago is cancelled as expired, one dated 7
            // days ago still qualifies.
            DateTime minData = DateTime.Today.AddDays(liczbaDniWstecz * -1); //data - liczbaDniWstecz
            DateTime dataStatusu = (DateTime)rowDok[t.sd.SdDataStatusu.ToString()];

            // A document still in the "not sent" status is treated as new; any other status means
            // it changed after an earlier status and goes through the modified branch, which uses
            // the ZmodyfAnulowany statuses.
            if ((int)rowDok["Ostatni status"] == (int)eStatusDok.Niewysl)
            { //nowo dodany dokuemnt
                if ((Boolean)rowDok[t.ud.UdWysylaj.ToString()] == true)
                {
                    if (dataStatusu < minData)
                    {
                        glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.AnulowanyPrzeterm);
                        if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.AnulowanyPrzeterm));
                    }
                    else if (warunekWysylki == en.Wysylaj.Wysylaj && cechaKh != 0 && !((int)rowDok["Id cechy"] == cechaKh))
                    {
                        // Contractor feature rule: in "send" mode with a feature chosen,
                        // contractors lacking that feature are skipped; in "do not send" mode with
                        // a feature, contractors having it are skipped; "do not send" with no
                        // feature (0) skips every contractor.
                        glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.Anulowany);
                        if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.Anulowany) + " - Kontrahent nie ma ustawionej cechy '"
                            + gtU.tab.GetNazwaCechaKhById(cechaKh) + "'");
                    }
                    else if (warunekWysylki == en.Wysylaj.Niewysylaj && cechaKh != 0 && (int)rowDok["Id cechy"] == cechaKh)                    {
                        glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.Anulowany);
                        if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.Anulowany) + " - Kontrahent ma ustawioną cechę '"
                            + gtU.tab.GetNazwaCechaKhById(cechaKh) + "'");
                    }
                    else if (warunekWysylki == en.Wysylaj.Niewysylaj && cechaKh == 0)
                    {
                        glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.Anulowany);
                        if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.Anulowany) + " - w ustawieniach ustawiono 'nie wysyłaj do Kontrahentów o wszystkich cechach'");
                    }
                    else
                    {
                        // The "send new documents automatically" setting decides without asking;
                        // when it is off, the user is asked per document.
                        Boolean dalej = dodaneDok;

                        if (dalej == false)
                        {
                            // The handler runs on a background worker thread, so the dialog is
                            // marshalled to the main form's thread with Invoke; Invoke waits for
                            // the answer, so dalej is set before it is read below.
                            Action dlgAct = () =>
                            {
                                if (MsgU.PytanieStandart("Został dodany nowy dokument " + rowDok[Znaczniki.GetZnacz(eFaktury.Nr)]
                                    + "." + Environment.NewLine + "Czy chcesz go wysłać?") == DialogResult.Yes)
                                {
                                    dalej = true;
                                }
                            };
                            Program.frmMain.Invoke(dlgAct);
                        }

                        // Even an approved document is cancelled with the missing-mail status when
                        // the group has no valid address; only here does the method return true.
                        if (dalej == true)
                        {                           
                            if (listEmail.Count == 0)
                            {
                                glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.AnulowanyBrakMaila);
                                if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.AnulowanyBrakMaila));
                            }
                            else return true;
                        }
                        else
                        {
                            glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.Anulowany);
                            if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.Anulowany) + " - użytkownik anulował wysyłkę");
                        }
                    }
                }
                else
                {
                    // Document types not marked for automatic sending are cancelled no matter how
                    // the contractor or date rules would judge them.
                    glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.Anulowany);
                    if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.Anulowany) + " - typ dokumentów '" + rowDok[t.ud.UdDokNazwa.ToString()] + "' nie jest automatycznie wysyłany");
                }
            }
            else
            { //modyfikacja dokumentu
                // With the "cancel modified documents" setting on, a modified document is
                // cancelled before any other check, including its type flag and date.
                if ((Boolean)rowUst[t.us.UsSprAnulujZmodyf.ToString()] == true)
                {
                    glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.ZmodyfAnulowany);
                    if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.ZmodyfAnulowany) + " - zmodyfikowane dokumeny nie są automatycznie wysyłane");
                }
                else if ((Boolean)rowDok[t.ud.UdWysylaj.ToString()] == true)
                {
                    // Modified documents use the same date, feature and confirmation rules as new
                    // ones, with their own setting for sending without asking.
                    if (dataStatusu < minData)
                    {
                        glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.ZmodyfAnulowanyPrzeterm);
                        if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.ZmodyfAnulowanyPrzeterm));
                    }
                    else if (warunekWysylki == en.Wysylaj.Wysylaj && cechaKh != 0 && !((int)rowDok["Id cechy"] == cechaKh))
                    {
                        glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.ZmodyfAnulowany);
                        if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.ZmodyfAnulowany) + " - Kontrahent nie ma ustawionej cechy '"
                            + gtU.tab.GetNazwaCechaKhById(cechaKh) + "'");
                    }
                    else if (warunekWysylki == en.Wysylaj.Niewysylaj && cechaKh != 0 && (int)rowDok["Id cechy"] == cechaKh)
                    {
                        glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.ZmodyfAnulowany);
                        if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.ZmodyfAnulowany) + " - Kontrahent ma ustawioną cechę '"
                            + gtU.tab.GetNazwaCechaKhById(cechaKh) + "'");
                    }
                    else if (warunekWysylki == en.Wysylaj.Niewysylaj && cechaKh == 0)
                    {
                        glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.ZmodyfAnulowany);
                        if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.ZmodyfAnulowany) + " - w ustawieniach ustawiono 'nie wysyłaj do Kontrahentów o wszystkich cechach'");
                    }
                    else
                    {
                        Boolean dalej = zmodyfDok;

                        if (dalej == false)
                        {
                            Action dlgAct = () =>
                            {
                                if (MsgU.PytanieStandart("Został zmodyfikowany dokument " + rowDok[Znaczniki.GetZnacz(eFaktury.Nr)]
                                    + "." + Environment.NewLine + "Czy chcesz go wysłać?") == DialogResult.Yes)
                                {
                                    dalej = true;
                                }
                            };
                            Program.frmMain.Invoke(dlgAct);
                        }

                        if (dalej == true)
                        {
                            if (listEmail.Count == 0)
                            {
                                glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.ZmodyfAnulowanyBrakMaila);
                                if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.ZmodyfAnulowanyBrakMaila));
                            }
                            else return true;
                        }
                        else
                        {
                            glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.ZmodyfAnulowany);
                            if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.ZmodyfAnulowany) + " - użytkownik anulował wysyłkę");
                        }
                    }            
                }
                else
                {
                    glo.ZapiszStatusDok(rowDok["Status id"], eStatusDok.ZmodyfAnulowany);
                    if (logiPelne == true) sbLogi.AppendLine(LogiU.cLista + "Status: " + en.Get(eStatusDok.ZmodyfAnulowany) + " - typ dokumentów '" + rowDok[t.ud.UdDokNazwa.ToString()] + "' nie jest automatycznie wysyłany");
                }
            }

            // Reached by every cancelling branch, after the status was stored.
            return false;
        }

        /// <summary>
        /// Collective send: renders one PDF per document plus its library attachments, builds
        /// subject and body from the template with data of all rows, and mails everything in one
        /// message to listEmail. A missing file throws ExceptionApp and nothing is sent. The SMS
        /// step cannot fail the call, and the method returns an empty string whenever it returns.
        /// </summary>
        public static string WyslijDokumenty(List<DataRow> rowsDok, DataRow rowUst, DataRow rowSzabl, List<string> listEmail, StringBuilder sbLogi)
        {
            List<string> listPlikow = new List<string>();
            foreach (DataRow row in rowsDok)
            {
                // Characters that Windows forbids in file names (quote, asterisk, colon, pipe,
                // angle brackets and both slashes) are removed from the name parts.
                string wzorzecZnakow = @"""|\*|:|\||<|>|/|\\";
                String nazwaPliku = KatalogPdf() + "\\" + Regex.Replace(row[gtU.kh.Symbol.ToString()].ToString().Replace(" ", "_").Replace("/", "-"), wzorzecZnakow, "") +
                    "_" + Regex.Replace(row[Znaczniki.GetZnacz(eFaktury.Nr)].ToString().Replace(" ", "_").Replace("/", "-"), wzorzecZnakow, "") + ".pdf";
                nazwaPliku = FileHelperU.GetFreeFileName(nazwaPliku);

                Hashtable ht = new Hashtable();
                DrukujDoPliku(row, nazwaPliku, row[t.ud.UdWzorzecId.ToString()], row[t.ud.UdWzorzecTyp.ToString()], ref ht);
                // The PDF must exist after printing, otherwise the whole collective message is
                // abandoned with an ExceptionApp naming the document.
                if (File.Exists(nazwaPliku)) listPlikow.Add(nazwaPliku); else throw new ExceptionApp("Nie udało się utworzyć pliku PDF dla dokumentu " + row[gtU.Get(gtU.dok.Nr)]);
                
                // Keys of ht are the attachment paths written by DrukujDoPliku; each must exist or
                // the batch is abandoned too.
                foreach (Object sciezka in ht.Keys)
                {
                    if (File.Exists(sciezka.ToString())) listPlikow.Add(sciezka.ToString());
                    else throw new ExceptionApp("Nie udało się utworzyć pliku z bibioteki dokumentów " + sciezka.ToString());
                }
            }

            // All rows of a group share the address id because it is part of the grouping key, so
            // the first row gives the SMS recipient for the whole group.
            int adresId = (int)rowsDok[0][gtU.dok.AdreshId.ToString()];

            string temat = Znaczniki.ZamienDanymi(rowSzabl[t.sz.SzTemat.ToString()].ToString(), false, rowsDok, sbLogi);
            // Line breaks in the subject become spaces: "\r\n" and "\n" each become one space, and
            // a lone "\r" is removed.
            temat = temat.Replace("\r\n", " ").Replace("\r", "").Replace("\n", " ");
            string tresc = Znaczniki.ZamienDanymi(rowSzabl[t.sz.SzTresc.ToString()].ToString(), (bool)rowSzabl[t.sz.SzIsHtml.ToString()], rowsDok, sbLogi);
            WyslijEmail(rowUst, listEmail, temat, tresc, (bool)rowSzabl[t.sz.SzIsHtml.ToString()], (bool)rowSzabl[t.sz.SzPotwOdcz.ToString()],
                    en.GetEAMailPriority((System.Net.Mail.MailPriority)rowSzabl[t.sz.SzPriorytet.ToString()]), listPlikow);

            // Files are deleted after SendMail returned, since the mail library reads them while
            // sending; errors are ignored here because the worker empties the folder at the end of
            // the run.
            foreach (string plik in listPlikow) //usuwanie plików PDF
            {
                try
                {
                    File.Delete(plik);
                }
                catch { }
            }

            //wyslij sms
            try
            {
                // The SMS template is the one linked from the e-mail template, accepted only when
                // its message type is SMS; with no such row the SMS status is stored as empty with
                // operator Brak.
                string qu = "SELECT " + t.sz.SzId + ", " + t.sz.SzTresc + " FROM " + eTabl.Zzzqa_Inv_Szablony + " WHERE "
                    + t.sz.SzId + " = " + rowSzabl[t.sz.SzIdSzablSms.ToString()] + " AND " 
                    + t.sz.SzTypWiad + " = " + (int)en.TypWiad.Sms;
                var rowSzablSms = MsSqlU.ExeComToDataRow(qu);

                if (rowSzablSms != null)
                {
                    string trescSms = Znaczniki.ZamienDanymi((string)rowSzablSms[t.sz.SzTresc.ToString()], false, rowsDok, sbLogi);
                    string poleOd = rowUst[t.us.UsSmsPoleod.ToString()].ToString().Trim();
                    string haslo = SzyfrHaslaU.OdKoduj(rowUst[t.us.UsSmsHaslo.ToString()].ToString());
                    string login = rowUst[t.us.UsSmsLogin.ToString()].ToString();
                    SmsU.OperatorSms operatorSms = (SmsU.OperatorSms)rowUst[t.us.UsSmsOperator.ToString()];
                    string nrSms = PobierzOdbiorce(adresId, en.TypWiad.Sms);
                    string idApi = (string)rowUst[t.us.UsSmsApiId.ToString()];
                    // The phone string from PobierzOdbiorce is split on semicolons; each non-empty
                    // part is sent as its own SMS.
                    MatchCollection matches = Regex.Matches(nrSms.Trim(), @"[^;]{1,}");

                    if (matches.Count > 0)
                    {
                        int counter = 0;
                        foreach (Match item in matches)
                        {
                            SmsU.SmsIdent smsIdent = SmsU.WyslijSms(operatorSms, SmsU.FormatNumerow.FormatKrajowy2,
                            login, haslo, item.Value, trescSms, poleOd, idApi);

                            // Only the first SMS result is stored as the status of the documents;
                            // results for further numbers are not recorded.
                            if (counter == 0) glo.ZapiszStatusDokSms(rowsDok, operatorSms, smsIdent.Id, smsIdent.Status);
                            counter++;
                        }
                    }
                    else glo.ZapiszStatusDokSms(rowsDok, SmsU.OperatorSms.Brak, "", "Brak nr telefonu odbiorcy");
                }
                else
                {
                    glo.ZapiszStatusDokSms(rowsDok, SmsU.OperatorSms.Brak, "", "");
                }
                
            }
            catch (Exception ex)
            {
                // SMS errors are logged and stored as the SMS status, but the e-mail has already
                // gone, so the documents still count as sent.
                sbLogi.AppendLine("Błąd przy wysyłaniu SMS: " + ex.Message);
                glo.ZapiszStatusDokSms(rowsDok, SmsU.OperatorSms.Brak, string.Empty, "Błąd: " + ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Single-document send: renders the PDF and library attachments, fills subject and body
        /// from the document type's template with data of this row and address, mails them, then
        /// tries an SMS. Returns an empty string on success and an error text only when the PDF was
        /// not created; other failures surface as exceptions.
        /// </summary>
        public static string WyslijDokument(DataRow rowDok, DataRow rowUst, List<string> listEmail, StringBuilder sbLogi)
        {
            int adresId = (int)rowDok[gtU.dok.AdreshId.ToString()];
            string wzorzecZnakow = @"""|\*|:|\||<|>|/|\\";
            // Same file name rules as the collective send, but the contractor symbol comes from
            // the kh_Symbol column of the address table.
            string nazwaPliku = KatalogPdf() + "\\" + Regex.Replace(rowDok[t.adr.kh_Symbol.ToString()].ToString().Replace(" ", "_").Replace("/", "-"), wzorzecZnakow, "") +
                "_" + Regex.Replace(rowDok[Znaczniki.GetZnacz(eFaktury.Nr)].ToString().Replace(" ", "_").Replace("/", "-"), wzorzecZnakow, "") + ".pdf";
            nazwaPliku = FileHelperU.GetFreeFileName(nazwaPliku);

            Hashtable ht = new Hashtable();
            DrukujDoPliku(rowDok, nazwaPliku, rowDok[t.ud.UdWzorzecId.ToString()], rowDok[t.ud.UdWzorzecTyp.ToString()], ref ht);
            if (File.Exists(nazwaPliku))
            {
                List<string> listPlikow = new List<string>();
                listPlikow.Add(nazwaPliku);
                // Unlike the collective send, an attachment file that does not exist is left out
                // of the message instead of stopping the send.
                foreach (Object sciezka in ht.Keys)
                {
                    if (File.Exists(sciezka.ToString())) listPlikow.Add(sciezka.ToString());
                }
                
                // The template is loaded here from the row's own template id, separately from the
                // one the worker loaded for the group.
                string qu = "SELECT * FROM " + eTabl.Zzzqa_Inv_Szablony + " WHERE " + t.sz.SzId + " = " + rowDok[t.ud.UdIdSzabl.ToString()];
                DataRow rowSzabl = MsSqlU.ExeComToDataRow(qu);
                string temat = Znaczniki.ZamienDanymi(rowSzabl[t.sz.SzTemat.ToString()].ToString(), false, adresId, rowDok, sbLogi);
                temat = temat.Replace("\r\n", " ").Replace("\r", "").Replace("\n", " ");                
                string tresc = Znaczniki.ZamienDanymi(rowSzabl[t.sz.SzTresc.ToString()].ToString(), (bool)rowSzabl[t.sz.SzIsHtml.ToString()], adresId, rowDok, sbLogi);
                WyslijEmail(rowUst, listEmail, temat, tresc, (bool)rowSzabl[t.sz.SzIsHtml.ToString()], (bool)rowSzabl[t.sz.SzPotwOdcz.ToString()],
                    en.GetEAMailPriority((System.Net.Mail.MailPriority)rowSzabl[t.sz.SzPriorytet.ToString()]), listPlikow);

                try
                {
                    // Only the PDF is deleted here; attachment files stay in the folder until the
                    // worker clears it after all groups.
                    File.Delete(nazwaPliku);
                }
                catch { }

                //wyslij sms
                try
                {
                    // SMS handling matches the collective send, except that statuses are stored
                    // only for this document's status row.
                    qu = "SELECT " + t.sz.SzId + ", " + t.sz.SzTresc + " FROM " + eTabl.Zzzqa_Inv_Szablony + " WHERE "
                        + t.sz.SzId + " = " + rowSzabl[t.sz.SzIdSzablSms.ToString()] + " AND "
                        + t.sz.SzTypWiad + " = " + (int)en.TypWiad.Sms;
                    var rowSzablSms = MsSqlU.ExeComToDataRow(qu);

                    if (rowSzablSms != null)
                    {
                        string trescSms = Znaczniki.ZamienDanymi((string)rowSzablSms[t.sz.SzTresc.ToString()], false, adresId, rowDok, sbLogi);
                        string poleOd = rowUst[t.us.UsSmsPoleod.ToString()].ToString().Trim();
                        string haslo = SzyfrHaslaU.OdKoduj(rowUst[t.us.UsSmsHaslo.ToString()].ToString());
                        string login = rowUst[t.us.UsSmsLogin.ToString()].ToString();
                        SmsU.OperatorSms operatorSms = (SmsU.OperatorSms)rowUst[t.us.UsSmsOperator.ToString()];
                        string nrSms = PobierzOdbiorce(adresId, en.TypWiad.Sms);
                        string idApi = (string)rowUst[t.us.UsSmsApiId.ToString()];
                        MatchCollection matches = Regex.Matches(nrSms.Trim(), @"[^;]{1,}");

                        if (matches.Count > 0)
                        {
                            int counter = 0;
                            foreach (Match item in matches)
                            {
                                SmsU.SmsIdent smsIdent = SmsU.WyslijSms(operatorSms, SmsU.FormatNumerow.FormatKrajowy2,
                                login, haslo, item.Value, trescSms, poleOd, idApi);

                                // Only the first number's result is stored as the document's SMS
                                // status.
                                if (counter == 0) glo.ZapiszStatusDokSms(rowDok["Status id"], operatorSms, smsIdent.Id, smsIdent.Status);
                                counter++;
                            }
                        }
                        else glo.ZapiszStatusDokSms(rowDok["Status id"], SmsU.OperatorSms.Brak, "", "Brak nr telefonu odbiorcy");
                    }
                    else
                    {
                        glo.ZapiszStatusDokSms(rowDok["Status id"], SmsU.OperatorSms.Brak, "", "");
                    }
                }
                catch (Exception ex)
                {
                    sbLogi.AppendLine("Błąd przy wysyłaniu SMS: " + ex.Message);
                    glo.ZapiszStatusDokSms(rowDok["Status id"], SmsU.OperatorSms.Brak, string.Empty, "Błąd: " + ex.Message);
                }


                return string.Empty;
            }
            else return "Nie udało się utworzyć pliku pdf";
        }

         /// <summary>
        /// Drukuje dokument (faktura lub magazyn) do pliku PDF
        /// </summary>
        /// <param name="rowDok">Wiersz DataRow tabeli dok__Dokument lub nz__Finanse</param>
        /// <param name="nazwaPliku">Nazwa (ścieżka) dokumentu zapisywanego pliku</param>
        /// <param name="idWzorca">Id wzorca wydruku</param>
        /// <param name="typWzorca">Typ wzorca wydruku</param>
        public static void DrukujDoPliku(DataRow rowDok, String nazwaPliku, Object idWzorca, Object typWzorca, ref Hashtable sciezki)
        {
            // Finds the Subiekt template row for this document type on this workstation, falling
            // back to the row with an empty or NULL workstation, and remembers its row id and
            // current template.
            string qu = "SELECT * FROM " + gtU.na.wzd + " WHERE " + gtU.wzd.TypDokumentu + " = "
                            + typWzorca + " AND " + gtU.wzd.Stanowisko + " = " + kU.s(Environment.MachineName);
            DataTable pom = MsSqlU.ExeComToDataTable(qu);
            int rowId = 0;
            int idGtWzorca = 0;
            if (pom.Rows.Count > 0)
            {
                rowId = (int)pom.Rows[0][gtU.wzd.Id.ToString()];
                idGtWzorca = (int)pom.Rows[0][gtU.wzd.IdWzorca.ToString()];
            }
            else
            {
                qu = "SELECT * FROM " + gtU.na.wzd + " WHERE " + gtU.wzd.TypDokumentu + " = "
                            + typWzorca + " AND (" + gtU.wzd.Stanowisko + " = " + kU.s(String.Empty) + " OR " + gtU.wzd.Stanowisko + " IS NULL)";
                pom = MsSqlU.ExeComToDataTable(qu);
                if (pom.Rows.Count > 0)
                {
                    rowId = (int)pom.Rows[0][gtU.wzd.Id.ToString()];
                    idGtWzorca = (int)pom.Rows[0][gtU.wzd.IdWzorca.ToString()];
                }
            }
            // Subiekt prints with the template stored for the document type, so the requested
            // template is written into that row for the print and the old one is put back in the
            // finally below. The swap runs before the try, so the restore only happens once the
            // swap was made.
            qu = "UPDATE " + gtU.na.wzd + " SET  " + gtU.wzd.IdWzorca + " = " + idWzorca + " WHERE " + gtU.wzd.Id + " = " + rowId;
            MsSqlU.ExeCom(qu);

            try
            {
                string katalog = KatalogPdf();
                qu = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE " + t.us.UsId + " = 1";
                DataTable ustawienia = MsSqlU.ExeComToDataTable(qu);
                bool zalaczniki = false;
                if (ustawienia.Rows.Count > 0)
                {
                    // Attachment export is off when the settings row is missing.
                    zalaczniki = (bool)ustawienia.Rows[0][t.us.UsZalaczniki.ToString()];
                }

                // Financial documents are loaded through FinManager and printed without
                // attachments; all other documents come through Dokumenty.
                if ((en.TypDok)rowDok[t.sd.SdTypDok.ToString()] != en.TypDok.HandloweMagaz)
                { //dokumenty finansowe
                    FinDokument drukFak = Subiekt.FinManager.Wczytaj((int)rowDok[t.sd.SdIdDok.ToString()]) as FinDokument;
                    try { drukFak.DrukujDoPliku(nazwaPliku, TypPlikuEnum.gtaTypPlikuPdf); }
                    finally { drukFak.Zamknij(); }
                }
                else
                { //dokumenty handlowe i magazynowe
                    SuDokument drukFak = Subiekt.Dokumenty.Wczytaj((int)rowDok[t.sd.SdIdDok.ToString()]) as SuDokument;
                    try
                    {
                        drukFak.DrukujDoPliku(nazwaPliku, TypPlikuEnum.gtaTypPlikuPdf);
                        // Library attachments are exported only for trade and warehouse documents, and only when the
                        // attachments setting is on. Each one is saved as "<id>_<name>.<type>" in the PDF
                        // folder.
                        if (zalaczniki)
                        {
                            // The library query selects entries of the listed object types
                            // attached to this document's identifier.
                            DataTable biblioteka = MsSqlU.ExeComToDataTable("select bib_Id,bib_Nazwa,bib_Typ from bib_Dokument "
                                + "where bib_TypObiektu in (7,8,9,17,18,19,26,37,38,39,40,41,42) and bib_IdObiektu = " + drukFak.Identyfikator.ToString());
                            foreach (DataRow bib in biblioteka.Rows)
                            {
                                // Attachment path is "<id>_<name>.<type>" in the PDF folder, with
                                // every character not allowed in file names replaced by "_"; e.g.
                                // id 12, name "a:b", type "pdf" give "12_a_b.pdf".
                                string sciezka = katalog + "\\" + bib["bib_Id"].ToString() + "_" + string.Join("_", bib["bib_Nazwa"].ToString().Split(Path.GetInvalidFileNameChars())) + "." + bib["bib_Typ"].ToString();
                                drukFak.BibliotekaDokZapiszPlik((int)bib["bib_Id"], sciezka);
                                // The Hashtable is used as a set of paths, so each path is
                                // reported to the caller once.
                                if (!sciezki.ContainsKey(sciezka)) sciezki.Add(sciezka, "");
                            }
                        }
                    }
                    finally { drukFak.Zamknij(); }
                }
            }
            finally
            {
                // The original template id is restored, also when printing throws.
                qu = "UPDATE " + gtU.na.wzd + " SET  " + gtU.wzd.IdWzorca + " = " + idGtWzorca + " WHERE " + gtU.wzd.Id + " = " + rowId;
                MsSqlU.ExeCom(qu);
            }
        }

        /// <summary>
        /// Funkcja wysyła wiadomość e-mail
        /// </summary>
        /// <param name="rowUst">Wiersz DataRow ustawień (tabela Zzzqa_Inv_Ustawienia row 1)</param>
        /// <param name="temat">Temat wiadomości</param>
        /// <param name="tresc">Treść wiadomości</param>
        public static void WyslijEmail(DataRow rowUst, List<string> listEmail, string temat, string tresc, bool isHtml, bool potwierdzenieOdczytu, EASendMail.MailPriority priorytet, List<string> zalaczniki)
        {            
            // Builds and sends one message through EASendMail with the SMTP server, credentials
            // and sender from the settings row. Sending is synchronous and any error from the
            // library propagates to the caller.
            SmtpClient oSmtp = new SmtpClient();
            SmtpServer oServer = new SmtpServer(rowUst[t.us.UsMailSMTP.ToString()].ToString(), (int)rowUst[t.us.UsMailPort.ToString()]);
            // With the SSL setting on, the connection type lets the library choose SSL or TLS for
            // the server; otherwise the library default is used.
            if ((Boolean)rowUst[t.us.UsMailSsl.ToString()] == true) oServer.ConnectType = SmtpConnectType.ConnectSSLAuto;
            oServer.User = (string)rowUst[t.us.UsMailUser.ToString()];
            // The SMTP password is stored encoded in settings and decoded just before use.
            oServer.Password = SzyfrHaslaU.OdKoduj((string)rowUst[t.us.UsMailPass.ToString()]);
            SmtpMail oMail = new SmtpMail("EASENDMAIL-LICENSE-CODE");
            EASendMail.MailAddress adresOd = new EASendMail.MailAddress(rowUst[t.us.UsMailName.ToString()].ToString(), rowUst[t.us.UsMailEmail.ToString()].ToString());

            oMail.From = adresOd;
            foreach(string adresDo in listEmail)
                oMail.To.Add(new EASendMail.MailAddress(adresDo));

            if (potwierdzenieOdczytu == true)
            {
                // A read receipt is requested by naming the sender address from settings in the
                // Disposition-Notification-To header.
                oMail.Headers.Add("Disposition-Notification-To", rowUst[t.us.UsMailEmail.ToString()].ToString());
            }
            oMail.Subject = temat;
            oMail.Priority = priorytet;
            // CC and BCC addresses from settings are added only when their "without copy" flags
            // are off.
            if ((Boolean)rowUst[t.us.UsMailBezKopii.ToString()] == false) oMail.Cc.Add(rowUst[t.us.UsMailKopii.ToString()].ToString()); //cc
            if ((Boolean)rowUst[t.us.UsMailBezKopiiUkr.ToString()] == false) oMail.Bcc.Add(rowUst[t.us.UsMailCopyUkr.ToString()].ToString()); //bcc 
            if (isHtml == true)
            {
                // The HTML body arrives as RTF; it is loaded into the shared rich edit control
                // after a reset, styled, and exported as HTML, so glo.richEdit must exist before
                // this call.
                RichEditControl richEdit = glo.richEdit;
                richEdit.ResetText();
                richEdit.RtfText = Znaczniki.PrzywrocZnakSpecOstat(tresc);
                Document doc = richEdit.Document;
                int RichStart = doc.Range.Length;
                DocumentRange CharacterRange = doc.CreateRange(RichStart, doc.Range.Length - RichStart);

                CharacterProperties cp = doc.BeginUpdateCharacters(CharacterRange);
                cp.Reset();
                cp.FontSize = 8;
                cp.ForeColor = Color.FromArgb(102, 102, 102);
                doc.EndUpdateCharacters(cp);
                // Pictures referenced by the HTML, both local files and HTTP links, are embedded
                // into the message by the import.
                oMail.ImportHtml(richEdit.HtmlText, "", ImportHtmlBodyOptions.ImportLocalPictures | ImportHtmlBodyOptions.ImportHttpPictures);
            }
            else
            {
                // Plain text bodies skip the rich edit control; both paths restore special
                // characters with PrzywrocZnakSpecOstat first.
                oMail.TextBody = Znaczniki.PrzywrocZnakSpecOstat(tresc);
            }

            foreach (string attch in zalaczniki)
                oMail.AddAttachment(attch);
            oSmtp.SendMail(oServer, oMail);
        }

        public static List<string> PobierzOdbiorce(string odbiorcy)
        {
            List<string> lista = new List<string>();
            MatchCollection matches = Regex.Matches(odbiorcy.Trim(), @"[^;]{1,}");
            if (matches.Count > 0)
            {
                foreach (Match item in matches)
                {
                    lista.Add(item.Value);
                }
            }
            return lista;
        }

        public static string PobierzOdbiorce(int idKh, en.TypWiad typWiad)
        {
            string wzorzecAdresu = @"(?<adres>^[^/\\,&$#]{1,})/[^\\,&$#]";
            // Only entries containing this tag are picked in the first pass, so a contractor can
            // mark which of several addresses receive documents.
            string znacznik = "/invoice";
            if (typWiad == en.TypWiad.Email)
            {
                string qu = "SELECT am_Email, am_Podstawowy FROM adr_Email INNER JOIN adr__Ewid ON am_IdAdres = adr__Ewid.adr_Id WHERE (adr__Ewid.adr_TypAdresu = 1) AND (adr__Ewid.adr_IdObiektu = " + idKh + ")";
                DataTable pom = MsSqlU.ExeComToDataTable(qu);
                string adresy = string.Empty;
                if (pom.Rows.Count > 0)
                {
                    foreach (DataRow row in pom.Rows)
                    {
                        string email = row["am_Email"].ToString().Trim();
                        Match match = Regex.Match(email, wzorzecAdresu);
                        if (match.Success)
                        {
                            // A tagged address is kept only when ValidacjaU.Email returns an empty
                            // string for the captured part, which is how a valid address is
                            // reported.
                            if (Regex.Match(email, znacznik).Success)
                                if (ValidacjaU.Email(match.Groups["adres"].Value, false).Length == 0) adresy = adresy + match.Groups["adres"].Value + "; ";
                        }
                    }
                    // If no tagged address is valid, the address marked as primary is used. With no
                    // e-mail row marked primary, there is no address.
                    if (adresy.Length == 0)
                    {
                        adresy = pom.Select("am_Podstawowy = 'true'").Select(r => r["am_Email"].ToString().Trim()).FirstOrDefault() ?? string.Empty;
                        Match match = Regex.Match(adresy, wzorzecAdresu);
                        if (match.Success) adresy = match.Groups["adres"].Value;
                        // The primary address is also cleared when validation fails, so callers
                        // get either a valid address or an empty string.
                        if (ValidacjaU.Email(adresy, false).Length > 0) adresy = string.Empty;
                    }
                }
                return adresy;
            }
            else
            {
                // Phone numbers come from the contractor's address entries, excluding fax numbers
                // and keeping only the phone kind used for SMS.
                string qu = "SELECT tel_Numer, tel_Podstawowy FROM tel__Ewid INNER JOIN adr__Ewid ON tel__Ewid.tel_IdAdresu = adr__Ewid.adr_Id WHERE (adr__Ewid.adr_TypAdresu = 1) AND tel_Faks = 'false' AND tel_Rodzaj = 3 AND (adr__Ewid.adr_IdObiektu = " + idKh + ")";
                DataTable pom = MsSqlU.ExeComToDataTable(qu);
                string numery = string.Empty;
                if (pom.Rows.Count > 0)
                {
                    foreach (DataRow row in pom.Rows)
                    {
                        string numer = row["tel_Numer"].ToString().Trim();
                        Match match = Regex.Match(numer, wzorzecAdresu);
                        if (match.Success)
                        {
                            // Tagged numbers are converted with TelKomFromFK into the national
                            // format; a number it cannot convert yields an empty string and is
                            // skipped.
                            if (Regex.Match(numer, znacznik).Success)
                            {
                                string tel = ValidacjaU.TelKomFromFK(match.Groups["adres"].Value, SmsU.FormatNumerow.FormatKrajowy2);
                                if (tel.Length > 0) numery = numery + tel + ";";
                            }
                        }
                    }
                    if (numery.Length == 0)
                    {
                        try
                        {
                            // Without a tagged number the primary number is used; Select returns
                            // an empty array when none is primary, so indexing it throws and the
                            // first number in the list is taken instead.
                            numery = pom.Select("tel_Podstawowy = 'true'")[0]["tel_Numer"].ToString().Trim();
                        }
                        catch
                        {
                            numery = pom.Rows[0]["tel_Numer"].ToString().Trim();
                        }
                        Match match = Regex.Match(numery, wzorzecAdresu);
                        if (match.Success)
                        {
                            numery = match.Groups["adres"].Value;
                        }
                        // The fallback number goes through the same conversion, so it may still
                        // end as an empty string when it is not a usable mobile number.
                        numery = ValidacjaU.TelKomFromFK(numery, SmsU.FormatNumerow.FormatKrajowy2);
                    }
                }
                return numery;
            }
        }
        
    }
}
