namespace Itenso.Rtf
{

	/// <summary>
	/// One method per visual kind; IRtfVisual.Visit calls the one of its own kind.
	/// </summary>
	public interface IRtfVisualVisitor
	{

		// ----------------------------------------------------------------------
		void VisitText( IRtfVisualText visualText );

		// ----------------------------------------------------------------------
		void VisitBreak( IRtfVisualBreak visualBreak );

		// ----------------------------------------------------------------------
		void VisitSpecial( IRtfVisualSpecialChar visualSpecialChar );

		// ----------------------------------------------------------------------
		void VisitImagePlaceholder( IRtfVisualImagePlaceholder visualImagePlaceholder );

	} // interface IRtfVisualVisitor

} // namespace Itenso.Rtf
