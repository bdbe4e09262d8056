/*
 * Border style choices and a mutable border definition that implements the read view.
 */
namespace Itenso.Rtf
{

    public enum RtfBorderStyle
    {
        Single,
        None
    }

    public class RtfBorderDef : IRtfBorderDef
    {
        public RtfBorderStyle Style { get; set; }
        public int Width { get; set; }
        public int ColorIndex { get; set; }
    }
}
