using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Validation rule: the editor's value must name an existing folder.
    /// </summary>
    public class VrDirExists : ValidationRule
    {
        public VrDirExists()
        {
            ErrorText = "Katalog nie istnieje";
            ErrorType = ErrorType.Critical;
        }

        public override bool Validate(Control control, object value)
        {
            return value != null && Directory.Exists(value.ToString());
        }
    }
}
