namespace Pelmeto
{
    public partial class FrmMain : Pelmeto.Utils.FrmStandart
    {
        //--------------------------DELEGATY--------------------------
        public delegate string ZnajdzPlikDelegate(string filtr);
    }
}
