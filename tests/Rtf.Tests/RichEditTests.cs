/*
 * Checks conversions built on a RichEditDocumentServer: round trips between plain text, HTML and
 * RTF; reuse of the caller's server or of a cached one; marking character ranges in bold colour;
 * telling RTF from other text; and the runtime set-up of code pages and drawing engine. The cached
 * path runs on four long-running tasks that clear the cache while others convert.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DevExpress.XtraRichEdit;
using Itenso.Rtf.Converter.Text;
using Xunit;

namespace Rtf.Tests
{
    public class RichEditTests
    {
        [Fact]
        public void PlainTextRoundTripsThroughRtf()
        {
            // Braces and the line break survive the round trip; text that is only white space
            // gives null rather than RTF.
            string rtf = "Hello {world}\r\nsecond line".GetRtfFromPlainText();
            Assert.Equal("Hello {world}\r\nsecond line", rtf.GetPlainTextFromRtf());
            Assert.Null(" ".GetRtfFromPlainText());
        }

        [Fact]
        public void HtmlBecomesRtfWithItsBoldText()
        {
            string rtf = "<p>Hello <b>bold</b></p><p>x &amp; y</p>".GetRtfFromHTML();
            // Bold is switched on and off only around the bold run, and the space after \b0 ends
            // the control word. Each <p> becomes one line break, with none at the end.
            Assert.Contains(@"Hello \b bold\b0 ", rtf);
            Assert.Equal("Hello bold\r\nx & y", rtf.GetPlainTextFromRtf());
        }

        [Fact]
        public void FormattedTextUsesTheCallersServerOrTheCache()
        {
            string rtf = @"{\rtf1\ansi\ansicpg1252{\fonttbl{\f0 Times;}}\f0 Hello\par}";
            // With a null server, GetFormattedText creates one and hands it back through ref, and
            // the next call reuses that same instance. White-space input gives an empty string.
            RichEditDocumentServer server = null;
            string html = RtfTextConverterExtensions.GetFormattedText(TypeOfText.RTF, TypeOfText.HTML, rtf, ref server, "Arial");
            Assert.Contains("font-family:Arial", html);
            Assert.Contains("Hello", html);

            RichEditDocumentServer first = server;
            RtfTextConverterExtensions.GetFormattedText(TypeOfText.PLAIN_TEXT, TypeOfText.RTF, "again", ref server);
            Assert.Same(first, server);
            Assert.Equal(string.Empty, RtfTextConverterExtensions.GetFormattedText(TypeOfText.RTF, TypeOfText.HTML, " ", ref server));

            Assert.Equal(html, RtfTextConverterExtensions.GetFormattedText_UsingCache(TypeOfText.RTF, TypeOfText.HTML, rtf, "Arial"));
            RtfTextConverterExtensions.ClearRichEditCache();
            Assert.Equal(html, RtfTextConverterExtensions.GetFormattedText_UsingCache(TypeOfText.RTF, TypeOfText.HTML, rtf, "Arial"));

            // Threads of their own, so that conversions and clearing overlap even while other tests take the pool.
            Task.WaitAll(Enumerable.Range(0, 4).Select(thread => Task.Factory.StartNew(() =>
            {
                for (int i = 0; i < 50; i++)
                {
                    // Every tenth round clears the cache while other threads may be converting;
                    // each line is unique, so a result from the wrong conversion fails.
                    if (i % 10 == 0)
                    {
                        RtfTextConverterExtensions.ClearRichEditCache();
                    }
                    string line = "line " + thread + "." + i;
                    Assert.Equal(line, RtfTextConverterExtensions.GetFormattedText_UsingCache(TypeOfText.RTF, TypeOfText.PLAIN_TEXT, @"{\rtf1 " + line + @"\par}"));
                }
            }, TaskCreationOptions.LongRunning)).ToArray());
        }

        [Fact]
        public void MarkedWordsAreBoldAndColouredAndEmptyPairsSkipped()
        {
            // Pairs are a start index and an end index that is not included: (4, 9) covers quick.
            // (10, 10) is empty and (12, 4) ends before it starts, so both are skipped. The two
            // spaces before brown are the control-word delimiter plus the text's own space.
            string rtf = RtfTextConverterExtensions.MarkWordsInRTF("The quick brown fox",
                new[] { Tuple.Create(4, 9), Tuple.Create(10, 10), Tuple.Create(12, 4) }, Color.Red, true);
            Assert.Contains(@"\red255\green0\blue0", rtf);
            Assert.Contains(@"\f0 The \b\cf1 quick\b0\cf0  brown fox}", rtf);
            Assert.Equal(string.Empty, RtfTextConverterExtensions.MarkWordsInRTF("x", null, Color.Red, true));
        }

        [Fact]
        public void IsRtfTellsRtfFromOtherText()
        {
            Assert.True(@"{\rtf1 x}".IsRTF());
            Assert.False("plain".IsRTF());
            Assert.False(" ".IsRTF());
        }

        [Fact]
        public void RuntimeSetUpRegistersCodePagesAndPicksGdiPlus()
        {
            // Code page 1252 is available in .NET Core only once a code-page provider is
            // registered, so this assertion shows that the set-up did so.
            RichEditRuntimeCompatibility.EnsureConfigured();
            Assert.Equal(1252, Encoding.GetEncoding(1252).CodePage);
            Assert.Equal(DevExpress.Drawing.DrawingEngine.GdiPlus, DevExpress.Drawing.Settings.DrawingEngine);
        }
    }
}
