/*
 * A run of text with the single format it was gathered under; visitors receive it through
 * VisitText.
 */
using Itenso.Sys;

namespace Itenso.Rtf.Model
{

	// ------------------------------------------------------------------------
	public sealed class RtfVisualText : RtfVisualFormatted, IRtfVisualText
	{

		// ----------------------------------------------------------------------
		public RtfVisualText( string text, IRtfTextFormat format ) : base( RtfVisualKind.Text, format )
		{
			Text = text;
		} // RtfVisualText

		// ----------------------------------------------------------------------
		public string Text { get; }

		// ----------------------------------------------------------------------
		protected override void DoVisit( IRtfVisualVisitor visitor )
		{
			// RtfTextConverter appends Text as it is.
			visitor.VisitText( this );
		} // DoVisit

		// ----------------------------------------------------------------------
		protected override bool IsEqual( object obj )
		{
			// Text is compared with ==, which is ordinal, on top of the base data.
			RtfVisualText visualText = obj as RtfVisualText;
			return visualText != null && base.IsEqual( visualText ) && Text == visualText.Text;
		} // IsEqual

		// ----------------------------------------------------------------------
		protected override int ComputeHashCode()
		{
			// A null Text adds 0 to the hash instead of throwing.
			return HashTool.AddHashCode( base.ComputeHashCode(), Text );
		} // ComputeHashCode

		// ----------------------------------------------------------------------
		public override string ToString()
		{
			// Format comes from the formatted base; for an RtfTextFormat it prints alignment and
			// table flag.
			return "[text '" + Text + "', " + Format + "]";
		} // ToString

	} // class RtfVisualText

} // namespace Itenso.Rtf.Model
