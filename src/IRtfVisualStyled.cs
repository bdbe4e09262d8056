/*
 * Visual that reports its text alignment and whether it lies inside a table.
 */
namespace Itenso.Rtf
{

    public interface IRtfVisualStyled : IRtfVisual
    {

        // ----------------------------------------------------------------------
        RtfTextAlignment Alignment { get; }

        // ----------------------------------------------------------------------
        bool InTable { get; }

    } // IRtfVisualStyled

} // namespace Itenso.Rtf
