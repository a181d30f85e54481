// Stand-in for onlyconnect.HtmlEditor, which no registry here serves: only the members this project calls, on Windows Forms.
// WebBrowser does not work under Mono, so the HTML's text is shown in a read-only RichTextBox; links appear as
// "text (url)", and clicking one raises BeforeNavigate. Loading raises ReadyStateChanged("complete").
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace onlyconnect
{
    public enum EncodingType { ASCII, Unicode, UTF8, UTF16BigEndian, WestEurope, WindowsCurrent }

    public class ReadyStateChangedEventArgs : EventArgs
    {
        public ReadyStateChangedEventArgs(string readyState) { ReadyState = readyState; }
        public string ReadyState { get; }
    }

    public delegate void ReadyStateChangedHandler(object sender, ReadyStateChangedEventArgs e);

    public class BeforeNavigateEventArgs : CancelEventArgs
    {
        public BeforeNavigateEventArgs(string target) { Target = target; }
        public string Target { get; }
    }

    public delegate void BeforeNavigateEventHandler(object s, BeforeNavigateEventArgs e);

    public class ComposeSettings
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font DefaultFont { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>The document's style sheet: body font-family and font-size set the editor's font.</summary>
    public class HtmlStyleSheet
    {
        private readonly HtmlEditor editor;
        internal HtmlStyleSheet(HtmlEditor editor) { this.editor = editor; }

        public void SetCssText(string css)
        {
            Match body = Regex.Match(css, @"body\s*\{([^}]*)\}", RegexOptions.IgnoreCase);
            string rules = body.Success ? body.Groups[1].Value : css;
            Match family = Regex.Match(rules, @"font-family:\s*([^;]+)", RegexOptions.IgnoreCase);
            Match size = Regex.Match(rules, @"font-size:\s*([\d.]+)pt", RegexOptions.IgnoreCase);
            float points = size.Success ? float.Parse(size.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : editor.Font.Size;
            editor.Font = new Font(family.Success ? family.Groups[1].Value.Trim() : editor.Font.FontFamily.Name, points);
        }
    }

    public class HtmlDocument2
    {
        private readonly HtmlEditor editor;
        internal HtmlDocument2(HtmlEditor editor) { this.editor = editor; }
        public HtmlStyleSheet CreateStyleSheet(string url, int index) => new HtmlStyleSheet(editor);
    }

    public class HtmlEditor : RichTextBox
    {
        public HtmlEditor()
        {
            ReadOnly = true;
            DetectUrls = true;
            BorderStyle = BorderStyle.None;
            HtmlDocument2 = new HtmlDocument2(this);
        }

        public event ReadyStateChangedHandler ReadyStateChanged;
        public event BeforeNavigateEventHandler BeforeNavigate;

        public ComposeSettings DefaultComposeSettings { get; } = new ComposeSettings();
        public EncodingType DefaultPreamble { get; set; }
        public EncodingType DocumentEncoding { get; set; }
        public bool IsActivationEnabled { get; set; }
        public bool IsActiveContentEnabled { get; set; }
        public bool IsContextMenuEnabled { get; set; }
        public bool SelectionBullets { get; set; }
        public bool SelectionNumbering { get; set; }
        public Color SelectionForeColor { get; set; }
        public new Color SelectionBackColor { get; set; }
        public new Font SelectionFont { get; set; }
        public new HorizontalAlignment SelectionAlignment { get; set; }
        public HtmlDocument2 HtmlDocument2 { get; }

        /// <summary>The designer's placeholder text is not shown; only a loaded document is.</summary>
        public override string Text { get => base.Text; set { } }

        public void LoadDocument(string html)
        {
            if (DefaultComposeSettings.DefaultFont != null) Font = DefaultComposeSettings.DefaultFont;
            base.Text = ToText(html ?? "");
            ReadyStateChanged?.Invoke(this, new ReadyStateChangedEventArgs("complete"));
        }

        private static string ToText(string html)
        {
            string s = Regex.Replace(html, @"<(script|style|head)[^>]*>.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\s+", " ");
            s = Regex.Replace(s, @"<a\s[^>]*href\s*=\s*[""']?([^""'\s>]+)[""']?[^>]*>(.*?)</a>",
                m => m.Groups[2].Value.Trim() == m.Groups[1].Value ? m.Groups[1].Value : m.Groups[2].Value + " (" + m.Groups[1].Value + ")",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            s = Regex.Replace(s, @"<li[^>]*>", "\n\u2022 ", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</(td|th)>", "\t", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<(br|/p|p|/tr|/h\d|/div|/li|/ul|/table)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            s = WebUtility.HtmlDecode(Regex.Replace(s, @"<[^>]*>", ""));
            s = Regex.Replace(s, @"[ \t]*\n[ \t]*", "\n");
            return Regex.Replace(s, @"\n{3,}", "\n\n").Trim().Replace("\n", Environment.NewLine);
        }

        protected override void OnLinkClicked(LinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            var args = new BeforeNavigateEventArgs(e.LinkText);
            BeforeNavigate?.Invoke(this, args);
            if (!args.Cancel) System.Diagnostics.Process.Start(e.LinkText);
        }
    }
}
