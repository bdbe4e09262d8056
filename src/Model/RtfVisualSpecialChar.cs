/*
 * A special char visual: one of the textless marks, with the alignment and table flag the
 * interpreter held when it was read; visitors get it through VisitSpecial.
 */
using Itenso.Sys;

namespace Itenso.Rtf.Model
{

	// ------------------------------------------------------------------------
	public sealed class RtfVisualSpecialChar : RtfVisualStyled, IRtfVisualSpecialChar
	{

		// ----------------------------------------------------------------------
		public RtfVisualSpecialChar( RtfVisualSpecialCharKind charKind, RtfTextAlignment alignment, bool inTable ) :
			base( RtfVisualKind.Special, alignment, inTable )
		{
			CharKind = charKind;
		} // RtfVisualSpecialChar

		// ----------------------------------------------------------------------
		public RtfVisualSpecialCharKind CharKind { get; }

		// ----------------------------------------------------------------------
		protected override void DoVisit( IRtfVisualVisitor visitor )
		{
			// RtfTextConverter writes BulletText only for bullets; number marks add nothing.
			visitor.VisitSpecial( this );
		} // DoVisit

		// ----------------------------------------------------------------------
		protected override bool IsEqual( object obj )
		{
			// Equals has already checked the class; equal marks share base data and CharKind, so a
			// Begin never equals an End.
			RtfVisualSpecialChar specialChar = obj as RtfVisualSpecialChar;
			return specialChar != null && base.IsEqual( specialChar ) && CharKind == specialChar.CharKind;
		} // IsEqual

		// ----------------------------------------------------------------------
		protected override int ComputeHashCode()
		{
			// The kind is folded into the base hash with HashTool.
			return HashTool.AddHashCode( base.ComputeHashCode(), CharKind );
		} // ComputeHashCode

		// ----------------------------------------------------------------------
		public override string ToString()
		{
			// One log line per mark in RtfInterpreterListenerFileLogger's file.
			return "[special char " + CharKind + ", alignment: " + Alignment + ", inTable: " + InTable + "]";
		} // ToString

	} // class RtfVisualSpecialChar

} // namespace Itenso.Rtf.Model
