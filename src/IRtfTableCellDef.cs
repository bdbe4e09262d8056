/*
 * Read view of one table cell: its right boundary and its four borders.
 */
namespace Itenso.Rtf
{
    public interface IRtfTableCellDef
    {
        int RightBound { get; }
        IRtfBorderDef BorderLeft { get; }
        IRtfBorderDef BorderRight { get; }
        IRtfBorderDef BorderBottom { get; }
        IRtfBorderDef BorderTop { get; }
    }
}
