/*
 * The paragraph format of a text run: alignment comes from \ql, \qc, \qr or \qj, and the table
 * flag from \intbl.
 */
namespace Itenso.Rtf
{

	// ------------------------------------------------------------------------
	public enum RtfTextAlignment
	{
		/// <summary>
		/// \pard resets to Left, which is also the starting value.
		/// </summary>
		Left,
		Center,
		Right,
		Justify
	} // enum RtfTextAlignment

	// ------------------------------------------------------------------------
	public interface IRtfTextFormat
	{

		// ----------------------------------------------------------------------
		RtfTextAlignment Alignment { get; }

		// ----------------------------------------------------------------------
		bool InTable { get; }

	} // interface IRtfTextFormat

} // namespace Itenso.Rtf
