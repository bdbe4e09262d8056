/*
 * Converts text between plain, RTF and HTML by loading it into a non-visual rich edit document
 * server and reading it back in the target form. It can also extract plain text from RTF with the
 * Itenso interpreter and one shared converter. The public extension methods each pass a null
 * server to GetFormattedText, which creates one that the caller then disposes.
 * GetFormattedText_UsingCache instead reuses one static server under a lock and empties it before
 * each use, and ClearRichEditCache disposes that server. The static constructor runs before any of
 * these methods.
 */
namespace Itenso.Rtf.Converter.Text {
    using Itenso.Rtf.Interpreter;
    using Itenso.Rtf.Support;
    using DevExpress.XtraRichEdit;
    using DevExpress.XtraRichEdit.API.Native;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Text;

    public static class RtfTextConverterExtensions {
        #region Constants and Fields

        /// <summary>
        /// Bullet text forced onto the interpreter's settings, so list bullets come out as "-" in
        /// the extracted plain text.
        /// </summary>
        private const string BulletSubstitution = "-";

        /// <summary>
        /// The server that GetFormattedText_UsingCache reuses. InitOrDisposeCache creates it on
        /// first use and sets it to null on disposal, always under LockCache.
        /// </summary>
        private static RichEditDocumentServer non_VisualRichEditControl_cache;
        private static RtfTextConvertSettings textConvertSettings = new RtfTextConvertSettings();
        /// <summary>
        /// Built once from textConvertSettings and reused by every interpreter call. Callers lock
        /// on this instance while interpreting and reading PlainText.
        /// </summary>
        private static RtfTextConverter textConverter = new RtfTextConverter(textConvertSettings);

        /// <summary>
        /// Lock object for the cache. The cache methods nest locks on it, which works because a
        /// thread can re-enter a monitor it already holds.
        /// </summary>
        private static string LockCache = "1";

        #endregion

        /// <summary>
        /// Every conversion runs after the runtime set-up, which registers the code pages that
        /// the document server's RTF reader needs.
        /// </summary>
        static RtfTextConverterExtensions() {
            RichEditRuntimeCompatibility.EnsureConfigured();
        }

        #region Public Methods and Operators

        /// <summary>
        /// Returns null for null or blank input. Otherwise it returns the RTF produced by a
        /// temporary server.
        /// </summary>
        public static string GetRtfFromPlainText(this string plainText) {
            string outputRTF_Value = null;
            if (!string.IsNullOrWhiteSpace(plainText)) {
                RichEditDocumentServer non_VisualRichEditControl = null;
                // Passing a null server makes GetFormattedText create one and hand it back through
                // ref, so this method owns it and disposes it below.
                outputRTF_Value = GetFormattedText(TypeOfText.PLAIN_TEXT, TypeOfText.RTF, plainText, ref non_VisualRichEditControl);

                if (non_VisualRichEditControl != null) {
                    non_VisualRichEditControl.Dispose();
                    non_VisualRichEditControl = null;
                }
            }
            return outputRTF_Value;
        }

        public static string GetRtfFromHTML(this string htmlText) {
            string outputRTF_Value = null;
            if (!string.IsNullOrWhiteSpace(htmlText)) {
                RichEditDocumentServer non_VisualRichEditControl = null;
                outputRTF_Value = GetFormattedText(TypeOfText.HTML, TypeOfText.RTF, htmlText, ref non_VisualRichEditControl);

                if (non_VisualRichEditControl != null) {
                    non_VisualRichEditControl.Dispose();
                    non_VisualRichEditControl = null;
                }
            }
            return outputRTF_Value;
        }

        /// <summary>
        /// Marks specified words in RTF using specified format
        /// </summary>
        /// <param name="positions"> L.R. means left, right positions of the words to be marked</param>
        /// <param name="color"> Color of words to be marked</param>
        /// <param name="bold"> to be marked in bold</param>
        public static string MarkWordsInRTF(string plainText, IEnumerable<Tuple<int, int>> positions, Color color, bool bold) {
            string markedTextRTF = string.Empty;

            if (!string.IsNullOrWhiteSpace(plainText) && positions != null) {
                using RichEditDocumentServer richEdit = new RichEditDocumentServer();
                richEdit.Text = plainText;

                foreach (Tuple<int, int> item in positions) {
                    if (item.Item2 > item.Item1) {
                        // The length is Item2 - Item1. For example, (4, 9) styles the 5 characters
                        // at offsets 4 to 8.
                        DocumentRange range = richEdit.Document.CreateRange(richEdit.Document.CreatePosition(item.Item1), item.Item2 - item.Item1);

                        if (range != null) {
                            // BeginUpdateCharacters and EndUpdateCharacters form a pair. The
                            // colour and bold values are set between them and applied to the range
                            // on EndUpdateCharacters.
                            CharacterProperties charProp = richEdit.Document.BeginUpdateCharacters(range);
                            charProp.ForeColor = color;
                            charProp.Bold = bold;
                            richEdit.Document.EndUpdateCharacters(charProp);
                        }
                    }
                }
                // Read only after every range is formatted, so the RTF carries all the marks.
                markedTextRTF = richEdit.RtfText;
            }
            return markedTextRTF;
        }

