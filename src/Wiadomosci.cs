/*
 * Keeps SMS delivery statuses current and emails reports. AktualizujStatusSms selects status rows
 * from the last seven days whose SMS operator is set and whose status is not yet one of the values
 * SmsU.GetStatusOk lists for that operator. For each row it asks SmsU for the current status,
 * using that operator's stored login, decoded password and API id, and writes any non-empty answer
 * back. WyslijRaport reads the mail settings from the settings row with id 1 and sends the given
 * text to one configured address. The two methods share no state and can be called in either
 * order.
 */
using System;

using Pelmeto.Utils;
using System.Data;
using System.Net.Mail;
using System.Net;

namespace Pelmeto
{
    class Wiadomosci
    {
        public static void AktualizujStatusSms()
        {
            try
            {
                String zapytanie = "SELECT " + t.sd.SdId + ", " + t.sd.SdSmsId + ", " +
                    t.sd.SdSmsOperator + ", " +
                    t.sd.SdSmsStatus +
                    " FROM " + eTabl.Zzzqa_Inv_StatusDok +
                    " WHERE " + t.sd.SdSmsOperator + " <> " + (int)SmsU.OperatorSms.Brak + " AND " + t.sd.SdSmsStatus + " <> '' AND " +
                    t.sd.SdDataStatusu + " > " + kU.d(DateTime.Today.AddDays(-7)) +
                    " AND (" + System.Environment.NewLine;
                
                foreach (SmsU.OperatorSms op in Enum.GetValues(typeof(SmsU.OperatorSms)))
                    if (op != SmsU.OperatorSms.Brak)
                    {
                        // No OR is written before the SMSAPI group; every other group is joined to
                        // the one before it with OR.
                        if (op != SmsU.OperatorSms.SMSAPI) zapytanie += " OR";
                        zapytanie += " (" + t.sd.SdSmsOperator + " = " + ((int)op);
                        // Each GetStatusOk string is placed right after NOT, so a row is kept only
                        // while its status matches none of them.
                        foreach (string stat in SmsU.GetStatusOk(op)) zapytanie += " AND " + t.sd.SdSmsStatus + " NOT " + stat;
                        zapytanie += ")" + System.Environment.NewLine;
                    }
                zapytanie += ")";

                DataTable listaStatusowSmsDoSprawdzenia = MsSqlU.ExeComToDataTable(zapytanie);
                foreach (DataRow rwSms in listaStatusowSmsDoSprawdzenia.Rows)
                {
                    SmsU.OperatorSms opSms = (SmsU.OperatorSms)rwSms[t.sd.SdSmsOperator.ToString()];
                    // Operator settings are read again for every row, with one query for each.
                    zapytanie = "SELECT * FROM " + eTabl.Zzzqa_Inv_UstawieniaSms + " WHERE " + t.sms.SmsIdOperatora + " = " + (int)opSms;

                    DataRow ustawieniaSms = MsSqlU.ExeComToDataRow(zapytanie);
                    String userName = (String)ustawieniaSms[t.sms.SmsLogin.ToString()];
                    // The password is stored encoded and is decoded just before the status call.
                    String userPass = SzyfrHaslaU.OdKoduj((String)ustawieniaSms[t.sms.SmsHaslo.ToString()]);
                    String smsId = rwSms[t.sd.SdSmsId.ToString()].ToString();
                    String apiId = (String)ustawieniaSms[t.sms.SmsApiId.ToString()];

                    String nowyStatus = SmsU.GetStatus(opSms, smsId, userName, userPass, apiId);
                    // An empty answer leaves the row unchanged, so it is checked again on the next
                    // call while it is still within seven days.
                    if (nowyStatus.Length > 0)
                    {
                        zapytanie = "UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET " +
                            t.sd.SdSmsStatus + " = " + kU.s(nowyStatus) +
                            " WHERE " + t.sd.SdId + " = " + rwSms[t.sd.SdId.ToString()];
                        MsSqlU.ExeCom(zapytanie);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure ends the whole loop; rows updated before it keep their new status, and
                // the error is reported rather than thrown.
                MsgU.ErrorStandart("Przy próbie aktualizji statusów SMS wystąpił błąd: " + e.Message);
            }
        }

        /// <summary>
        /// No exception is caught here, so a missing settings row or a failed send reaches the
        /// caller.
        /// </summary>
        public static void WyslijRaport(String tresc)
        {
            //parametry wysyłania
            string zapytanie = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia +
                               " WHERE " + t.us.UsId + " = 1";

            DataRow ustawienia = MsSqlU.ExeComToDataRow(zapytanie);

            // The host, port, SSL flag, login and encoded password all come from the settings row;
            // both the client and the message are disposed after Send.
            using (SmtpClient sc = new SmtpClient(ustawienia[t.us.UsMailSMTP.ToString()].ToString(), (int)ustawienia[t.us.UsMailPort.ToString()]))
            using (MailMessage mail = new MailMessage())
            {
                sc.EnableSsl = (bool)ustawienia[t.us.UsMailSsl.ToString()];
                sc.Credentials = new NetworkCredential(ustawienia[t.us.UsMailUser.ToString()].ToString(),
                    SzyfrHaslaU.OdKoduj(ustawienia[t.us.UsMailPass.ToString()].ToString()));

                MailAddress fromMail = new MailAddress(ustawienia[t.us.UsMailEmail.ToString()].ToString(),
                                                        ustawienia[t.us.UsMailName.ToString()].ToString());

                mail.From = fromMail;
                // The report goes only to the single address stored in UsMailCopyUkr.
                mail.To.Add(new MailAddress(ustawienia[t.us.UsMailCopyUkr.ToString()].ToString()));
                mail.Subject = "[QInvoice2Mail][" + DateTime.Now + "] Raport o niezrealizowanej wysyłce dokumentow";
                mail.Body = tresc;

                sc.Send(mail);
            }
        }
    }
}
