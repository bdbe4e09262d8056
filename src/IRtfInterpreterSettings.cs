/*
 * Interpreter options: two settable flags about ignoring duplicated fonts and unknown fonts.
 */
namespace Itenso.Rtf
{
	public interface IRtfInterpreterSettings
	{

		// ----------------------------------------------------------------------
		bool IgnoreDuplicatedFonts { get; set; }

		// ----------------------------------------------------------------------
		bool IgnoreUnknownFonts { get; set; }

	} // IRtfInterpreterSettings
}
