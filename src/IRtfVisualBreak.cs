/*
 * Break visuals say what ended the line: \line gives Line, \par Paragraph, \page Page and \sect
 * Section.
 */
namespace Itenso.Rtf
{

	// ------------------------------------------------------------------------
	public enum RtfVisualBreakKind
	{
		Line,
		/// <summary>
		/// A table's \row also reports Paragraph.
		/// </summary>
		Paragraph,
		Page,
		Section
	} // enum RtfVisualBreakKind

	// ------------------------------------------------------------------------
	public interface IRtfVisualBreak : IRtfVisualStyled
	{

		// ----------------------------------------------------------------------
		RtfVisualBreakKind BreakKind { get; }

	} // interface IRtfVisualBreak

} // namespace Itenso.Rtf
