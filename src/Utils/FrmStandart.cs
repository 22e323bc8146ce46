/*
 * Base dialog laying out OK and Cancel buttons anchored bottom-right, each closing the form with
 * its own DialogResult; CancelButton makes Escape act as Cancel.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Base form of the program's windows and dialogs: OK and Cancel at the bottom right, closing
    /// the form with DialogResult OK or Cancel. Derived designers move them (they are protected).
    /// </summary>
    public class FrmStandart : XtraForm
    {
        protected SimpleButton btnOk;
        protected SimpleButton btnCancel;

        public FrmStandart()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.btnOk = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(216, 227);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 100;
            this.btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 101;
            this.btnCancel.Text = "Anuluj";
            // 
            // FrmStandart
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 262);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Name = "FrmStandart";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
