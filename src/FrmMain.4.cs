using EASendMail;
using QInvoice;
using QInvoice2Mail.Forms;
using Pelmeto.Helper;
using Pelmeto.Utils;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Pelmeto
{
    public partial class FrmMain : Pelmeto.Utils.FrmStandart
    {
        //--------------------------DELEGATY--------------------------
        public delegate string ZnajdzPlikDelegate(string filtr);
    }
}
