/*
 * Runs a timed check of the status table for documents and financial records that are unsent or
 * modified and unsent, and hands them to a background sender shown in a modal progress window. The
 * timer tick starts a check only when the checkbox is ticked, the next planned time is later than
 * the last start and that time has come. Each check stamps its start in glo.SprOstatnie, disables
 * the controls, then sets glo.SprNastepne and restores the controls even after an error. The
 * remaining handlers hide the form at first show, write form events to the log or dispose the
 * form's components.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Pelmeto.Utils;

namespace Pelmeto
{
    public partial class FrmMain : FrmStandart
    {
        void SprawdzanieDokumentow()
        {
            try
            {
                Logi.InfoAw("Początek sprawdzania");

                // Set before anything else. The tick only starts a check while SprNastepne is
                // later than SprOstatnie, so no new check can start until a new SprNastepne is
                // computed near the end of the try block, or in its catch.
                glo.SprOstatnie = DateTime.Now;
                // The checkbox and the next-check label stay off for the whole run and are turned
                // back on together in the second try block, which also runs when the first one
                // failed.
                checkAktywny.Enabled = false;
                txtNastepneSprawdzanie.Visible = false;

                // Cleared so that the scheduling branch below reacts only to an RPC failure
                // flagged during this run.
                glo.bladSerwerRpcNiedostepny = false;

                txtStatus.Text = "Sprawdzanie zmian dokumentów";

                string cmd = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE " + t.us.UsId + " = 1";
                // Reads the single settings row whose id is 1; the customer feature id it holds is
                // put into both subqueries of the command below.
                DataRow drUs = MsSqlU.ExeComToDataRow(cmd);
                // The cast throws if the setting is NULL. The catch below then ends the whole
                // check and computes the next time.
                int sprKhCechy = (int)drUs[t.us.UsSprKhCecha.ToString()];

                // Two branches joined by UNION ALL. Type 1 reads dok__Dokument and type 2 reads
                // nz__Finanse. Both take only statuses 2 or 6, and both must keep the same column
                // count and order. The original amount is the net value divided by the exchange
                // rate, so 410 / 4.10 gives 100. An empty subtitle or note becomes a single
                // space. 'Id cechy' is 0 when the customer lacks feature sprKhCechy.
                cmd = "SELECT " +
                t.sd.SdIdDok + " AS Id, " + t.sd.SdIdDok + ", " + t.sd.SdTypDok + ", " + t.sd.SdId + " AS 'Status id', " + t.sd.SdStatus + " AS 'Ostatni status', " + t.sd.SdDataStatusu + ", " +
                gtU.dok.dok_DataWyst + " AS '" + Znaczniki.GetZnacz(eFaktury.Data) + "', " + gtU.dok.dok_Termin + " AS '" + Znaczniki.GetZnacz(eFaktury.Termin) + "', " + gtU.dok.dok_NrPelnyOryg + " AS '" + Znaczniki.GetZnacz(eFaktury.Nr) + "', " +
                t.adr.adr_NazwaPelna + " AS 'Kontrahent', " + gtU.dok.dok_WartNetto + " / " + gtU.dok.dok_KursL + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaPierwotna) + "', " +
                gtU.dok.dok_DoZaplaty + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaDoZaplaty) + "', " +
                gtU.dok.dok_NazwaWaluty + " AS '" + Znaczniki.GetZnacz(eFaktury.Waluta) + "', " +
				"CASE WHEN LEN(" + gtU.dok.dok_PlatTermin + ") < 1 THEN ' ' ELSE " + gtU.dok.dok_PlatTermin + " END " + " AS '" + Znaczniki.GetZnacz(eFaktury.Podtytul) + "', " +
				"CASE WHEN LEN(" + gtU.dok.dok_UwagiStopka + ") < 1 THEN ' ' ELSE " + gtU.dok.dok_UwagiStopka + " END " + " AS '" + Znaczniki.GetZnacz(eFaktury.Uwagi) + "', " +
                gtU.kh.kh_Symbol + ", " + gtU.dok.dok_OdbiorcaId + ", " + gtU.dok.dok_Typ + ", " + gtU.dok.dok_Podtyp + ", " + t.ud.UdWysylaj + ", " + t.ud.UdIdSzabl + ", " + t.ud.UdWzorzecId + ", " + t.ud.UdWzorzecTyp + ", " + t.ud.UdDokNazwa + ", " + t.ud.UdRodzajTransakcjiVAT + ", " + t.ud.UdRodzajOperacjiVAT + ", " +
                "ISNULL((SELECT TOP 1 " + gtU.ck.ck_IdCechy + " FROM " + gtU.na.kh_CK + " WHERE " + gtU.ck.ck_IdObiektu + " = " + gtU.dok.dok_OdbiorcaId + " AND " + gtU.ck.ck_IdCechy + " = " + sprKhCechy.ToString() + "), 0)" + " AS 'Id cechy' " +
				"FROM " + eTabl.Zzzqa_Inv_StatusDok + " INNER JOIN " + gtU.na.dokDocument + " ON " + gtU.dok.dok_Id + " = " + t.sd.SdIdDok + " RIGHT OUTER JOIN " + gtU.na.adr__Ewid + " ON " + t.adr.adr_IdObiektu + " = " + gtU.dok.dok_OdbiorcaId + " AND " + t.adr.adr_IdObiektu + " = " + gtU.dok.dok_OdbiorcaId + " AND " + t.adr.adr_TypAdresu + " = 1 INNER JOIN " + gtU.na.kh__Kontrahent + " ON " + gtU.kh.kh_Id + " = " + gtU.dok.dok_OdbiorcaId + " INNER JOIN " + eTabl.Zzzqa_Inv_UstawieniaDok + " ON " + t.ud.UdDokTyp + " = " + gtU.dok.dok_Typ + " AND " + t.ud.UdDokPodTyp + " = " + gtU.dok.dok_Podtyp + " AND " + t.ud.UdRodzajTransakcjiVAT + " = " + gtU.dok.dok_RodzajNumeratora +
                " WHERE " + t.sd.SdTypDok + " = " + (int)eTypDokuMag.Dokument + " AND (" + t.sd.SdStatus + " = " + (int)eStatusDok.Niewysl + " OR " + t.sd.SdStatus + " = " + (int)eStatusDok.ZmodyfNiewysl + ")" + Environment.NewLine +
                " UNION ALL " +
                "SELECT " + t.sd.SdIdDok + " AS Id, " + t.sd.SdIdDok + ", " + t.sd.SdTypDok + ", " + t.sd.SdId + " AS 'Status id', " + t.sd.SdStatus + " AS 'Ostatni status', " + t.sd.SdDataStatusu + ", " +
                gtU.nzf.nz_DataPowst + " AS '" + Znaczniki.GetZnacz(eFaktury.Data) + "', " + gtU.nzf.nz_DataPowst + " AS '" + Znaczniki.GetZnacz(eFaktury.Termin) + "', " + gtU.nzf.nz_NrPelny + " AS '" + Znaczniki.GetZnacz(eFaktury.Nr) + "', " +
                t.adr.adr_NazwaPelna + " AS 'Kontrahent', " + gtU.nzf.nz_KwotaOderwana + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaPierwotna) + "', " + gtU.nzf.nz_KwotaOderwana + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaDoZaplaty) + "', " +
                gtU.nzf.nz_FSymbol + " AS '" + Znaczniki.GetZnacz(eFaktury.Waluta) + "', "+
				"'' AS '" + Znaczniki.GetZnacz(eFaktury.Podtytul) + "', " + 
				"'' AS '" + Znaczniki.GetZnacz(eFaktury.Uwagi) + "', " +
                gtU.kh.kh_Symbol + ", " + gtU.nzf.nz_IdKontra + " AS " + gtU.dok.dok_OdbiorcaId + ", " + gtU.nzf.nz_Typ + " AS " + gtU.dok.dok_Typ + ", 0 AS " + gtU.dok.dok_Podtyp + ", " + t.ud.UdWysylaj + ", " + t.ud.UdIdSzabl + ", " + t.ud.UdWzorzecId + ", " + t.ud.UdWzorzecTyp + ", " + t.ud.UdDokNazwa + ", " + t.ud.UdRodzajTransakcjiVAT + ", " + t.ud.UdRodzajOperacjiVAT + ", " +
                "ISNULL((SELECT TOP 1 " + gtU.ck.ck_IdCechy + " FROM " + gtU.na.kh_CK + " WHERE " + gtU.ck.ck_IdObiektu + " = " + gtU.nzf.nz_IdKontra + " AND " + gtU.ck.ck_IdCechy + " = " + sprKhCechy.ToString() + "), 0)" + " AS 'Id cechy' " +
				"FROM " + eTabl.Zzzqa_Inv_StatusDok + " INNER JOIN " + gtU.na.nz__Finanse + " ON " + gtU.nzf.nz_Id + " = " + t.sd.SdIdDok + " INNER JOIN " + gtU.na.adr__Ewid + " ON " + t.adr.adr_IdObiektu + " = " + gtU.nzf.nz_IdKontra + " AND " + t.adr.adr_TypAdresu + " = 1 INNER JOIN " + gtU.na.kh__Kontrahent + " ON " + gtU.kh.kh_Id + " = " + gtU.nzf.nz_IdKontra + " INNER JOIN " + eTabl.Zzzqa_Inv_UstawieniaDok + " ON " + t.ud.UdDokTyp + " = " + gtU.nzf.nz_Typ + " AND " + t.ud.UdDokPodTyp + " = 0 AND " + t.ud.UdRodzajTransakcjiVAT + " = 0" +
                " WHERE " + t.sd.SdTypDok + " = " + (int)eTypDokuMag.DokObrFin + " AND (" + t.sd.SdStatus + " = " + (int)eStatusDok.Niewysl + " OR " + t.sd.SdStatus + " = " + (int)eStatusDok.ZmodyfNiewysl + ")";

                // The rows come back under the aliases built from Znaczniki.GetZnacz. In the
                // second branch the creation date fills both the date and due-date columns, the
                // detached amount fills both amount columns, and the settings join uses subtype 0
                // and VAT transaction kind 0.
                DataTable dt = MsSqlU.ExeComToDataTable(cmd);

                // With no rows nothing is sent and the code goes straight to planning the next
                // check.
                if (dt.Rows.Count>0)
                {
                    Logi.InfoAw("Początek przetwarzania zmodyfikowanych dokumentów, ilość: " + dt.Rows.Count);

                    // Without a Sfera connection the rows stay unsent. The next check is still
                    // planned below, so they are picked up again by a later run.
                    if (Sfera.Subiekt!=null)
                    {
                        Logi.InfoAw("Połączono z Sferą");

                        FrmPasekPostepu frm = new FrmPasekPostepu("Automatyczne wysyłanie dokumentów");

                        //wyślij dokumenty
                        frm.Worker.ListaObiektow.Add(dt.Select());
                        // dt.Select() with no filter returns every row of the table as a DataRow
                        // array. The worker gets that array as its first entry and the flag true
                        // as its second.
                        frm.Worker.ListaObiektow.Add(true);

                        frm.Worker.DoWork += Sfera.WyslijDokumenty;
                        frm.Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

                        // Stopped for the send; Worker_RunWorkerCompleted starts it again when the
                        // send completes.
                        timerSprawdzanie.Stop();
                        txtNastepneSprawdzanie.Visible = false;
                        txtStatus.Text = "Wysyłanie dokumentów";

                        // ShowDialog blocks until the progress window closes. The
                        // end-of-processing log and the planning of the next check therefore come
                        // only after the send has finished.
                        frm.ShowDialog();
                        frm.Dispose();

                        Logi.InfoAw("Koniec przetwarzania zmodyfikowanych dokumentów");
                    }
                    else Logi.InfoAw("Brak połączenia z Sferą");
                }
                else Logi.InfoAw("Brak zmodyfikowanych dokumentów");

                // Wylicz następne sprawdzanie
                if (glo.bladSerwerRpcNiedostepny)
                {
                    // Jak nie ma połączenia to nie sprawdzaj przez 2,5 minuty, aby zdążył się uruchomić serwer RPC
                    DateTime dm = DateTime.Now;
                    // Adds 2 minutes 30 seconds and then drops the seconds. From 10:14:45 this
                    // gives 10:17:15, stored as 10:17:00, so the next run is 2 minutes 15 seconds
                    // away. The result is still later than SprOstatnie, so the tick allows the
                    // check once that time is reached.
                    dm = dm.AddMinutes(2);
                    dm = dm.AddSeconds(30);
                    glo.SprNastepne = new DateTime(dm.Year, dm.Month, dm.Day, dm.Hour, dm.Minute, 0);
                }
                else WyliczNastepneSprawdzanie();

                txtStatus.Text = "Oczekiwanie";

                Logi.InfoAw("Koniec sprawdzania");
            }
            catch (Exception ex)
            {
                // An error while reading settings, querying or sending ends the run here. The next
                // time always comes from WyliczNastepneSprawdzanie, even if the RPC flag was set,
                // so the shorter RPC delay is not used on this path.
                MsgU.ErrorSfera(ex);
                Logi.ErrorAw("Przy sprawdzaniu dokumentów: " + ex.Message);
                WyliczNastepneSprawdzanie();
            }

            try
            {
                // The chained assignment sets both Enabled and Visible to true, undoing the
                // changes made at the start of the run and during sending.
                checkAktywny.Enabled = txtNastepneSprawdzanie.Visible = true;
                // These run after every check, whether it succeeded, found nothing or threw. Their
                // own errors are caught separately, so they cannot affect the time already
                // planned.
                Pelmeto.Utils.SferaU.ZakonczWszystkie();
                Wiadomosci.AktualizujStatusSms();

                // The grid is refreshed only when it is currently showing the status table, which
                // is the table the check reads.
                if (FlTabl == eTabl.Zzzqa_Inv_StatusDok) OdswierzWidok(true,true);
            }
            catch (Exception ex)
            {
                MsgU.ErrorSfera(ex);
                Logi.ErrorAw("Po sprawdzaniu dokumentów: " + ex.Message);
            }

            // Forces a full garbage collection at the end of every check, after both try blocks.
            GC.Collect();
        }

        /// <summary>
        /// The timer is stopped for the whole handler, so a long check cannot trigger further
        /// ticks. It is started again at the end whether or not a check ran or threw. For example,
        /// with SprOstatnie at 10:00:05 and SprNastepne at 10:05:00, a tick at 10:04:59 does
        /// nothing and a tick at 10:05:01 starts the check.
        /// </summary>
        private void timerSprawdzanie_Tick(object sender, EventArgs e)
        {
            timerSprawdzanie.Stop();
            try
            {
                if (checkAktywny.Checked)
                {
                    // While a check is running, SprOstatnie is newer than the old SprNastepne, so
                    // this test fails until the check sets a new later time.
                    if (glo.SprNastepne > glo.SprOstatnie)
                    {
                        if (glo.SprNastepne <= DateTime.Now)
                        {
                            SprawdzanieDokumentow();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is shown here. Exceptions inside the check are already
                // handled by its own catch blocks.
                MsgU.ErrorStandart(ex.Message);
            }
            timerSprawdzanie.Start();
        }

        private void FrmMain_Shown(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_Shown");
            // When the notification icon is visible, the form hides itself as soon as it is first
            // shown. Each step is logged, so the order of this and the visibility event can be
            // read from the log.
            if (notifyIcon1.Visible)
            {
                Logi.InfoAw("FrmMain_Shown - hide form start");
                this.Hide();
                Logi.InfoAw("FrmMain_Shown - hide form end");
            }
        }

        private void imgGridMain_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This handler and the ones that follow only write the event name to the log;
        /// VisibleChanged also writes the new visibility value.
        /// </summary>
        private void FrmMain_VisibleChanged(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_VisibleChanged " + this.Visible.ToString());
        }

        private void FrmMain_Activated(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_Activated");
        }

        private void FrmMain_Deactivate(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_Deactivate");
        }

        private void FrmMain_Layout(object sender, LayoutEventArgs e)
        {
            Logi.InfoAw("FrmMain_Layout");
        }

        private void FrmMain_MaximizedBoundsChanged(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_MaximizedBoundsChanged");
        }

        private void FrmMain_ResizeBegin(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_ResizeBegin");
        }

        private void FrmMain_ResizeEnd(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_ResizeEnd");
        }

        private void FrmMain_SizeChanged(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_SizeChanged");
        }

        private void gridMain_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// When disposing is true, the components container is disposed if it exists. The base
        /// form's disposal runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
