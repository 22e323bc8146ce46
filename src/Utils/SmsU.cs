using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Sending SMS through the operator's HTTP interface and reading their statuses back. The operator's
    /// address is a setting: AdresApi, taken at start from the environment variable PELMETO_SMS_URL
    /// (e.g. http://127.0.0.1:8081); empty means sending fails with an error saying so.
    /// Request (POST form to AdresApi + "/sms.do"): username, password, from, api_id and to + message to send,
    /// or status = id to ask. Answer: "OK:id:status" or "ERROR:text".
    /// </summary>
    public class SmsU
    {
        public static string AdresApi = Environment.GetEnvironmentVariable("PELMETO_SMS_URL") ?? "";

        /// <summary>Brak is no operator; the operators follow in the order Wiadomosci needs.</summary>
        public enum OperatorSms { Brak = 0, SMSAPI = 1 }

        /// <summary>FormatKrajowy2: a Polish mobile number as 48 followed by its 9 digits (48601234567).</summary>
        public enum FormatNumerow { FormatKrajowy2 }

        public class SmsIdent
        {
            public string Id = "";
            public string Status = "";
        }

        public static string Get(OperatorSms op)
        {
            return op == OperatorSms.SMSAPI ? "SMSAPI" : "Brak";
        }

        /// <summary>Conditions, each with its own SQL operator (it follows "NOT"), that a status needs no more checking.</summary>
        public static string[] GetStatusOk(OperatorSms op)
        {
            return op == OperatorSms.SMSAPI ? new[] { "IN ('DELIVERED')" } : new string[0];
        }

        /// <summary>Sends one SMS; returns the id the operator gave it and its first status. Errors throw.</summary>
        public static SmsIdent WyslijSms(OperatorSms op, FormatNumerow format, string login, string haslo, string numer, string tresc, string poleOd, string idApi)
        {
            string nr = ValidacjaU.TelKomFromFK(numer, format);
            if (nr.Length == 0) throw new Exception("Niepoprawny numer telefonu komórkowego: " + numer);
            string[] odp = Zapytanie(op, login, haslo, idApi, new NameValueCollection { { "to", nr }, { "message", tresc }, { "from", poleOd } });
            return new SmsIdent { Id = odp[1], Status = odp[2] };
        }

        /// <summary>The operator's current status of the message with this id.</summary>
        public static string GetStatus(OperatorSms op, string smsId, string login, string haslo, string idApi)
        {
            if (op == OperatorSms.Brak || string.IsNullOrEmpty(smsId)) return "";
            return Zapytanie(op, login, haslo, idApi, new NameValueCollection { { "status", smsId } })[2];
        }

        static string[] Zapytanie(OperatorSms op, string login, string haslo, string idApi, NameValueCollection pola)
        {
            if (op != OperatorSms.SMSAPI) throw new Exception("Nie wybrano operatora SMS");
            if (AdresApi.Length == 0) throw new Exception("Nie ustawiono adresu operatora SMS (zmienna środowiskowa PELMETO_SMS_URL)");
            pola.Add("username", login);
            pola.Add("password", haslo);
            pola.Add("api_id", idApi);
            using (WebClient wc = new WebClient())
            {
                string odp = Encoding.UTF8.GetString(wc.UploadValues(AdresApi.TrimEnd('/') + "/sms.do", pola)).Trim();
                string[] cz = odp.Split(new[] { ':' }, 3);
                if (cz.Length < 3 || cz[0] != "OK") throw new Exception("Operator SMS odpowiedział: " + odp);
                return cz;
            }
        }
    }
}
