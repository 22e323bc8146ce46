using System.Reflection;
using System.Windows.Forms;

namespace Pelmeto.Utils
{
    public static class GloU
    {
        /// <summary>The program's name and version (major.minor.build), as the title bar shows them.</summary>
        public static string NazwaWersjaProg()
        {
            Assembly a = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            return Application.ProductName + " " + a.GetName().Version.ToString(3);
        }
    }
}
