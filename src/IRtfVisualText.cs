namespace Itenso.Rtf
{

	// ------------------------------------------------------------------------
	public interface IRtfVisualText : IRtfVisualFormatted
	{

		// ----------------------------------------------------------------------
		string Text { get; }

	} // interface IRtfVisualText

} // namespace Itenso.Rtf
