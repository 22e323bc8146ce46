// Stand-in for DevExpress XtraRichEdit: a RichEditControl wraps a System.Windows.Forms.RichTextBox (which works
// without a window, also on a worker thread); Document edits its text by position and writes RTF and HTML itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public class RichEditControl : UserControl
    {
        // Its own font, so the parent's font reaching it when shown does not reformat the text.
        internal readonly RichTextBox R = new RichTextBox { Dock = DockStyle.Fill, DetectUrls = false, HideSelection = false, Font = new Font(FontFamily.GenericSansSerif, 10f) };
        public RichEditControl()
        {
            Controls.Add(R);
            Document = new Document(this);
            // Mono's RichTextBox drops the formatting when its window is made: it is put back once made.
            R.HandleCreated += (s, e) => { if (R.TextLength > 0) { string k = RtfText; R.BeginInvoke((Action)(() => RtfText = k)); } };
        }
        public Document Document { get; }
        /// <summary>The plain text, lines ended by "\r\n".</summary>
        public override string Text { get { return Document.Text; } set { Document.SetText(value); } }
        public string RtfText { get { return Document.Rtf(); } set { Document.SetRtf(value); } }
        /// <summary>The text as HTML: a paragraph per line, with bold, italic, underline, font and colour.</summary>
        public string HtmlText => Document.Html();
        public override void ResetText() { Document.SetText(""); }
        public new void Focus() { R.Focus(); }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentPosition
    {
        internal int P;
        internal DocumentPosition(int p) { P = p; }
        public int ToInt() => P;
        public override string ToString() => P.ToString();
    }

    public class DocumentRange
    {
        internal DocumentRange(Document d, DocumentPosition s, DocumentPosition e) { Doc = d; Start = s; End = e; }
        internal Document Doc;
        public DocumentPosition Start { get; }
        public DocumentPosition End { get; }
        public int Length => End.P - Start.P;
    }

    public class Hyperlink
    {
        public string NavigateUri { get; set; }
        public DocumentRange Range { get; set; }
    }

    public class CharacterProperties
    {
        internal DocumentRange R;
        public float? FontSize { get; set; }
        public bool? Bold { get; set; }
        public bool? Italic { get; set; }
        public UnderlineType? Underline { get; set; }
        public Color? ForeColor { get; set; }
        public void Reset() { FontSize = null; Bold = Italic = null; Underline = null; ForeColor = null; }
    }

    public enum UnderlineType { None, Single, Double }
    public enum ParagraphAlignment { Left, Right, Center, Justify }

    public class ParagraphProperties
    {
        internal DocumentRange R;
        public ParagraphAlignment? Alignment { get; set; }
        public void Reset() { Alignment = null; }
    }

    /// <summary>
    /// Has no rows, cells or range in this stub, unlike the DevExpress Table.
    /// </summary>
    public class Table { }

    /// <summary>Tables are written as lines of tab-separated cells.</summary>
    public class TableCollection
    {
        internal Document D;
        public Table Create(DocumentPosition pos, int rowCount, int columnCount)
        {
            // Writes rowCount lines of columnCount cells split by tabs instead of a real table as
            // DevExpress makes one; for 2 rows of 3 columns this inserts "\t\t\n\t\t\n".
            D.InsertText(pos, string.Concat(Enumerable.Repeat(new string('\t', Math.Max(0, columnCount - 1)) + "\n", rowCount)));
            return new Table();
        }
    }

    /// <summary>A run of characters with one font and colour.</summary>
    internal class Run { public StringBuilder S = new StringBuilder(); public Font F; public Color C; public HorizontalAlignment A; }

    /// <summary>The text of the control by position ("\n" is one position). Positions and ranges handed out move
    /// with the edits made through the document.</summary>
    public class Document
    {
        readonly RichEditControl o;
        readonly List<WeakReference<DocumentPosition>> ps = new List<WeakReference<DocumentPosition>>();
        internal Document(RichEditControl owner) { o = owner; Tables = new TableCollection { D = this }; }
        public TableCollection Tables { get; }
        RichTextBox R => o.R;
        internal string T => R.Text.Replace("\r\n", "\n");

        public string Text => T.Replace("\n", "\r\n");
        public DocumentRange Range => CreateRange(0, T.Length);
        public DocumentRange Selection { get { return CreateRange(R.SelectionStart, R.SelectionLength); } set { R.Select(value.Start.P, value.Length); } }
        /// <summary>
        /// A plain list that the document neither fills nor links to its text, unlike DevExpress,
        /// whose Hyperlinks collection holds the hyperlink fields in the document.
        /// </summary>
        public List<Hyperlink> Hyperlinks { get; } = new List<Hyperlink>();

        public DocumentPosition CreatePosition(int pos)
        {
            var p = new DocumentPosition(Math.Max(0, Math.Min(pos, T.Length)));
            ps.RemoveAll(w => !w.TryGetTarget(out _));
            ps.Add(new WeakReference<DocumentPosition>(p));
            return p;
        }
        public DocumentRange CreateRange(int start, int length) => new DocumentRange(this, CreatePosition(start), CreatePosition(start + length));
        public DocumentRange CreateRange(DocumentPosition start, int length) => CreateRange(start.P, length);
        public string GetText(DocumentRange range) => Sub(range).Replace("\n", "\r\n");
        string Sub(DocumentRange r) { string t = T; int s = Math.Min(r.Start.P, t.Length); return t.Substring(s, Math.Max(0, Math.Min(r.Length, t.Length - s))); }

        internal void SetText(string s) { ps.Clear(); R.Clear(); R.Text = (s ?? "").Replace("\r\n", "\n"); }
        internal void SetRtf(string s)
        {
            ps.Clear(); R.Clear();
            if (s != null && s.TrimStart().StartsWith(@"{\rtf")) try { R.Rtf = s; return; } catch (Exception) { }
            R.Text = (s ?? "").Replace("\r\n", "\n");
        }

        /// <summary>Replaces n characters at p with s, keeping the font of the replaced text.</summary>
        internal void Edit(int p, int n, string s)
        {
            s = (s ?? "").Replace("\r\n", "\n");
            Font f = null; Color c = Color.Empty;
            if (n > 0 && s.Length > 0) { R.Select(p, 1); f = R.SelectionFont; c = R.SelectionColor; }
            R.Select(p, n);
            R.SelectedText = s;
            if (f != null) { R.Select(p, s.Length); R.SelectionFont = f; R.SelectionColor = c; }
            int d = s.Length - n;
            foreach (var w in ps)
                if (w.TryGetTarget(out var q) && q.P > p) q.P = q.P >= p + n ? q.P + d : p;
        }

        public void Delete(DocumentRange range) => Edit(range.Start.P, range.Length, "");
        public void Replace(DocumentRange range, string text) => Edit(range.Start.P, range.Length, text);
        internal DocumentRange InsertText(DocumentPosition pos, string text)
        {
            int p = pos.P; Edit(p, 0, text);
            return CreateRange(p, (text ?? "").Replace("\r\n", "\n").Length);
        }

        public DocumentRange[] FindAll(Regex regex) => FindAll(regex, Range);
        public DocumentRange[] FindAll(Regex regex, DocumentRange range)
        {
            int s = range.Start.P;
            return regex.Matches(Sub(range)).Cast<Match>().Select(m => CreateRange(s + m.Index, m.Length)).ToArray();
        }

        /// <summary>Replaces every match with the text given (taken literally); returns the count.</summary>
        public int ReplaceAll(Regex regex, string replaceWith) => ReplaceAll(regex, replaceWith, Range);
        public int ReplaceAll(Regex regex, string replaceWith, DocumentRange range)
        {
            int s = range.Start.P;
            var ms = regex.Matches(Sub(range)).Cast<Match>().Where(m => m.Length > 0).ToList();
            for (int i = ms.Count - 1; i >= 0; i--) Edit(s + ms[i].Index, ms[i].Length, replaceWith);
            return ms.Count;
        }

        /// <summary>Copies the text of a range (of any document) with its fonts and colours to pos.</summary>
        public DocumentRange InsertDocumentContent(DocumentPosition pos, DocumentRange range)
        {
            List<Run> runs = range.Doc.Runs(range.Start.P, range.Length);
            int p = pos.P, at = p;
            foreach (Run r in runs)
            {
                string s = r.S.ToString();
                Edit(at, 0, s);
                R.Select(at, s.Length); R.SelectionFont = r.F; R.SelectionColor = r.C;
                at += s.Length;
            }
            return CreateRange(p, at - p);
        }
        public DocumentRange AppendDocumentContent(DocumentRange range) => InsertDocumentContent(CreatePosition(T.Length), range);

        public CharacterProperties BeginUpdateCharacters(DocumentRange range) => new CharacterProperties { R = range };
        public void EndUpdateCharacters(CharacterProperties cp)
        {
            int at = cp.R.Start.P;
            foreach (Run r in Runs(at, cp.R.Length))
            {
                R.Select(at, r.S.Length);
                FontStyle st = r.F.Style;
                if (cp.Bold.HasValue) st = cp.Bold.Value ? st | FontStyle.Bold : st & ~FontStyle.Bold;
                if (cp.Italic.HasValue) st = cp.Italic.Value ? st | FontStyle.Italic : st & ~FontStyle.Italic;
                // A double underline is drawn as a single one here, since a WinForms font has only
                // one underline style, unlike DevExpress, which keeps the underline type.
                if (cp.Underline.HasValue) st = cp.Underline.Value != UnderlineType.None ? st | FontStyle.Underline : st & ~FontStyle.Underline;
                R.SelectionFont = new Font(r.F.FontFamily.Name, cp.FontSize ?? r.F.SizeInPoints, st);
                if (cp.ForeColor.HasValue) R.SelectionColor = cp.ForeColor.Value;
                at += r.S.Length;
            }
        }

        public ParagraphProperties BeginUpdateParagraphs(DocumentRange range) => new ParagraphProperties { R = range };
        public void EndUpdateParagraphs(ParagraphProperties pp)
        {
            if (!pp.Alignment.HasValue) return;
            R.Select(pp.R.Start.P, pp.R.Length);
            // Justify falls back to Left in this stub, unlike DevExpress, which justifies the
            // paragraph.
            R.SelectionAlignment = pp.Alignment == ParagraphAlignment.Center ? HorizontalAlignment.Center : pp.Alignment == ParagraphAlignment.Right ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }

        /// <summary>The characters from s on, n of them, grouped by font and colour.</summary>
        internal List<Run> Runs(int s, int n)
        {
            string t = T;
            var l = new List<Run>();
            int e = Math.Min(t.Length, s + n), ss = R.SelectionStart, sl = R.SelectionLength;
            for (int i = Math.Max(0, s); i < e; i++)
            {
                R.Select(i, 1);
                Font f = R.SelectionFont ?? R.Font; Color c = R.SelectionColor.A == 0 ? R.ForeColor : R.SelectionColor; HorizontalAlignment a = HorizontalAlignment.Left;
                try { a = R.SelectionAlignment; } catch (NullReferenceException) { } // Mono, while its window is being made
                Run last = l.Count > 0 ? l[l.Count - 1] : null;
                if (last == null || !last.F.Equals(f) || last.C.ToArgb() != c.ToArgb() || last.A != a) l.Add(last = new Run { F = f, C = c, A = a });
                last.S.Append(t[i]);
            }
            R.Select(ss, sl);
            return l;
        }

        /// <summary>RTF of the whole text, non-ASCII characters as \uN.</summary>
        internal string Rtf()
        {
            List<Run> runs = Runs(0, T.Length);
            var fonts = runs.Select(r => r.F.FontFamily.Name).Distinct().ToList();
            var colors = runs.Select(r => r.C.ToArgb()).Distinct().ToList();
            if (fonts.Count == 0) fonts.Add(R.Font.FontFamily.Name);
            var sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl");
            for (int i = 0; i < fonts.Count; i++) sb.Append(@"{\f").Append(i).Append(@"\fnil ").Append(fonts[i]).Append(";}");
            sb.Append(@"}{\colortbl;");
            foreach (int a in colors) { Color c = Color.FromArgb(a); sb.Append(@"\red").Append(c.R).Append(@"\green").Append(c.G).Append(@"\blue").Append(c.B).Append(';'); }
            sb.Append("}\r\n");
            bool start = true;
            foreach (Run r in runs)
            {
                string[] ls = r.S.ToString().Split('\n');
                for (int i = 0; i < ls.Length; i++)
                {
                    if (i > 0) { sb.Append("\\par\r\n"); start = true; }
                    if (ls[i].Length == 0) continue;
                    if (start) sb.Append(r.A == HorizontalAlignment.Center ? @"\pard\qc " : r.A == HorizontalAlignment.Right ? @"\pard\qr " : @"\pard ");
                    start = false;
                    sb.Append(@"{\f").Append(fonts.IndexOf(r.F.FontFamily.Name)).Append(@"\fs").Append((int)Math.Round(r.F.SizeInPoints * 2))
                      .Append(r.F.Bold ? @"\b" : "").Append(r.F.Italic ? @"\i" : "").Append(r.F.Underline ? @"\ul" : "").Append(r.F.Strikeout ? @"\strike" : "")
                      .Append(@"\cf").Append(colors.IndexOf(r.C.ToArgb()) + 1).Append(' ');
                    foreach (char ch in ls[i])
                        sb.Append(ch == '\t' ? @"\tab " : ch == '\\' || ch == '{' || ch == '}' ? "\\" + ch : ch > 127 ? @"\u" + (short)ch + "?" : ch.ToString());
                    sb.Append('}');
                }
            }
            return sb.Append('}').ToString();
        }

        internal string Html()
        {
            var sb = new StringBuilder("<html><body>\r\n");
            bool open = false;
            foreach (Run r in Runs(0, T.Length))
            {
                string[] ls = r.S.ToString().Split('\n');
                for (int i = 0; i < ls.Length; i++)
                {
                    if (i > 0) { sb.Append(open ? "</p>\r\n" : "<p style=\"margin:0\">&nbsp;</p>\r\n"); open = false; }
                    if (ls[i].Length == 0) continue;
                    if (!open) sb.Append("<p style=\"margin:0;text-align:").Append(r.A == HorizontalAlignment.Center ? "center" : r.A == HorizontalAlignment.Right ? "right" : "left").Append("\">");
                    open = true;
                    sb.Append("<span style=\"font-family:'").Append(r.F.FontFamily.Name).Append("';font-size:").Append(r.F.SizeInPoints.ToString(System.Globalization.CultureInfo.InvariantCulture))
                      .Append("pt;color:#").Append((r.C.ToArgb() & 0xFFFFFF).ToString("X6")).Append("\">")
                      .Append(r.F.Bold ? "<b>" : "").Append(r.F.Italic ? "<i>" : "").Append(r.F.Underline ? "<u>" : "")
                      .Append(WebUtility.HtmlEncode(ls[i]).Replace("\t", "&emsp;"))
                      .Append(r.F.Underline ? "</u>" : "").Append(r.F.Italic ? "</i>" : "").Append(r.F.Bold ? "</b>" : "").Append("</span>");
                }
            }
            return sb.Append(open ? "</p>\r\n" : "").Append("</body></html>").ToString();
        }
    }
}
