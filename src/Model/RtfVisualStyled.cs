/*
 * Base for visuals that store their own alignment and table flag. The table flag is fixed at
 * construction, while alignment stays settable. Both feed hashing and equality; the optional
 * TableRowDef plays no part in either.
 */
using Itenso.Sys;

namespace Itenso.Rtf.Model
{

    // ------------------------------------------------------------------------
    public abstract class RtfVisualStyled : RtfVisual, IRtfVisualStyled
    {

        // ----------------------------------------------------------------------
        protected RtfVisualStyled(RtfVisualKind kind, RtfTextAlignment alignment, bool inTable) : base (kind)
        {
            InTable = inTable;
            Alignment = alignment;
        }

        // ----------------------------------------------------------------------
        public bool InTable { get; }

        // ----------------------------------------------------------------------
        public RtfTextAlignment Alignment { get; set; }

        // ----------------------------------------------------------------------
        public IRtfTableRowDef TableRowDef { get; set; }

        // ----------------------------------------------------------------------
        protected override int ComputeHashCode ()
        {
            // Folds alignment and then the table flag into the base hash, matching the fields
            // IsEqual compares. Changing Alignment therefore changes the hash.
            return
                HashTool.AddHashCode(
                    HashTool.AddHashCode(
                        base.ComputeHashCode(), Alignment ), InTable );
        } // ComputeHashCode

        // ----------------------------------------------------------------------
        protected override bool IsEqual ( object obj )
        {
            var visual = obj as RtfVisualStyled;

            // Any RtfVisualStyled subclass passes the cast. Equality then needs the base visual's
            // check plus equal alignment and table flag.
            return visual != null && base.IsEqual( visual ) && 
                Alignment == visual.Alignment && 
                InTable == visual.InTable;
        } // IsEqual

    } // class RtfVisualStyled
} // namespace Itenso.Rtf.Model
// ------------------------------------------------------------------------
