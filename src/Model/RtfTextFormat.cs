/*
 * An immutable paragraph format for text runs, compared by value, so two runs with equal alignment
 * and table flag count as the same format.
 */
using Itenso.Sys;

namespace Itenso.Rtf.Model
{

	// ------------------------------------------------------------------------
	public sealed class RtfTextFormat : IRtfTextFormat
	{

		// ----------------------------------------------------------------------
		public RtfTextFormat( RtfTextAlignment alignment, bool inTable )
		{
			Alignment = alignment;
			InTable = inTable;
		} // RtfTextFormat

		// ----------------------------------------------------------------------
		public RtfTextAlignment Alignment { get; }

		// ----------------------------------------------------------------------
		public bool InTable { get; }

		// ----------------------------------------------------------------------
		public override bool Equals( object obj )
		{
			// Null or any other type is never equal.
			return obj is RtfTextFormat format && Alignment == format.Alignment && InTable == format.InTable;
		} // Equals

		// ----------------------------------------------------------------------
		public override int GetHashCode()
		{
			// Built from the same two fields as Equals, so equal formats hash alike: the alignment
			// hash times 31 plus the flag's hash.
			return HashTool.AddHashCode( Alignment.GetHashCode(), InTable );
		} // GetHashCode

		// ----------------------------------------------------------------------
		public override string ToString()
		{
			// RtfVisualText.ToString uses this for its log lines.
			return "alignment: " + Alignment + ", inTable: " + InTable;
		} // ToString

	} // class RtfTextFormat

} // namespace Itenso.Rtf.Model
