/*
 * Mutable cell definition with a right boundary and four optional borders.
 */
namespace Itenso.Rtf
{
    public class RtfTableCellDef : IRtfTableCellDef
    {
        public int RightBound { get; set; }
        public IRtfBorderDef BorderLeft { get; set; }
        public IRtfBorderDef BorderRight { get; set; }
        public IRtfBorderDef BorderBottom { get; set; }
        public IRtfBorderDef BorderTop { get; set; }

        public override bool Equals(object obj)
        {
            var def = obj as RtfTableCellDef;
            // Only RightBound counts, so cells with the same boundary are equal whatever their
            // borders are.
            return def != null && RightBound == def.RightBound;
        }

        public override int GetHashCode()
        {
            // Depends only on RightBound, in line with Equals.
            return -250538301 + RightBound.GetHashCode();
        }
    }
}
