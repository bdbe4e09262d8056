/*
 * Collected data for one table: its row definitions and cell right boundaries.
 */
using System.Collections.Generic;

namespace Itenso.Rtf
{
    public interface IRtfTableData
    {
        List<IRtfTableRowDef> TableRowDefs { get; }
        List<int> CellRightBoundary { get; }
    }
}
