/*
 * Mutable table row definition holding sizes, cell definitions, row position and borders. The
 * constructor calls Clear to set the defaults. Equality and hashing use the same five members, and
 * the cell list is compared by reference.
 */
using System.Collections.Generic;

namespace Itenso.Rtf
{
    public class RtfTableRowDef : IRtfTableRowDef
    {
        public RtfTableRowDef ()
        {
            Clear ();
        }

        public int? PreferredRowWidth { get; set; }
        public int? PreferredRowWidthUnit { get; set; }
        public int? Height { get; set; }
        public List<IRtfTableCellDef> CellDefs { get; set; }

        public int RowIndex { get; set; }
        public bool IsLastRow { get; set; }

        public IRtfBorderDef BorderLeft { get; set; }
        public IRtfBorderDef BorderRight { get; set; }
        public IRtfBorderDef BorderBottom { get; set; }
        public IRtfBorderDef BorderTop { get; set; }

        public int CellHalfSpace { get; set; }

        public void Clear()
        {
            // Clear resets only the width, unit, cell list, index and last-row flag. Height, the
            // borders and CellHalfSpace keep their values.
            PreferredRowWidth = null;
            PreferredRowWidthUnit = null;
            CellDefs = new List<IRtfTableCellDef>();
            // -1 marks a row with no index assigned.
            RowIndex = -1;
            IsLastRow = false;
        }

        public override bool Equals(object obj)
        {
            var def = obj as RtfTableRowDef;
            return def != null &&
                   EqualityComparer<int?>.Default.Equals(PreferredRowWidth, def.PreferredRowWidth) &&
                   EqualityComparer<int?>.Default.Equals(PreferredRowWidthUnit, def.PreferredRowWidthUnit) &&
                   EqualityComparer<List<IRtfTableCellDef>>.Default.Equals(CellDefs, def.CellDefs) &&
                   RowIndex == def.RowIndex&&
                   IsLastRow == def.IsLastRow;
        }

        public override int GetHashCode()
        {
            var hashCode = -1670704738;
            // Each step multiplies the running value by the constant and adds one member's hash,
            // covering the same members as Equals.
            hashCode = hashCode * -1521134295 + EqualityComparer<int?>.Default.GetHashCode(PreferredRowWidth);
            hashCode = hashCode * -1521134295 + EqualityComparer<int?>.Default.GetHashCode(PreferredRowWidthUnit);
            // The hash comes from the list instance, not its contents, just as in Equals.
            hashCode = hashCode * -1521134295 + EqualityComparer<List<IRtfTableCellDef>>.Default.GetHashCode(CellDefs);
            hashCode = hashCode * -1521134295 + RowIndex.GetHashCode();
            hashCode = hashCode * -1521134295 + IsLastRow.GetHashCode();
            return hashCode;
        }
    }
}
