/*
 * Holds one table's row definitions and cell boundaries exactly as passed in. Both lists are kept
 * by reference, so later changes to them show through.
 */
using System.Collections.Generic;

namespace Itenso.Rtf.Interpreter
{
    public class RtfTableData : IRtfTableData
    {

        // ----------------------------------------------------------------------
        public RtfTableData(List<IRtfTableRowDef> tableRowDefs, List<int> cellRightBoundary)
        {
            // No null checks are made, so either property can be null if the caller passes null.
            TableRowDefs = tableRowDefs;
            CellRightBoundary = cellRightBoundary;
        }

        // ----------------------------------------------------------------------
        public List<IRtfTableRowDef> TableRowDefs { get; }

        // ----------------------------------------------------------------------
        public List<int> CellRightBoundary { get; }

    } // class RtfTableData
} // namespace Itenso.Rtf.Interpreter
