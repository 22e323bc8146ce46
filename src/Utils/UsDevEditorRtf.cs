/*
 * A user control holding a rich text editor that fills it, with a BarManager whose three bars get
 * their buttons in InitializeComponent through Przycisk. Character toggles go through Znaki and
 * alignment through Akapit, and each applies to the current selection inside a begin/end update
 * pair.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

// In the program's namespace: its forms' designers name it Pelmeto.UsDevEditorRtf.
namespace Pelmeto
{
    /// <summary>
    /// Editor of a message body: the rich text control rtf under three bars, font (bold, italic,
    /// underline), paragraph (alignment) and tables (a table of two columns), which the form shows
    /// only for formatted (HTML) bodies.
    /// </summary>
    public class UsDevEditorRtf : XtraUserControl
    {
        public RichEditControl rtf;
        public Bar BarFont;
        public Bar BarParagraph;
        public Bar BarTables;
        private BarManager barManager1;
        private System.ComponentModel.IContainer components;

        public UsDevEditorRtf()
        {
            InitializeComponent();
        }

        /// <summary>Keeps the text and drops its formatting.</summary>
        public void ResetRtfText()
        {
            // The plain text is read before ResetText clears the control, then written back
            // without its formatting.
            string tekst = rtf.Text;
            rtf.ResetText();
            rtf.Text = tekst;
        }

        private BarButtonItem Przycisk(Bar bar, string tekst, string podpowiedz, Action akcja)
        {
            BarButtonItem b = new BarButtonItem(barManager1, tekst);
            b.Hint = podpowiedz;
            // Focus goes back to the editor after every action, so the user keeps typing where the
            // selection was.
            b.ItemClick += (s, e) => { akcja(); rtf.Focus(); };
            bar.AddItem(b);
            return b;
        }

        private void Znaki(Action<CharacterProperties> zmiana)
        {
            // The properties cover the whole selection and take effect at EndUpdateCharacters, so
            // the pair must stay matched. A mixed selection reads Bold as null, which the bold
            // toggle treats as false and so makes bold.
            CharacterProperties cp = rtf.Document.BeginUpdateCharacters(rtf.Document.Selection);
            zmiana(cp);
            rtf.Document.EndUpdateCharacters(cp);
        }

        private void Akapit(ParagraphAlignment wyrownanie)
        {
            ParagraphProperties pp = rtf.Document.BeginUpdateParagraphs(rtf.Document.Selection);
            pp.Alignment = wyrownanie;
            rtf.Document.EndUpdateParagraphs(pp);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rtf = new RichEditControl();
            this.barManager1 = new BarManager(this.components);
            this.BarFont = new Bar(this.barManager1, "Czcionka");
            this.BarParagraph = new Bar(this.barManager1, "Akapit");
            this.BarTables = new Bar(this.barManager1, "Tabele");
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // rtf
            // 
            this.rtf.Dock = DockStyle.Fill;
            this.rtf.Name = "rtf";
            this.rtf.TabIndex = 0;
            // 
            // bars
            // 
            this.BarFont.DockCol = 0;
            this.BarParagraph.DockCol = 1;
            this.BarTables.DockCol = 2;
            Przycisk(BarFont, "B", "Pogrubienie", () => Znaki(cp => cp.Bold = !(cp.Bold ?? false)));
            Przycisk(BarFont, "I", "Kursywa", () => Znaki(cp => cp.Italic = !(cp.Italic ?? false)));
            Przycisk(BarFont, "U", "Podkreślenie", () => Znaki(cp => cp.Underline = cp.Underline == UnderlineType.Single ? UnderlineType.None : UnderlineType.Single));
            Przycisk(BarParagraph, "Do lewej", "Wyrównaj do lewej", () => Akapit(ParagraphAlignment.Left));
            Przycisk(BarParagraph, "Do środka", "Wyśrodkuj", () => Akapit(ParagraphAlignment.Center));
            Przycisk(BarParagraph, "Do prawej", "Wyrównaj do prawej", () => Akapit(ParagraphAlignment.Right));
            Przycisk(BarTables, "Wstaw tabelę", "Wstaw tabelę 2 x 2", () => rtf.Document.Tables.Create(rtf.Document.Selection.Start, 2, 2));
            this.barManager1.Form = this;
            // 
            // UsDevEditorRtf
            // 
            this.Controls.Add(this.rtf);
            this.Name = "UsDevEditorRtf";
            this.Size = new System.Drawing.Size(600, 300);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