        /// <summary>
        /// Unlike the server-based methods, this one has no blank-input check and passes whatever
        /// rtf holds to the interpreter.
        /// </summary>
        public static string GetPlainTextFromRtf_UsingITENSO(this string rtf) {
            string outputPlainText_Value = null;

            RtfInterpreterListenerFileLogger rtfInterpreterLogger = null;

            // The bullet text is assigned only when it differs from the substitution.
            if (String.Compare(textConvertSettings.BulletText, BulletSubstitution) != 0) {
                textConvertSettings.BulletText = BulletSubstitution;
            }
            MemoryStream stream = null;
            StreamWriter streamWriter = null;
            try {
                // The writer comes back through ref so that the finally block can dispose it along
                // with the stream.
                stream = StringToStream(rtf, Encoding.Default, ref streamWriter);
                // A null logger is passed, so interpretation runs without file logging; the plain
                // text is read back from the shared converter, which one call at a time holds.
                lock (textConverter) {
                    RtfInterpreterTool.Interpret(stream, rtfInterpreterLogger, textConverter);
                    outputPlainText_Value = textConverter.PlainText;
                }
                // TrimEnd removes all trailing whitespace, not just the final CRLF. For example,
                // "abc \r\n" becomes "abc".
                if (!string.IsNullOrWhiteSpace(outputPlainText_Value) && outputPlainText_Value.EndsWith("\r\n")) {
                    outputPlainText_Value = outputPlainText_Value.TrimEnd();
                }
            }
            finally {
                if (stream != null) {
                    stream.Dispose();
                    stream = null;
                }
                if (streamWriter != null) {
                    streamWriter.Dispose();
                    streamWriter = null;
                }
            }

            return outputPlainText_Value;
        }

