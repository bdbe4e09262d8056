/*
 * Base for visuals whose alignment and table flag come from an attached text format instead of
 * separate fields. The format is required. Hashing folds in the whole format, while equality
 * compares the alignment and table flag that the format supplies.
 */
using System;
using Itenso.Sys;

namespace Itenso.Rtf.Model
{

    // ------------------------------------------------------------------------
    public abstract class RtfVisualFormatted : RtfVisual, IRtfVisualFormatted
    {

        // ----------------------------------------------------------------------
        public RtfVisualFormatted (RtfVisualKind kind, IRtfTextFormat format ) : base (kind)
        {
            // Goes through the setter, so a null format throws at construction as well.
            Format = format;
        }

        // ----------------------------------------------------------------------
        public IRtfTextFormat Format
        {
            get { return format; }
            set
            {
                // This check keeps format non-null, which Alignment and InTable rely on.
                if ( value == null )
                {
                    throw new ArgumentNullException("value");
                }
                format = value;
            }
        } // Format

        // ----------------------------------------------------------------------
        public RtfTextAlignment Alignment => format.Alignment;

        // ----------------------------------------------------------------------
        public bool InTable => Format.InTable;

        // ----------------------------------------------------------------------
        protected override int ComputeHashCode()
        {
            // Adds the format's hash to the base visual's hash.
            return HashTool.AddHashCode( base.ComputeHashCode(), Format );
        } // ComputeHashCode

        // ----------------------------------------------------------------------
        protected override bool IsEqual(object obj)
        {
            var visual = obj as RtfVisualFormatted;

            // Compares the alignment and table flag read from each format, not the format objects
            // themselves, along with the base checks.
            return visual != null && 
                base.IsEqual( visual ) && Alignment == visual.Alignment && InTable == visual.InTable;
        } // IsEqual

        // ----------------------------------------------------------------------
        // members
        private IRtfTextFormat format;

    } // class RtfVisualFormatted

} // namespace Itenso.Rtf.Model
// ------------------------------------------------------------------------
