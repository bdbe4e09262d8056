// ------------------------------------------------------------------------
namespace Itenso.Rtf.Model
{

	// ------------------------------------------------------------------------
	public sealed class RtfVisualImagePlaceholder : RtfVisualStyled, IRtfVisualImagePlaceholder
	{

		// ----------------------------------------------------------------------
		public RtfVisualImagePlaceholder (RtfTextAlignment alignment, bool inTable) : base( RtfVisualKind.ImagePlaceholder, alignment, inTable )
		{
		} // RtfVisualImagePlaceholder

        // ----------------------------------------------------------------------
        protected override void DoVisit(IRtfVisualVisitor visitor)
        {
            // Double dispatch: the visitor receives this object through its image placeholder
            // method.
            visitor.VisitImagePlaceholder(this);
        } // DoVisit

        // ----------------------------------------------------------------------
        protected override bool IsEqual(object obj)
        {
			RtfVisualImagePlaceholder imagePlaceholder = obj as RtfVisualImagePlaceholder;
			// The class adds no state of its own. Beyond the type check, equality is the styled
			// base's comparison of alignment and table flag.
			return imagePlaceholder != null && base.IsEqual( imagePlaceholder );
		} // IsEqual

		// ----------------------------------------------------------------------
        public override string ToString()
        {
            // Reports only the two inherited values, with the table flag printed as True or False.
            return "[image placeholder, alignment: " + Alignment.ToString() +
                   ", inTable: " + InTable.ToString() + "]";
        } // ToString

	} // class RtfVisualImagePlaceholder

} // namespace Itenso.Rtf.Model
// ------------------------------------------------------------------------
