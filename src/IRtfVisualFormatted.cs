/*
 * Styled visual that also exposes the text format it was built from.
 */
namespace Itenso.Rtf
{

    public interface IRtfVisualFormatted : IRtfVisualStyled
	{

		// ----------------------------------------------------------------------
		IRtfTextFormat Format { get; }

	} // IRtfVisualFormatted

} // namespace Itenso.Rtf
