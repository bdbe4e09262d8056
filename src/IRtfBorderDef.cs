/*
 * Read view of a border: its style, width and color index.
 */
namespace Itenso.Rtf
{

    public interface IRtfBorderDef
    {
        RtfBorderStyle Style { get; }
        int Width { get; }
        int ColorIndex { get; }
    }
}
