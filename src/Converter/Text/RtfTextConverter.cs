using System.Text;

namespace Itenso.Rtf.Converter.Text
{

	/// <summary>
	/// Gathers the plain text of the last interpreted document: text as it is, "\r\n" for each
	/// break, BulletText for a bullet, nothing for paragraph number marks and pictures.
	/// </summary>
	public sealed class RtfTextConverter : IRtfInterpreterListener, IRtfVisualVisitor
	{

		// ----------------------------------------------------------------------
		public RtfTextConverter( RtfTextConvertSettings settings )
		{
			this.settings = settings;
		} // RtfTextConverter

		// ----------------------------------------------------------------------
		public string PlainText => plainText.ToString();

		// ----------------------------------------------------------------------
		public void BeginDocument()
		{
			plainText.Clear();
		} // BeginDocument

		// ----------------------------------------------------------------------
		public void OnVisual( IRtfVisual visual )
		{
			visual.Visit( this );
		} // OnVisual

		// ----------------------------------------------------------------------
		public void EndDocument()
		{
		} // EndDocument

		// ----------------------------------------------------------------------
		public void VisitText( IRtfVisualText visualText )
		{
			plainText.Append( visualText.Text );
		} // VisitText

		// ----------------------------------------------------------------------
		public void VisitBreak( IRtfVisualBreak visualBreak )
		{
			plainText.Append( "\r\n" );
		} // VisitBreak

		// ----------------------------------------------------------------------
		public void VisitSpecial( IRtfVisualSpecialChar visualSpecialChar )
		{
			if ( visualSpecialChar.CharKind == RtfVisualSpecialCharKind.Bullet )
			{
				plainText.Append( settings.BulletText );
			}
		} // VisitSpecial

		// ----------------------------------------------------------------------
		public void VisitImagePlaceholder( IRtfVisualImagePlaceholder visualImagePlaceholder )
		{
		} // VisitImagePlaceholder

		// ----------------------------------------------------------------------
		// members
		private readonly RtfTextConvertSettings settings;
		private readonly StringBuilder plainText = new StringBuilder();

	} // class RtfTextConverter

} // namespace Itenso.Rtf.Converter.Text
