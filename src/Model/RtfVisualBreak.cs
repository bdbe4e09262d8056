/*
 * A break visual: its kind plus the alignment and table flag kept by the styled base; visitors
 * receive it through VisitBreak.
 */
using Itenso.Sys;

namespace Itenso.Rtf.Model
{

	// ------------------------------------------------------------------------
	public sealed class RtfVisualBreak : RtfVisualStyled, IRtfVisualBreak
	{

		// ----------------------------------------------------------------------
		public RtfVisualBreak( RtfVisualBreakKind breakKind, RtfTextAlignment alignment, bool inTable ) :
			base( RtfVisualKind.Break, alignment, inTable )
		{
			BreakKind = breakKind;
		} // RtfVisualBreak

		// ----------------------------------------------------------------------
		public RtfVisualBreakKind BreakKind { get; }

		// ----------------------------------------------------------------------
		protected override void DoVisit( IRtfVisualVisitor visitor )
		{
			// RtfTextConverter writes "\r\n" for each break, whatever its kind.
			visitor.VisitBreak( this );
		} // DoVisit

		// ----------------------------------------------------------------------
		protected override bool IsEqual( object obj )
		{
			// Equals has already matched the class, so the cast fails only on a direct call;
			// equality then needs the base data and the same break kind.
			RtfVisualBreak visualBreak = obj as RtfVisualBreak;
			return visualBreak != null && base.IsEqual( visualBreak ) && BreakKind == visualBreak.BreakKind;
		} // IsEqual

		// ----------------------------------------------------------------------
		protected override int ComputeHashCode()
		{
			// Adds the kind to the base hash: the base value times 31 plus the kind's hash.
			return HashTool.AddHashCode( base.ComputeHashCode(), BreakKind );
		} // ComputeHashCode

		// ----------------------------------------------------------------------
		public override string ToString()
		{
			// The line RtfInterpreterListenerFileLogger writes for a break.
			return "[break " + BreakKind + ", alignment: " + Alignment + ", inTable: " + InTable + "]";
		} // ToString

	} // class RtfVisualBreak

} // namespace Itenso.Rtf.Model
