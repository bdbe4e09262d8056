/*
 * Read view of a table row definition: sizes, cell definitions, position in the table, borders and
 * a settable cell half space. Nullable sizes stay null when the row does not set them.
 */
using System.Collections.Generic;

namespace Itenso.Rtf
{
    public interface IRtfTableRowDef
    {
        int? PreferredRowWidth { get; }
        int? PreferredRowWidthUnit { get; }
        int? Height { get; }
        List<IRtfTableCellDef> CellDefs { get; }

        int RowIndex { get; }
        /// <summary>
        /// The table visitor closes the current table when a row ending with this flag set arrives.
        /// </summary>
        bool IsLastRow { get; }

        IRtfBorderDef BorderLeft { get; }
        IRtfBorderDef BorderRight { get; }
        IRtfBorderDef BorderBottom { get; }
        IRtfBorderDef BorderTop { get; }

        int CellHalfSpace { get; set; }
    }
}
