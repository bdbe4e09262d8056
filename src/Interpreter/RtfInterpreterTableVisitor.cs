/*
 * Collects table layout as the base visitor reports table events: each table's row definitions and
 * the sorted, distinct right cell boundaries of all its rows. BeginTable starts a fresh row list,
 * and EndRow appends the row and its boundaries. EndTable packs both into an RtfTableData and
 * resets for the next table. Results build up in TableData across all tables in the stream.
 */
using System.Collections.Generic;
using System.Linq;
using Itenso.Sys;

namespace Itenso.Rtf.Interpreter
{
    public class RtfInterpreterTableVisitor : RtfTableVisitorBase
    {

        // ----------------------------------------------------------------------
        private List<IRtfTableRowDef> tableRowDefs;

        // ----------------------------------------------------------------------
        public List<IRtfTableData> TableData => tableData;

        // ----------------------------------------------------------------------
        protected override void EndRow(IRtfTableRowDef tableRowDef)
        {
            // This runs before the null check, so a row ended without a definition still appears
            // in the list as a null entry.
            tableRowDefs.Add(tableRowDef);

            if ( tableRowDef == null)
            {
                return;
            }  
            // The sorted set drops repeats across rows: bounds 2000, 4000 and then 2000, 6000 give
            // 2000, 4000, 6000.
            foreach ( var def in tableRowDef.CellDefs )
            {
                cellRightBoundaries.Add( def.RightBound );
            }
        } // EndRow

        // ----------------------------------------------------------------------
        protected override void BeginTable ()
        {
            // The list exists only between BeginTable and EndTable. EndRow depends on the base
            // visitor opening a table before any row ends.
            tableRowDefs = new List<IRtfTableRowDef>();
        } // BeginTable

        // ----------------------------------------------------------------------
        protected override void EndTable ()
        {
            // ToList copies the set, so clearing it on the next line leaves the stored list
            // intact.
            tableData.Add( new RtfTableData( tableRowDefs, cellRightBoundaries.ToList()) );
            cellRightBoundaries.Clear();
            tableRowDefs = null;
        } // EndTable

        // ----------------------------------------------------------------------
        protected override void BeginRow ()
        {
        } // BeginRow

        // ----------------------------------------------------------------------
        protected override void BeginCell ()
        {
        } // BeginCell

        // ----------------------------------------------------------------------
        protected override void EndCell ()
        {
        } // EndCell

        // ----------------------------------------------------------------------
        private int NumTable => tableData.Count;
            
        // ----------------------------------------------------------------------
        private readonly SortedSet<int> cellRightBoundaries = new SortedSet<int>();
        /// <summary>
        /// Holds one entry per EndTable call, in the order the tables closed.
        /// </summary>
        private List<IRtfTableData> tableData = new List<IRtfTableData>();

    } // RtfInterpreterTableVisitor
} // namespace Itenso.Rtf.Interpreter