        /// <summary>
        /// Same pattern as GetRtfFromPlainText, but loads RTF and reads plain text. It returns null
        /// for blank input.
        /// </summary>
        public static string GetPlainTextFromRtf(this string rtf) {
            string outputPlainText_Value = null;
            if (!string.IsNullOrWhiteSpace(rtf)) {
                RichEditDocumentServer non_VisualRichEditControl = null;
                outputPlainText_Value = GetFormattedText(TypeOfText.RTF, TypeOfText.PLAIN_TEXT, rtf, ref non_VisualRichEditControl);

                if (non_VisualRichEditControl != null) {
                    non_VisualRichEditControl.Dispose();
                    non_VisualRichEditControl = null;
                }
            }
            return outputPlainText_Value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The writer is flushed so that every byte reaches the stream. The position is then
        /// rewound to 0, because otherwise a reader would start at the end and find nothing.
        /// </summary>
        private static MemoryStream StringToStream(string input, Encoding enc, ref StreamWriter streamWriter) {
            var stream = new MemoryStream();
            streamWriter = new StreamWriter(stream, enc);
            streamWriter.Write(input);
            streamWriter.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// All calls share one cached control, which is cleared before each conversion instead of
        /// being recreated. A conversion holds the cache's lock until it is done.
        /// </summary>
        public static string GetFormattedText_UsingCache(TypeOfText inputFormat, TypeOfText outputFormat, string input, string fontName = null) {
            // Preparing the cache and converting happen under one lock, so another thread cannot
            // empty or dispose the shared server partway through a conversion.
            lock (LockCache) {
                InitOrDisposeCache(false);
                // The static field is passed by ref. If it were null here, GetFormattedText would
                // create a server and store it in the field.
                return GetFormattedText(inputFormat, outputFormat, input, ref non_VisualRichEditControl_cache, fontName);
            }
        }

        /// <summary>
        /// Disposes the shared server. The next cached conversion creates a new one.
        /// </summary>
        public static void ClearRichEditCache() {
            InitOrDisposeCache(true);
        }

        private static void InitOrDisposeCache(bool dispose) {
            lock (LockCache) {
                if (dispose) {  //cleanup
                    if (non_VisualRichEditControl_cache != null) {
                        non_VisualRichEditControl_cache.Dispose();
                        non_VisualRichEditControl_cache = null;
                    }
                }
                else { //init/reset
                    // Creates the server on first use, and otherwise empties the one already
                    // there.
                    if (non_VisualRichEditControl_cache == null) {
                        non_VisualRichEditControl_cache = new RichEditDocumentServer();
                    }
                    else {
                        non_VisualRichEditControl_cache.Text = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string, not null, for blank input. A null server is created and stored
        /// through ref for the caller to dispose, and an existing one is emptied first. The input
        /// format picks which property receives the text, and the output format picks which one is
        /// read. A format not handled by the switches leaves output empty.
        /// </summary>
        public static string GetFormattedText(TypeOfText inputFormat, TypeOfText outputFormat, string input, ref RichEditDocumentServer non_VisualRichEditControl, string fontName = null) {
            string output = string.Empty;
            if (!string.IsNullOrWhiteSpace(input)) {
                if (non_VisualRichEditControl == null) {
                    non_VisualRichEditControl = new RichEditDocumentServer();
                }
                else {
                    non_VisualRichEditControl.Text = string.Empty;
                }
                //INPUT
                switch (inputFormat) {
                    case TypeOfText.HTML: {
                            non_VisualRichEditControl.HtmlText = input;
                            // The font is applied after the HTML is loaded, as the document's
                            // default character font.
                            if (!string.IsNullOrWhiteSpace(fontName)) {
                                non_VisualRichEditControl.Document.DefaultCharacterProperties.FontName = fontName;
                            }
                            break;
                        }
                    case TypeOfText.PLAIN_TEXT: {
                            non_VisualRichEditControl.Text = input;
                            break;
                        }
                    case TypeOfText.RTF: {
                            non_VisualRichEditControl.RtfText = input;
                            break;
                        }
                }
                //OUTPUT
                switch (outputFormat) {
                    case TypeOfText.HTML: {
                            // For HTML output, the font is set just before HtmlText is read, so it
                            // affects the markup that is produced.
                            if (!string.IsNullOrWhiteSpace(fontName)) {
                                non_VisualRichEditControl.Document.DefaultCharacterProperties.FontName = fontName;
                            }
                            output = non_VisualRichEditControl.HtmlText;
                            break;
                        }
                    case TypeOfText.PLAIN_TEXT: {
                            output = non_VisualRichEditControl.Text;
                            break;
                        }
                    case TypeOfText.RTF: {
                            output = non_VisualRichEditControl.RtfText;
                            break;
                        }
                }
            }
            return output;
        }

        /// <summary>
        /// Returns false for blank input. Otherwise the result is the flag left after RtfText is
        /// assigned: true unless the invalid-format handler ran and cleared it.
        /// </summary>
        public static bool IsRTF(this string textToCheckFormat) {
            bool isRTF = false;
            if (!string.IsNullOrWhiteSpace(textToCheckFormat)) {
                using RichEditDocumentServer richEdit = new RichEditDocumentServer();
                //DOT NOT REMOVE THIS DELEGATE METHOD INVOCATION IS USED TO CHECK RTF OR NOT.
                richEdit.InvalidFormatException += (object sender, RichEditInvalidFormatExceptionEventArgs e) => {
                    Non_VisualRichEditControl_InvalidFormatException(sender, e, ref isRTF);
                };

                // The flag must be set to true before the load, so that an invalid-format event
                // during the assignment can turn it back to false.
                isRTF = true;
                richEdit.RtfText = textToCheckFormat;
            }
            return isRTF;
        }

        /// <summary>
        /// Ignores sender and args and only clears the caller's flag.
        /// </summary>
        private static void Non_VisualRichEditControl_InvalidFormatException(object sender, RichEditInvalidFormatExceptionEventArgs e, ref bool isRTF) {
            isRTF = false;
        }

        #endregion

    }
    /// <summary>
    /// Selects which server property GetFormattedText writes the input to and reads the output
    /// from.
    /// </summary>
    public enum TypeOfText {
        PLAIN_TEXT,
        RTF,
        HTML
    }
}
