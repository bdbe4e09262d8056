/*
 * Base of the visual model: Visit forwards to DoVisit, which each subclass overrides to call its
 * own visitor method, and equality is sealed here while subclasses extend IsEqual and
 * ComputeHashCode.
 */
using Itenso.Sys;

namespace Itenso.Rtf.Model
{

	// ------------------------------------------------------------------------
	public abstract class RtfVisual : IRtfVisual
	{

		// ----------------------------------------------------------------------
		protected RtfVisual( RtfVisualKind kind )
		{
			Kind = kind;
		} // RtfVisual

		// ----------------------------------------------------------------------
		public RtfVisualKind Kind { get; }

		// ----------------------------------------------------------------------
		public void Visit( IRtfVisualVisitor visitor )
		{
			// One call settles both the visual's class and the visitor, so a listener needs no
			// type checks.
			DoVisit( visitor );
		} // Visit

		// ----------------------------------------------------------------------
		protected abstract void DoVisit( IRtfVisualVisitor visitor );

		// ----------------------------------------------------------------------
		public sealed override bool Equals( object obj )
		{
			// Only visuals of the same class can be equal; the subclasses compare their data.
			return obj == this || ( obj != null && GetType() == obj.GetType() && IsEqual( obj ) );
		} // Equals

		// ----------------------------------------------------------------------
		public sealed override int GetHashCode()
		{
			// The class hash goes in first; equal visuals are always of one class, so they hash
			// alike.
			return HashTool.AddHashCode( GetType().GetHashCode(), ComputeHashCode() );
		} // GetHashCode

		// ----------------------------------------------------------------------
		protected virtual bool IsEqual( object obj )
		{
			// The base compares only Kind; subclasses add their own fields and call this.
			return obj is RtfVisual visual && Kind == visual.Kind;
		} // IsEqual

		// ----------------------------------------------------------------------
		protected virtual int ComputeHashCode()
		{
			// Subclasses fold their fields into this value with HashTool.
			return Kind.GetHashCode();
		} // ComputeHashCode

	} // class RtfVisual

} // namespace Itenso.Rtf.Model
