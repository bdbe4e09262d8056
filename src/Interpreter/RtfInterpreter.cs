/*
 * Turns RTF bytes into a sequence of visuals for the listeners. Interpret holds the whole input in
 * memory and walks it: braces push and pop the group State, backslashes go through ReadControl and
 * OnControlWord, and other characters become text. Bytes from \'hh escapes, or of 0x80 and above,
 * wait in pendingBytes until another character arrives, and then DecodeBytes turns them into text
 * with the current font's charset or the document code page. AppendText gathers one run per
 * format, and AddVisual flushes that run before any other visual, so listeners see everything in
 * document order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Itenso.Rtf.Model;

namespace Itenso.Rtf.Interpreter
{

	/// <summary>
	/// Reads RTF from a stream and hands each visual it finds to the listeners, in order. Text is
	/// gathered into one text visual until a break, a special char, a picture or another format
	/// ends it.
	/// </summary>
	internal sealed class RtfInterpreter
	{

		// ----------------------------------------------------------------------
		// where the content of a group goes
		private enum Destination
		{
			/// <summary>
			/// Only content read under this destination becomes text.
			/// </summary>
			Text,
			/// <summary>
			/// Inside \fonttbl, \fN and \fcharset define fonts, and text such as font names is
			/// dropped.
			/// </summary>
			FontTable,
			/// <summary>
			/// Set by \*, \pict and the skipped destinations; everything is dropped until the group
			/// closes, though braces are still counted.
			/// </summary>
			Skip
		} // Destination

		// ----------------------------------------------------------------------
		// the state of a group: copied on '{' and restored on '}'
		private struct State
		{
			public Destination Destination;
			public RtfTextAlignment Alignment;
			public bool InTable;
			/// <summary>
			/// Font id chosen by \fN; -1 means none, which DecodeBytes treats as charset 1.
			/// </summary>
			public int Font;
			public int UnicodeSkip;
			/// <summary>
			/// True inside a \pntext or \listtext group and in the groups nested in it.
			/// </summary>
			public bool ParagraphNumber;
		} // State

		// ----------------------------------------------------------------------
		public RtfInterpreter( IRtfInterpreterSettings settings, IEnumerable<IRtfInterpreterListener> listeners )
		{
			this.settings = settings;
			this.listeners = listeners;
		} // RtfInterpreter

		// ----------------------------------------------------------------------
		public void Interpret( Stream rtfStream )
		{
			MemoryStream buffer = new MemoryStream();
			// The whole input is held in data so the parser can look ahead by index.
			rtfStream.CopyTo( buffer );
			data = buffer.ToArray();
			// Input shorter than five bytes compares fewer characters and so fails too.
			if ( Encoding.ASCII.GetString( data, 0, Math.Min( 5, data.Length ) ) != "{\\rtf" )
			{
				throw new InvalidDataException( "not RTF: the input does not begin with {\\rtf" );
			}

			state = new State { Font = -1, UnicodeSkip = 1 };
			foreach ( IRtfInterpreterListener listener in listeners )
			{
				listener.BeginDocument();
			}
			// position, groups and fonts keep their values from construction; RtfInterpreterTool
			// builds a new interpreter for each call.
			while ( position < data.Length )
			{
				int c = data[ position++ ];
				// A \'hh escape: the two characters after the quote are parsed as hex, so \'e9
				// adds byte 233, and position moves past the quote and both digits.
				if ( c == '\\' && position < data.Length && data[ position ] == '\'' )
				{
					AddByte( Convert.ToInt32( Encoding.ASCII.GetString( data, position + 1, 2 ), 16 ) );
					position += 3;
					continue;
				}
				// Raw bytes of 0x80 or more are gathered the same way as escaped ones.
				if ( c >= 0x80 )
				{
					AddByte( c );
					continue;
				}
				// Any other character ends a byte run, so a multi-byte character spread over
				// several escapes is decoded as a whole before a brace or control word can change
				// the font.
				DecodeBytes();
				if ( c == '{' )
				{
					// A group boundary cancels any fallback characters still to be skipped.
					unicodeSkipCount = 0;
					groups.Push( state );
				}
				else if ( c == '}' )
				{
					unicodeSkipCount = 0;
					// The flag is read before the pop, so the end mark goes out only when the
					// group that set it closes, not a group nested inside it.
					bool paragraphNumber = state.ParagraphNumber;
					state = groups.Pop();
					if ( paragraphNumber && !state.ParagraphNumber )
					{
						AddSpecialChar( RtfVisualSpecialCharKind.ParagraphNumberEnd );
					}
					// Bytes after this brace are never read.
					if ( groups.Count == 0 )
					{
						break; // the document's group is closed
					}
				}
				else if ( c == '\\' )
				{
					ReadControl();
				}
				else if ( c != '\r' && c != '\n' && !SkipUnicodeFallback() )
				{
					AppendText( ( (char)c ).ToString() );
				}
			}
			// Bytes still pending at the end, and the last text run, are sent before EndDocument.
			DecodeBytes();
			FlushText();
			foreach ( IRtfInterpreterListener listener in listeners )
			{
				listener.EndDocument();
			}
		} // Interpret

		// ----------------------------------------------------------------------
		private void ReadControl()
		{
			// The character after the backslash; a non-letter makes a control symbol.
			int c = data[ position++ ];
			if ( !char.IsAsciiLetter( (char)c ) )
			{
				if ( c == '*' )
				{
					// \* marks the current group as an ignorable destination, so its content is
					// skipped.
					state.Destination = Destination.Skip;
				}
				else if ( symbols.TryGetValue( (char)c, out string symbolText ) && !SkipUnicodeFallback() )
				{
					// Only the characters in symbols add text, and a fallback count can swallow
					// them; any other symbol does nothing.
					AppendText( symbolText );
				}
				return;
			}

			// The first letter was already consumed, so the word starts one byte back.
			int start = position - 1;
			while ( position < data.Length && char.IsAsciiLetter( (char)data[ position ] ) )
			{
				position++;
			}
			string word = Encoding.ASCII.GetString( data, start, position - start );
			int numberStart = position;
			if ( position < data.Length && data[ position ] == '-' )
			{
				position++;
			}
			while ( position < data.Length && char.IsAsciiDigit( (char)data[ position ] ) )
			{
				position++;
			}
			// a control word without a number gets 0
			int.TryParse( Encoding.ASCII.GetString( data, numberStart, position - numberStart ), out int parameter );
			if ( position < data.Length && data[ position ] == ' ' )
			{
				position++; // the space ends the control word
			}
			// Words in a skipped group are still read so the parser stays in step, but they have
			// no effect.
			if ( state.Destination != Destination.Skip )
			{
				OnControlWord( word, parameter );
			}
		} // ReadControl

		// ----------------------------------------------------------------------
		private void OnControlWord( string word, int parameter )
		{
			// The switch below still runs after any of these lookups matches; none of their words
			// is also a switch case.
			if ( textWords.TryGetValue( word, out string wordText ) )
			{
				AppendText( wordText );
			}
			else if ( breakWords.TryGetValue( word, out RtfVisualBreakKind breakKind ) )
			{
				// A break takes the format of the state at the moment it is read.
				AddVisual( new RtfVisualBreak( breakKind, state.Alignment, state.InTable ) );
			}
			else if ( alignmentWords.TryGetValue( word, out RtfTextAlignment alignment ) )
			{
				state.Alignment = alignment;
			}
			else if ( skippedDestinations.Contains( word ) )
			{
				// The skip lasts until this group closes, since the restored State carries the
				// previous destination.
				state.Destination = Destination.Skip;
			}
			switch ( word )
			{
				case "fonttbl":
					state.Destination = Destination.FontTable;
					break;
				case "f":
					SelectFont( parameter );
					break;
				case "fcharset":
					// \fcharset applies to the font just defined by \fN; after an ignored
					// duplicate definedFont is -1, so the first charset stays.
					if ( state.Destination == Destination.FontTable && definedFont >= 0 )
					{
						fonts[ definedFont ] = parameter;
					}
					break;
				case "ansicpg":
					// The document code page decodes bytes whose font charset names none.
					codePage = parameter;
					break;
				case "uc":
					state.UnicodeSkip = parameter;
					break;
				case "u":
					AppendText( ( (char)( parameter < 0 ? parameter + 65536 : parameter ) ).ToString() );
					unicodeSkipCount = state.UnicodeSkip;
					break;
				case "intbl":
					state.InTable = true;
					break;
				// \pard starts a fresh paragraph format: Left and out of table.
				case "pard":
					state.Alignment = RtfTextAlignment.Left;
					state.InTable = false;
					break;
				case "bullet":
					AddSpecialChar( RtfVisualSpecialCharKind.Bullet );
					break;
				case "pntext":
				case "listtext":
					// Begin goes out before any number text, and the flag makes the group's
					// closing brace send the End mark.
					AddSpecialChar( RtfVisualSpecialCharKind.ParagraphNumberBegin );
					state.ParagraphNumber = true;
					break;
				case "pict":
					// The placeholder goes out first, then the picture data in the rest of the
					// group is skipped.
					AddVisual( new RtfVisualImagePlaceholder( state.Alignment, state.InTable ) );
					state.Destination = Destination.Skip;
					break;
			}
		} // OnControlWord

		// ----------------------------------------------------------------------
		private void SelectFont( int fontId )
		{
			// Inside the font table \fN defines a font; elsewhere it selects one.
			if ( state.Destination == Destination.FontTable )
			{
				if ( fonts.ContainsKey( fontId ) )
				{
					// A repeated id throws unless IgnoreDuplicatedFonts is set.
					if ( !settings.IgnoreDuplicatedFonts )
					{
						throw new InvalidDataException( "duplicated font id " + fontId );
					}
					definedFont = -1; // the first definition stays
					return;
				}
				fonts.Add( fontId, 1 ); // 1, the default charset, names no code page
				definedFont = fontId;
				return;
			}
			// An unknown id is still selected when IgnoreUnknownFonts is set; having no charset
			// entry, its bytes decode with the document code page.
			if ( !fonts.ContainsKey( fontId ) && !settings.IgnoreUnknownFonts )
			{
				throw new InvalidDataException( "unknown font id " + fontId );
			}
			state.Font = fontId;
		} // SelectFont

		// ----------------------------------------------------------------------
		// the characters after \uN that stand in for readers without Unicode
		private bool SkipUnicodeFallback()
		{
			// Each call uses up one fallback character and returns true while any remain.
			if ( unicodeSkipCount == 0 )
			{
				return false;
			}
			unicodeSkipCount--;
			return true;
		} // SkipUnicodeFallback

		// ----------------------------------------------------------------------
		private void AddByte( int value )
		{
			// A byte counts as one fallback character; bytes outside the text destination are
			// dropped.
			if ( !SkipUnicodeFallback() && state.Destination == Destination.Text )
			{
				pendingBytes.Add( (byte)value );
			}
		} // AddByte

		// ----------------------------------------------------------------------
		// decodes the bytes gathered so far with the code page of the current font or document
		private void DecodeBytes()
		{
			if ( pendingBytes.Count == 0 )
			{
				return;
			}
			// An unselected or unknown font counts as charset 1.
			int charset = fonts.TryGetValue( state.Font, out int fontCharset ) ? fontCharset : 1;
			// Example: charset 204 gives 1251; a charset not listed, 1 among them, gives 0, which
			// falls back to codePage from \ansicpg, 1252 by default.
			int fontCodePage = charset switch
			{
				0 => 1252, 77 => 10000, 128 => 932, 129 => 949, 130 => 1361, 134 => 936, 136 => 950,
				161 => 1253, 162 => 1254, 163 => 1258, 177 => 1255, 178 => 1256, 186 => 1257,
				204 => 1251, 222 => 874, 238 => 1250, 255 => 437, _ => 0
			};
			AppendText( Encoding.GetEncoding( fontCodePage > 0 ? fontCodePage : codePage ).GetString( pendingBytes.ToArray() ) );
			pendingBytes.Clear();
		} // DecodeBytes

		// ----------------------------------------------------------------------
		private void AppendText( string value )
		{
			// Text in the font table or a skipped group, such as font names, is dropped.
			if ( state.Destination != Destination.Text )
			{
				return;
			}
			// A format change ends the run, so each text visual has one format: "ab\qc cd" gives
			// "ab" as Left and "cd" as Center.
			if ( text.Length > 0 && ( textFormat.Alignment != state.Alignment || textFormat.InTable != state.InTable ) )
			{
				FlushText();
			}
			if ( text.Length == 0 )
			{
				// The run's format is taken from the state at its first character.
				textFormat = new RtfTextFormat( state.Alignment, state.InTable );
			}
			text.Append( value );
		} // AppendText

		// ----------------------------------------------------------------------
		private void FlushText()
		{
			// An empty run sends nothing.
			if ( text.Length > 0 )
			{
				Notify( new RtfVisualText( text.ToString(), textFormat ) );
				text.Clear();
			}
		} // FlushText

		// ----------------------------------------------------------------------
		private void AddSpecialChar( RtfVisualSpecialCharKind charKind )
		{
			AddVisual( new RtfVisualSpecialChar( charKind, state.Alignment, state.InTable ) );
		} // AddSpecialChar

		// ----------------------------------------------------------------------
		private void AddVisual( IRtfVisual visual )
		{
			if ( state.Destination == Destination.Text )
			{
				// Flushing first keeps the pending text ahead of this visual; visuals outside the
				// text destination are dropped.
				FlushText();
				Notify( visual );
			}
		} // AddVisual

		// ----------------------------------------------------------------------
		private void Notify( IRtfVisual visual )
		{
			// Listeners get each visual in the order they were given.
			foreach ( IRtfInterpreterListener listener in listeners )
			{
				listener.OnVisual( visual );
			}
		} // Notify

		// ----------------------------------------------------------------------
		// members
		private static readonly Dictionary<char, string> symbols = new Dictionary<char, string>
		{
			{ '\\', "\\" }, { '{', "{" }, { '}', "}" }, { '~', "\u00a0" }, { '_', "\u2011" }
		};
		/// <summary>
		/// \cell is written as a tab, like \tab.
		/// </summary>
		private static readonly Dictionary<string, string> textWords = new Dictionary<string, string>
		{
			{ "tab", "\t" }, { "cell", "\t" }, { "emdash", "\u2014" }, { "endash", "\u2013" },
			{ "lquote", "\u2018" }, { "rquote", "\u2019" }, { "ldblquote", "\u201c" }, { "rdblquote", "\u201d" }
		};
		/// <summary>
		/// A table \row counts as a paragraph break.
		/// </summary>
		private static readonly Dictionary<string, RtfVisualBreakKind> breakWords = new Dictionary<string, RtfVisualBreakKind>
		{
			{ "par", RtfVisualBreakKind.Paragraph }, { "row", RtfVisualBreakKind.Paragraph },
			{ "line", RtfVisualBreakKind.Line }, { "page", RtfVisualBreakKind.Page }, { "sect", RtfVisualBreakKind.Section }
		};
		private static readonly Dictionary<string, RtfTextAlignment> alignmentWords = new Dictionary<string, RtfTextAlignment>
		{
			{ "ql", RtfTextAlignment.Left }, { "qc", RtfTextAlignment.Center },
			{ "qr", RtfTextAlignment.Right }, { "qj", RtfTextAlignment.Justify }
		};
		/// <summary>
		/// Groups opened by these words are dropped whole, without needing \*.
		/// </summary>
		private static readonly HashSet<string> skippedDestinations = new HashSet<string>
		{
			"colortbl", "stylesheet", "info", "listtable", "listoverridetable",
			"header", "headerl", "headerr", "headerf", "footer", "footerl", "footerr", "footerf"
		};

		private readonly IRtfInterpreterSettings settings;
		private readonly IEnumerable<IRtfInterpreterListener> listeners;
		/// <summary>
		/// One saved State per open group; the count reaching 0 ends reading.
		/// </summary>
		private readonly Stack<State> groups = new Stack<State>();
		/// <summary>
		/// A charset is 1 until \fcharset sets it.
		/// </summary>
		private readonly Dictionary<int, int> fonts = new Dictionary<int, int>(); // id to charset
		private readonly List<byte> pendingBytes = new List<byte>();
		private readonly StringBuilder text = new StringBuilder();
		private byte[] data;
		private int position;
		private State state;
		/// <summary>
		/// Format of the run in text; it means something only while text is not empty.
		/// </summary>
		private RtfTextFormat textFormat;
		private int codePage = 1252;
		/// <summary>
		/// Id of the font the last \fN in the font table defined, or -1 when none or when it was
		/// ignored.
		/// </summary>
		private int definedFont = -1;
		private int unicodeSkipCount;

	} // class RtfInterpreter

} // namespace Itenso.Rtf.Interpreter
