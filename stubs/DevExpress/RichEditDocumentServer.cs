// Stand-in for DevExpress's RichEdit document server, not the real library: it loads and saves
// its document as plain text, HTML (read with HtmlAgilityPack) and RTF (read with RtfPipe).
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;
using HtmlAgilityPack;

namespace DevExpress.XtraRichEdit
{
    /// <summary>
    /// This stub's event arguments are empty, unlike DevExpress's
    /// RichEditInvalidFormatExceptionEventArgs, which carries the exception that the failed load
    /// raised.
    /// </summary>
    public class RichEditInvalidFormatExceptionEventArgs : EventArgs
    {
    }

    public class RichEditDocumentServer : IDisposable
    {
        private static readonly string[] BlockElements = { "p", "div", "li", "h1", "h2", "h3", "h4", "h5", "h6" };
        // a line break is owed before the next text, since a block element began or ended
        private bool breakPending;

        public event EventHandler<RichEditInvalidFormatExceptionEventArgs> InvalidFormatException;

        public Document Document { get; } = new Document();

        public string Text
        {
            get { return Document.Text.ToString(); }
            set
            {
                Document.Clear();
                Document.Append(value ?? string.Empty, false, Color.Empty);
            }
        }

        public string RtfText
        {
            get { return WriteRtf(); }
            set
            {
                // RTF here is read only through RtfPipe's HTML and the HTML import below, so it
                // keeps no formatting beyond what that import keeps. DevExpress instead reads RTF
                // with its own importer and keeps fonts, sizes, paragraphs and other formatting.
                string html = null;
                if (value != null && value.StartsWith(@"{\rtf", StringComparison.Ordinal))
                {
                    try
                    {
                        html = RtfPipe.Rtf.ToHtml(value);
                    }
                    catch (Exception)
                    {
                        // RtfPipe rejects the content: reported below as an invalid format
                    }
                }
                if (html == null)
                {
                    Document.Clear();
                    InvalidFormatException?.Invoke(this, new RichEditInvalidFormatExceptionEventArgs());
                    return;
                }
                HtmlText = html;
            }
        }

        public string HtmlText
        {
            get { return WriteHtml(); }
            // DevExpress's HTML import keeps italics, fonts, sizes and much other formatting; this
            // stub keeps only text, line breaks, tabs, bold and six-digit hex colours.
            set
            {
                Document.Clear();
                breakPending = false;
                HtmlDocument html = new HtmlDocument();
                html.LoadHtml(value ?? string.Empty);
                ReadHtml(html.DocumentNode, false, Color.Empty);
            }
        }

        public void Dispose()
        {
            Document.Clear();
        }

        private void ReadHtml(HtmlNode node, bool bold, Color foreColor)
        {
            foreach (HtmlNode child in node.ChildNodes)
            {
                if (child is HtmlTextNode textNode)
                {
                    AppendHtmlText(Regex.Replace(HtmlEntity.DeEntitize(textNode.Text), @"\s+", " "), bold, foreColor);
                    continue;
                }
                if (child.NodeType != HtmlNodeType.Element || child.Name is "head" or "script" or "style")
                {
                    continue;
                }
                string style = child.GetAttributeValue("style", string.Empty);
                if (child.Name == "br")
                {
                    AppendHtmlText("\r\n", bold, foreColor);
                    continue;
                }
                if (child.Name == "span" && !child.HasChildNodes && style.Contains("inline-block"))
                {
                    AppendHtmlText("\t", bold, foreColor); // how RtfPipe writes a tab
                    continue;
                }
                bool block = BlockElements.Contains(child.Name);
                breakPending |= block;
                Match color = Regex.Match(style, @"(?<![\w-])color\s*:\s*(#[0-9a-fA-F]{6})");
                ReadHtml(child,
                    bold || child.Name is "b" or "strong" || Regex.IsMatch(style, @"font-weight\s*:\s*bold"),
                    color.Success ? ColorTranslator.FromHtml(color.Groups[1].Value) : foreColor);
                breakPending |= block;
            }
        }

        private void AppendHtmlText(string text, bool bold, Color foreColor)
        {
            StringBuilder document = Document.Text;
            bool lineStart = document.Length == 0 || document[document.Length - 1] == '\n';
            if (breakPending || lineStart)
            {
                // white space between blocks and at the start of a line is dropped
                text = text.TrimStart(' ');
                if (text.Length == 0)
                {
                    return;
                }
            }
            if (breakPending && !lineStart)
            {
                Document.Append("\r\n", false, Color.Empty);
            }
            breakPending = false;
            Document.Append(text, bold, foreColor);
        }

        // Splits the document into runs of the same bold flag and colour; the action gets each
        // run's start and length.
        private void ForEachRun(Action<int, int> action)
        {
            for (int start = 0, end; start < Document.Text.Length; start = end)
            {
                for (end = start + 1; end < Document.Text.Length && Document.Bold[end] == Document.Bold[start] &&
                    Document.ForeColors[end].ToArgb() == Document.ForeColors[start].ToArgb(); end++)
                {
                }
                action(start, end - start);
            }
        }

        private string WriteHtml()
        {
            StringBuilder html = new StringBuilder("<html><body style=\"font-family:" +
                WebUtility.HtmlEncode(Document.DefaultCharacterProperties.FontName) + "\">");
            ForEachRun((start, length) =>
            {
                string run = WebUtility.HtmlEncode(Document.Text.ToString(start, length)).Replace("\r\n", "<br>");
                Color color = Document.ForeColors[start];
                if (!color.IsEmpty)
                {
                    run = $"<span style=\"color:#{color.R:X2}{color.G:X2}{color.B:X2}\">{run}</span>";
                }
                html.Append(Document.Bold[start] ? "<b>" + run + "</b>" : run);
            });
            return html.Append("</body></html>").ToString();
        }

        /// <summary>
        /// The RTF written here carries only the default font, bold and colours, unlike DevExpress,
        /// which writes the document's full formatting.
        /// </summary>
        private string WriteRtf()
        {
            int[] colors = Document.ForeColors.Where(color => !color.IsEmpty).Select(color => color.ToArgb()).Distinct().ToArray();
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0 " +
                Document.DefaultCharacterProperties.FontName + ";}}");
            if (colors.Length > 0)
            {
                rtf.Append(@"{\colortbl ;");
                foreach (Color color in colors.Select(Color.FromArgb))
                {
                    rtf.Append($@"\red{color.R}\green{color.G}\blue{color.B};");
                }
                rtf.Append('}');
            }
            rtf.Append(@"\f0 ");
            bool bold = false;
            int colorIndex = 0;
            ForEachRun((start, length) =>
            {
                // only what changes from the run before is written
                Color color = Document.ForeColors[start];
                int runColorIndex = color.IsEmpty ? 0 : Array.IndexOf(colors, color.ToArgb()) + 1;
                string controls = (Document.Bold[start] == bold ? string.Empty : Document.Bold[start] ? @"\b" : @"\b0") +
                    (runColorIndex == colorIndex ? string.Empty : @"\cf" + runColorIndex);
                rtf.Append(controls.Length > 0 ? controls + " " : string.Empty);
                bold = Document.Bold[start];
                colorIndex = runColorIndex;
                foreach (char c in Document.Text.ToString(start, length))
                {
                    rtf.Append(c switch
                    {
                        '\r' => string.Empty,
                        '\n' => @"\par ",
                        '\t' => @"\tab ",
                        '\\' or '{' or '}' => @"\" + c,
                        > '\x7f' => @"\u" + (short)c + "?",
                        _ => c.ToString()
                    });
                }
            });
            return rtf.Append('}').ToString();
        }
    }
}
