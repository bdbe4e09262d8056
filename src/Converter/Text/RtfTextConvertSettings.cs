namespace Itenso.Rtf.Converter.Text
{

	// ------------------------------------------------------------------------
	public sealed class RtfTextConvertSettings
	{

		// ----------------------------------------------------------------------
		// the text that stands for a bullet in the plain text
		public string BulletText { get; set; } = "\u2022";

	} // class RtfTextConvertSettings

} // namespace Itenso.Rtf.Converter.Text
