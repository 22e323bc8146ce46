/*
 * Groups a set of enums inside class t, and gives six of them a Get overload that turns a member
 * into a Polish display caption through a switch. Members a switch does not list fall to the
 * default and yield an empty string, as does any out-of-range number cast to the enum. GetName
 * works the other way for adr only, scanning its members for the one whose caption matches a given
 * text. The helpers are static and keep no state, so they can be called in any order.
 */
using System;

namespace Pelmeto
{
    public class t
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so UsId is 0 and UsZalaczniki
        /// is 54. Inserting or reordering a member renumbers every later one, while ToString keeps
        /// returning the same names. No Get overload captions this enum.
        /// </summary>
        public enum us
        {
            UsId,
            UsWersja,
            UsKatalog,
            UsLicNr,
            UsLicKlucz,
            UsLicNazwa,
            UsLicUlica,
            UsLicNrDomu,
            UsLicNrLokalu,
            UsLicKodPt,
            UsLicMiejsc,
            UsLicPoczta,
            UsLicNip,
            UsLicEmail,
            UsLicTel,
            UsLogiTylkoBledy,
            UsLogiNieOtwPliku,
            UsLogiPiszDoPliku,
            UsMailUser,
            UsMailPass,
            UsMailEmail,
            UsMailSMTP,
            UsMailPort,
            UsMailName,
            UsMailSsl,
            UsMailCopyUkr,
            UsMailIloscNaMin,
            UsMailBezKopiiUkr,
            UsMailKopii,
            UsMailBezKopii,
            UsSubLogin,
            UsSubHaslo,
            UsSprInterwal,
            UsSprStart,
            UsSprPrzyUruch,
            UsSprAutoDodane,
            UsSprAutoZmodyf,
            UsSprCo,
            UsSprAktywny,
            UsSprOstatnie,
            UsSprAnulujZmodyf,
            UsSprLiczbaDniWstecz,
            UsSprKhCecha,
            UsSprKhWysylaj,
            UsSmsAdres,
            UsSmsLogin,
            UsSmsHaslo,
            UsSmsPoleod,
            UsSmsOperator,
	        UsSmsApiId,     
            UsTray,
            UsDrukGrupujKh,
            UsDrukIloscKopii,
            UsLogWymagane,
            UsZalaczniki
        }

        public enum sms
        {
            SmsId,
            SmsIdOperatora,
            SmsLogin,
            SmsHaslo,
            SmsPoleOd,
            SmsApiId
        }

        public enum sp
        {
            SpId,
            SpAdres,
            SpNazwa,
            SpPort,
            SpStarszeZnaczeniami
        }

        public enum up
        {
            UpId,
            UpIdUzytkownika,
            UpIdModulu,
            UpDostep
        }

        /// <summary>
        /// Each of the four up members has a case, so only a value cast from outside 0 to 3 reaches
        /// the empty default.
        /// </summary>
        public static string Get(up item)
        {
            switch (item)
            {
                case up.UpId: return "Id";
                case up.UpIdUzytkownika: return "Użytkownik";
                case up.UpIdModulu: return "Moduł";
                case up.UpDostep: return "Dostęp";
                default: return "";
            }
        }

        public enum adr
        {
            adr_Id,
            adr_NazwaPelna,
            kh_Symbol,
            adr_Adres,
            adr_Kod,
            adr_Miejscowosc,
            adr_NIP,
            adr_Telefon,
            kh_EMail,
            kh_ZgodaMark,
            adr_IdObiektu,
            adr_TypAdresu
        }

        /// <summary>
        /// Only a type whose Name is adr enters the loop; any other type, such as pr or sd, returns
        /// an empty string at once. The loop returns the first member, in declaration order, whose
        /// caption equals value under a case-sensitive ordinal comparison, so GetName(typeof(adr),
        /// "Kod pocztowy") gives "adr_Kod". An empty value matches adr_IdObiektu, the first
        /// uncaptioned member. A text that matches no caption gives an empty string.
        /// </summary>
        public static string GetName(Type enu, string value)
        {
            if (enu.Name == typeof(adr).Name)
            {
                foreach (adr check in Enum.GetValues(enu))
                    if (Pelmeto.t.Get(check) == value)
                        return check.ToString();
            }

            return "";
        }

        /// <summary>
        /// adr_IdObiektu and adr_TypAdresu have no case, so both yield an empty string and cannot
        /// be told apart by caption.
        /// </summary>
        public static string Get(adr item)
        {
            switch (item)
            {
                case adr.adr_Id: return "Id";
                case adr.adr_NazwaPelna: return "Nazwa";
                case adr.adr_Adres: return "Adres";
                case adr.adr_Kod: return "Kod pocztowy";
                case adr.adr_Miejscowosc: return "Miejscowość";
                case adr.adr_NIP: return "NIP";
                case adr.adr_Telefon: return "Nr telefonu";
                case adr.kh_EMail: return "E-mail";
                case adr.kh_Symbol: return "Symbol";
                case adr.kh_ZgodaMark: return "Zgoda na informacje marketingowe";
                default: return "";
            }
        }

