// Stand-in for DevExpress's RichEdit document API, not the real library: a document is text with
// a bold flag and a fore colour per character, and a default font name.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class Document
    {
        internal readonly StringBuilder Text = new StringBuilder();
        internal readonly List<bool> Bold = new List<bool>();
        // Color.Empty where a character has no colour of its own
        internal readonly List<Color> ForeColors = new List<Color>();

        public CharacterProperties DefaultCharacterProperties { get; private set; }

        internal Document()
        {
            Clear();
        }

        // Empties the document and resets the default font.
        internal void Clear()
        {
            Text.Clear();
            Bold.Clear();
            ForeColors.Clear();
            DefaultCharacterProperties = new CharacterProperties { FontName = "Calibri" };
        }

        internal void Append(string text, bool bold, Color foreColor)
        {
            Text.Append(text);
            for (int i = 0; i < text.Length; i++)
            {
                Bold.Add(bold);
                ForeColors.Add(foreColor);
            }
        }

        public DocumentPosition CreatePosition(int start)
        {
            return new DocumentPosition { Offset = start };
        }

        public DocumentRange CreateRange(DocumentPosition start, int length)
        {
            if (start.Offset < 0 || length < 0 || start.Offset + length > Text.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(length), "the range lies outside the document");
            }
            return new DocumentRange { Start = start.Offset, Length = length };
        }

        public CharacterProperties BeginUpdateCharacters(DocumentRange range)
        {
            return new CharacterProperties { Range = range };
        }

        // Applies the properties that were set to the characters of the range.
        public void EndUpdateCharacters(CharacterProperties properties)
        {
            for (int i = properties.Range.Start; i < properties.Range.Start + properties.Range.Length; i++)
            {
                Bold[i] = properties.Bold ?? Bold[i];
                ForeColors[i] = properties.ForeColor ?? ForeColors[i];
            }
        }
    }

    public class DocumentPosition
    {
        internal int Offset;
    }

    public class DocumentRange
    {
        internal int Start;
        internal int Length;
    }

    public class CharacterProperties
    {
        internal DocumentRange Range;

        public string FontName { get; set; }
        public Color? ForeColor { get; set; }
        public bool? Bold { get; set; }
    }
}
