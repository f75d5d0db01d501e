using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PrivoTo
{
    /// <summary>
    /// Shows a help page that ships beside the program as plain text: the tags are stripped and
    /// the page's own line breaks kept (WebBrowser does not work under Mono).
    /// </summary>
    public class HtmlHelpForm : Form
    {
        private TextBox textBoxContent;

        /// <param name="path">Page path relative to the program folder, e.g. help/mivoza-format.html.</param>
        public HtmlHelpForm(string title, string path)
        {
            InitializeComponent();
            this.Text = title;

            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            textBoxContent.Text = File.Exists(file) ? HtmlToText(File.ReadAllText(file)) : "Help file not found: " + file;
            textBoxContent.Select(0, 0);
        }

        /// <summary>
        /// Drops the head, removes every tag, decodes the entities, trims the lines and keeps at
        /// most one blank line in a row.
        /// </summary>
        private static string HtmlToText(string html)
        {
            string text = Regex.Replace(html, @"<head>.*?</head>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, @"<[^>]*>", ""));
            string[] lines = text.Replace("\r", "").Split('\n').Select(l => l.Trim()).ToArray();
            string joined = string.Join(Environment.NewLine, lines).Trim();
            return Regex.Replace(joined, "(" + Environment.NewLine + "){3,}", Environment.NewLine + Environment.NewLine);
        }

        private void InitializeComponent()
        {
            this.textBoxContent = new TextBox();
            this.SuspendLayout();
            // 
            // textBoxContent
            // 
            this.textBoxContent.BackColor = SystemColors.Window;
            this.textBoxContent.Dock = DockStyle.Fill;
            this.textBoxContent.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.textBoxContent.Multiline = true;
            this.textBoxContent.Name = "textBoxContent";
            this.textBoxContent.ReadOnly = true;
            this.textBoxContent.ScrollBars = ScrollBars.Vertical;
            this.textBoxContent.WordWrap = true;
            // 
            // HtmlHelpForm
            // 
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.textBoxContent);
            this.MinimizeBox = false;
            this.Name = "HtmlHelpForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
