using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Pelmeto.Utils
{
    /// <summary>The program's message boxes.</summary>
    public static class MsgU
    {
        public static void ErrorStandart(string tekst)
        {
            Logi.ErrorAw(tekst);
            XtraMessageBox.Show(tekst, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void UwagaStandart(string tekst)
        {
            XtraMessageBox.Show(tekst, "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult PytanieStandart(string tekst)
        {
            return XtraMessageBox.Show(tekst, "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// The text of an error raised by Subiekt's Sfera: its message, preceded by the description
        /// kept in table Zzzqa_Inv_SferaBledy for its code (the whole HRESULT or its low 16 bits); the
        /// program's own errors (ExceptionApp) keep their text. Shown when pokaz is true.
        /// </summary>
        public static string ErrorSfera(Exception ex, bool pokaz = true)
        {
            string tekst = ex.Message;
            if (!(ex is ExceptionApp))
                try
                {
                    int kod = ex is COMException ? ((COMException)ex).ErrorCode : ex.HResult;
                    DataTable dt = MsSqlU.ConnectState != ConnectionState.Open ? null : MsSqlU.ExeComToDataTable(
                        "SELECT Legenda, Opis, Tresc FROM Zzzqa_Inv_SferaBledy WHERE idKod IN (@kod, @kod16)",
                        new SqlParameter("@kod", kod), new SqlParameter("@kod16", kod & 0xFFFF));
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow r = dt.Rows[0];
                        tekst = r["Opis"] + " (" + r["Legenda"] + ")" + Environment.NewLine + r["Tresc"] + Environment.NewLine + ex.Message;
                    }
                }
                catch { }
            if (pokaz) ErrorStandart(tekst);
            return tekst;
        }
    }
}
