using EASendMail;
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