        /// <summary>
        /// pr.adr_Adres shares its name with adr.adr_Adres, but the two belong to separate enum
        /// types with different values: 4 here and 3 in adr. They therefore cannot be matched by
        /// number.
        /// </summary>
        public enum pr
        {
            pr_Id,
            pr_Imie,
            pr_Nazwisko,
            pr_NIP,
            adr_Adres,
            adr_Miejscowosc,
            adr_Telefon,
            pr_IdGrupy
        }

        /// <summary>
        /// pr_IdGrupy has no case, so it yields an empty string, as does any out-of-range value.
        /// </summary>
        public static string Get(pr item)
        {
            switch (item)
            {
                case pr.pr_Id: return "Id";
                case pr.pr_Imie: return "Imię";
                case pr.pr_Nazwisko: return "Nazwisko i imię";
                case pr.pr_NIP: return "NIP";
        
                case pr.adr_Adres: return "Adres";
                case pr.adr_Miejscowosc: return "Miejscowość";
                case pr.adr_Telefon: return "Telefon";
                default: return "";
            }
        }

        public enum sz
        {
            SzId,
            SzNazwa,
            SzTemat,
            SzTresc,
            SzPriorytet,
            SzPotwOdcz,
            SzIsHtml,
            SzTypWiad,
            SzTypSzabl,
            SzIdSzablSms
        }

        /// <summary>
        /// Every member except SzIdSzablSms has a case. SzIdSzablSms, with value 9, falls to the
        /// empty default like any out-of-range number.
        /// </summary>
        public static string Get(sz esz)
        {
            switch (esz)
            {
                case sz.SzId: return "Id";
                case sz.SzNazwa: return "Nazwa";
                case sz.SzTemat: return "Temat wiadomości";
                case sz.SzTresc: return "Treść wiadomości";
                case sz.SzPriorytet: return "Priorytet";
                case sz.SzPotwOdcz: return "Potwierdzenie";
                case sz.SzIsHtml: return "Wiadomość w formacie HTML";
                case sz.SzTypWiad: return "Typ wiadomości";
                case sz.SzTypSzabl: return "Typ szablonu";
                default: return "";
            }        
        }

        /// <summary>
        /// No caption overload exists for pa. Its 22 members include numbered groups, such as
        /// PaLook1 to PaLook4 at values 2 to 5, and those numbers shift if a member is added before
        /// them.
        /// </summary>
        public enum pa
        {
            PaId,
            PaIdWidoku,
            PaLook1,
            PaLook2,
            PaLook3,
            PaLook4,
            PaData1,
            PaData2,
            PaData3,
            PaData4,
            PaCheckedCombo1,
            PaCheckedCombo2,
            PaCheckedCombo3,
            PaCheckedCombo4,
            PaTxt1,
            PaTxt2,
            PaTxt3,
            PaTxt4,
            PaGrid1,
            PaGrid2,
            PaSkin,
            PaBar
        }

        public enum ud
        {
            UdId,
            UdDokTyp,
            UdDokPodTyp,
            UdDokNazwa,
            UdIdSzabl,
            UdWzorzecTyp,
            UdWzorzecId,
            UdWysylaj,
            UdRodzajTransakcjiVAT,
            UdRodzajOperacjiVAT,
            UdRodzajiTypDokumentu
        }

        /// <summary>
        /// The two VAT members are captioned crosswise to
        /// their names: UdRodzajOperacjiVAT shows the transaction-type caption and
        /// UdRodzajTransakcjiVAT shows the VAT ID caption.
        /// </summary>
        public static string Get(ud item)
        {
            // All eleven ud members have a case, so only a value cast from outside 0 to 10 reaches
            // the empty default.
            switch (item)
            {
                case ud.UdId: return "Id";
                case ud.UdDokTyp: return "Typ";
                case ud.UdDokPodTyp: return "Podtyp";
                case ud.UdDokNazwa: return "Rodzaj dokumentu";
                case ud.UdIdSzabl: return "Szablon wiadomości";
                case ud.UdWzorzecTyp: return "Typ wzorca wydruku";
                case ud.UdWzorzecId: return "Wzorzec wydruku";
                case ud.UdWysylaj: return "Wysyłaj";
                case ud.UdRodzajOperacjiVAT: return "Rodzaj transakcji VAT";
                case ud.UdRodzajTransakcjiVAT: return "Rodzaj VAT ID";
                case ud.UdRodzajiTypDokumentu: return "Rodzaj i typ dokumentu";
                default: return "";
            }
        }

        public enum sd
        {
            SdId,
            SdIdDok,
            SdStatus,
            SdDataStatusu,
            SdSmsOperator,
            SdSmsId,
            SdSmsStatus,
            SdUzytkownik,
            SdTypDok
        }

        /// <summary>
        /// SdTypDok has no case and yields an empty string. The cases for SdSmsId and SdSmsOperator
        /// are listed out of enum order, which has no effect on a switch.
        /// </summary>
        public static string Get(sd item)
        {
            switch (item)
            {
                case sd.SdId: return "Id";
                case sd.SdIdDok: return "Dokument";
                case sd.SdStatus: return "Status";
                case sd.SdDataStatusu: return "Data i czas statusu";
                case sd.SdSmsId: return "Id SMS";
                case sd.SdSmsOperator: return "Operator SMS";
                case sd.SdSmsStatus: return "Status SMS";
                case sd.SdUzytkownik: return "Użytkownik";
                default: return "";
            }
        }
    }
}
