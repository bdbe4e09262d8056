/*
 * Textless marks: a bullet from \bullet, and the bounds of a paragraph number.
 */
namespace Itenso.Rtf
{

	// ------------------------------------------------------------------------
	public enum RtfVisualSpecialCharKind
	{
		Bullet,
		/// <summary>
		/// Begin comes at \pntext or \listtext, and End when that group closes.
		/// </summary>
		ParagraphNumberBegin,
		ParagraphNumberEnd
	} // enum RtfVisualSpecialCharKind

	// ------------------------------------------------------------------------
	public interface IRtfVisualSpecialChar : IRtfVisualStyled
	{

		// ----------------------------------------------------------------------
		RtfVisualSpecialCharKind CharKind { get; }

	} // interface IRtfVisualSpecialChar

} // namespace Itenso.Rtf
