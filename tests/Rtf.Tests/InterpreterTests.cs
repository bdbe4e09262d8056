/*
 * Checks RTF-to-plain-text conversion with the Itenso RTF library, both through the
 * GetPlainTextFromRtf_UsingITENSO string extension and through RtfInterpreterTool with chosen
 * settings. It then drives the table visitor and the visual classes by hand. By default an unknown
 * or duplicated font id throws InvalidDataException, and interpreter settings can let it pass. One
 * test runs conversions on four long-running tasks at once, so that parallel calls must keep their
 * outputs apart.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Itenso.Rtf;
using Itenso.Rtf.Converter.Text;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Model;
using Itenso.Rtf.Support;
using Xunit;

namespace Rtf.Tests
{
    public class InterpreterTests
    {
        private const string Document = @"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss\fcharset0 Arial;}{\f1\fnil\fcharset2 Symbol;}{\f2\fnil\fcharset204 Arial Cyr;}}
{\colortbl ;\red255\green0\blue0;}
{\*\generator Riched20 10.0;}\viewkind4\uc1
\pard\qc\b Title\b0\par
\pard caf\'e9 \u8364? na\'efve\line second\tab line\par
{\pntext\f1\'b7\tab}{\*\pn\pnlvlblt\pnf1\pnindent0{\pntxtb\'b7}}\fi-360\li720 item one\par
\pard\bullet  item two\par
\f2\'cf\'f0\'e8\'e2\'e5\'f2\f0\par
{\pict\wmetafile8\picw100\pich100 0102030405}\par
\trowd\cellx1000\cellx2000\intbl A\cell B\cell\row\pard
after \{braces\} and \\backslash\emdash end\par
}";

        /// <summary>
        /// Runs the interpreter with the given settings straight into a plain-text converter, so
        /// its output keeps the trailing line break that the extension drops: x plus CRLF below,
        /// against other with no break above. ASCII encoding is enough only because the RTF passed
        /// here is all 7-bit.
        /// </summary>
        private static string Interpret(IRtfInterpreterSettings settings, string rtf)
        {
            RtfTextConverter converter = new RtfTextConverter(new RtfTextConvertSettings());
            RtfInterpreterTool.Interpret(settings, new MemoryStream(Encoding.ASCII.GetBytes(rtf)), converter);
            return converter.PlainText;
        }

        [Fact]
        public void PlainTextFromRtfUsingTheInterpreter()
        {
            // The picture gives an empty line and each \cell a tab, so the table row reads A, tab,
            // B, tab. The document's final \par leaves no trailing line break in the extension's
            // result.
            string expected = string.Join("\r\n", "Title", "café € naïve", "second\tline", "·\titem one", "- item two",
                "Привет", "", "A\tB\t", "after {braces} and \\backslash—end");
            Assert.Equal(expected, Document.GetPlainTextFromRtf_UsingITENSO());
            Assert.Equal("other", @"{\rtf1 other\par}".GetPlainTextFromRtf_UsingITENSO());
            // Threads of their own, so that conversions overlap even while other tests take the pool.
            Task.WaitAll(Enumerable.Range(0, 4).Select(thread => Task.Factory.StartNew(() =>
            {
                for (int i = 0; i < 20; i++)
                {
                    // Each thread and iteration has its own line text, so output mixed between
                    // parallel conversions fails the comparison.
                    string[] lines = Enumerable.Repeat("line " + thread + "." + i, 1000).ToArray();
                    Assert.Equal(string.Join("\r\n", lines), (@"{\rtf1 " + string.Join(@"\par ", lines) + @"\par}").GetPlainTextFromRtf_UsingITENSO());
                }
            }, TaskCreationOptions.LongRunning)).ToArray());
        }

        [Fact]
        public void FontSettingsDecideOverUnknownAndDuplicatedFonts()
        {
            // \f3 is not in the font table: the extension throws, while IgnoreUnknownFonts lets
            // the text through.
            string unknown = @"{\rtf1{\fonttbl{\f0 Arial;}}\f3 x\par}";
            Assert.Throws<InvalidDataException>(() => unknown.GetPlainTextFromRtf_UsingITENSO());
            Assert.Equal("x\r\n", Interpret(new RtfInterpreterSettings { IgnoreUnknownFonts = true }, unknown));

            // Two fonts share id 0; with no \par, the result when duplicates are ignored is just
            // y.
            string duplicated = @"{\rtf1{\fonttbl{\f0 Arial;}{\f0 Times;}}\f0 y}";
            Assert.Throws<InvalidDataException>(() => Interpret(new RtfInterpreterSettings(), duplicated));
            Assert.Equal("y", Interpret(new RtfInterpreterSettings { IgnoreDuplicatedFonts = true }, duplicated));
        }

        [Fact]
        public void InputThatIsNotRtfThrows()
        {
            Assert.Throws<InvalidDataException>(() => "plain words".GetPlainTextFromRtf_UsingITENSO());
        }

        private static RtfTableRowDef Row(bool isLastRow, params int[] rightBounds)
        {
            return new RtfTableRowDef
            {
                IsLastRow = isLastRow,
                CellDefs = rightBounds.Select(bound => (IRtfTableCellDef)new RtfTableCellDef { RightBound = bound }).ToList()
            };
        }

        [Fact]
        public void TableVisitorGathersRowsAndRepairsOpenTables()
        {
            RtfInterpreterTableVisitor visitor = new RtfInterpreterTableVisitor();
            // The second row is marked last, so rows one and two form the first table. Its
            // boundaries merge {1000, 2000} and {1500, 2000} into 1000, 1500, 2000. The third row
            // opens a table that only EnsureEndTable closes.
            foreach (RtfTableRowDef row in new[] { Row(false, 1000, 2000), Row(true, 1500, 2000), Row(false, 500) })
            {
                visitor.OnTableRowDef();
                visitor.OnVisual(new RtfVisualText("cell", new RtfTextFormat(RtfTextAlignment.Left, true)));
                visitor.OnTableCellEnd();
                visitor.OnTableRowEnd(row);
            }
            visitor.EnsureEndTable();

            Assert.Equal(2, visitor.TableData.Count);
            Assert.Equal(2, visitor.TableData[0].TableRowDefs.Count);
            Assert.Equal(new[] { 1000, 1500, 2000 }, visitor.TableData[0].CellRightBoundary);
            Assert.Single(visitor.TableData[1].TableRowDefs);
            Assert.Equal(new[] { 500 }, visitor.TableData[1].CellRightBoundary);

            // A cell end with no row definition stores nothing until EnsureEndTable closes the
            // open table as one entry.
            RtfInterpreterTableVisitor repaired = new RtfInterpreterTableVisitor();
            repaired.OnTableCellEnd();
            Assert.Empty(repaired.TableData);
            repaired.EnsureEndTable();
            Assert.Single(repaired.TableData);
        }

        /// <summary>
        /// Records which visit method a visual dispatched to.
        /// </summary>
        private sealed class KindRecorder : IRtfVisualVisitor
        {
            public string Visited;
            public void VisitText(IRtfVisualText visualText) => Visited = "text";
            public void VisitBreak(IRtfVisualBreak visualBreak) => Visited = "break";
            public void VisitSpecial(IRtfVisualSpecialChar visualSpecialChar) => Visited = "special";
            public void VisitImagePlaceholder(IRtfVisualImagePlaceholder visualImagePlaceholder) => Visited = "image";
        }

        [Fact]
        public void VisualsDispatchAndCompareByValue()
        {
            KindRecorder recorder = new KindRecorder();
            new RtfVisualImagePlaceholder(RtfTextAlignment.Left, false).Visit(recorder);
            Assert.Equal("image", recorder.Visited);

            // Visuals compare by text and format: two equal values built separately match and hash
            // alike, while a change in alignment or text breaks equality.
            RtfVisualText text = new RtfVisualText("x", new RtfTextFormat(RtfTextAlignment.Center, false));
            RtfVisualText same = new RtfVisualText("x", new RtfTextFormat(RtfTextAlignment.Center, false));
            Assert.Equal(text, same);
            Assert.Equal(text.GetHashCode(), same.GetHashCode());
            Assert.NotEqual(text, new RtfVisualText("x", new RtfTextFormat(RtfTextAlignment.Right, false)));
            Assert.NotEqual(text, new RtfVisualText("y", new RtfTextFormat(RtfTextAlignment.Center, false)));
        }
    }
}
