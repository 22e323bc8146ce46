using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Validation rule: the editor's value must not be empty or only white space.
    /// </summary>
    public class VrNiePuste : ValidationRule
    {
        public VrNiePuste()
        {
            ErrorText = "Pole nie może być puste";
            ErrorType = ErrorType.Critical;
        }

        public override bool Validate(Control control, object value)
        {
            return value != null && value.ToString().Trim().Length > 0;
        }
    }
}
