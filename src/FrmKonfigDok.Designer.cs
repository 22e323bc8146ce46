namespace Pelmeto
{
    partial class FrmKonfigDok : Pelmeto.Utils.FrmStandart
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta formularzy systemu Windows

        /// <summary>
        /// Wymagana metoda obsługi projektanta — nie należy modyfikować
        /// zawartość tej metody z edytorem kodu.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.grid = new Pelmeto.Utils.GridPodstawowy();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(823, 376);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(906, 376);
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gridLevelNode1.RelationName = "Level1";
            this.grid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.grid.Location = new System.Drawing.Point(12, 12);
            this.grid.MeniWidok = false;
            this.grid.Name = "grid";
            this.grid.NumberDirectAsc = true;
            this.grid.Size = new System.Drawing.Size(970, 357);
            this.grid.TabIndex = 210;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "QInvoice2Mail.chm";
            // 
            // FrmKonfigDok
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(994, 412);
            this.Controls.Add(this.grid);
            this.helpProvider1.SetHelpKeyword(this, "KonfiguracjaDrukowania.htm");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "FrmKonfigDok";
            this.helpProvider1.SetShowHelp(this, true);
            this.ShowIcon = true;
            this.Text = "Konfiguracja drukowania i wysyłania dokumentów";
            this.Load += new System.EventHandler(this.FrmKonfigDok_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmKonfigDok_FormClosing);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.grid, 0);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private Pelmeto.Utils.GridPodstawowy grid;
        private System.Windows.Forms.HelpProvider helpProvider1;
    }
}
