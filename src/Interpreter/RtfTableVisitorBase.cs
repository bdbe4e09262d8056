/*
 * Tracks whether the RTF stream is outside a table, in a table, in a row or in a cell. It turns
 * table tags and visuals into balanced begin and end calls on abstract hooks for subclasses. The
 * public On methods and EnsureEndTable drive this four-state machine. Each private Priv method
 * calls its hook first and then sets the new state, so a hook still sees the state before its own
 * transition. Missing enclosing levels are opened implicitly, unclosed ones are closed, and each
 * irregularity is logged.
 */
using Itenso.Sys.Logging;

namespace Itenso.Rtf.Interpreter
{
    public abstract class RtfTableVisitorBase
    {

        // ----------------------------------------------------------------------
        private static readonly ILogger logger =
            Logger.GetLogger(typeof (RtfTableVisitorBase));

        // ----------------------------------------------------------------------+
        // the state the visitor should be in while visiting visuals in the index
        // stream
        private enum State
        {

            // not in any table
            NotInTable, //  = 0

            // in table but not in table row
            InTable, //     = 1

            // in table row but not in cell
            InRow, //       = 2

            // in table cell
            InCell //       = 3

        } // State

        // ----------------------------------------------------------------------
        // state of the visitor
        private State state;
        /// <summary>
        /// OnTableRowDef sets this flag, and every row end checks it to report rows that had no
        /// \trowd tag.
        /// </summary>
        private bool hasRowDefTag = false;

        // ----------------------------------------------------------------------
        protected abstract void BeginRow();
        /// <summary>
        /// Receives the row's definition. It is null when EnsureEndTable force-closes a row.
        /// </summary>
        protected abstract void EndRow(IRtfTableRowDef tableRowDef);

        // ----------------------------------------------------------------------
        protected abstract void BeginTable();
        protected abstract void EndTable();

        // ----------------------------------------------------------------------
        protected abstract void BeginCell();
        protected abstract void EndCell();

        // ----------------------------------------------------------------------
        public void OnTableRowDef ()
        {
            // Opens a table and a row when needed. Inside a row or a cell, only the flag changes.
            hasRowDefTag = true;
            EnsureInTableAndRow();
        } // OnTableRowDef

        // ----------------------------------------------------------------------
        public void OnTableRowEnd(IRtfTableRowDef tableRowDef)
        {
            // These two messages only report the problem; the steps below repair the state.
            if ( state == State.NotInTable )
            {
                logger.Error ("RTF syntax error: " + 
                              "expect table content and(or) table definition before end row tag \\row.");
            }
            if ( state == State.InTable )
            {
                logger.Error ("RTF syntax error: " + 
                              "expect row content and(or) table definition before end row tag \\row.");
            }

            // A \row outside any table opens one. State is then InTable, so the return below drops
            // this row end.
            if ( state == State.NotInTable )
            {
                BeginTablePriv ( );
            }
            // An open cell is closed first so that the row can end from InRow.
            if ( state == State.InCell )
            {
                EndCellPriv ();
            }
            // Reached from InTable, whether the table was already open or was just opened above.
            // No row is open, so nothing is ended.
            if ( state != State.InRow )
            {
                return;
            }

            EndRowPriv(tableRowDef);
        } // OnTableRowEnd

        // ----------------------------------------------------------------------
        public void OnTableCellEnd ()
        {
            // Opens a table, row and cell as needed before closing, so a lone \cell still gives a
            // matched BeginCell and EndCell pair.
            EnsureInCell ();
            EndCellPriv ();
        } // OnTableCellEnd

        // ----------------------------------------------------------------------
        public void OnVisual ( IRtfVisualStyled visual )
        {
            // List numbering markers are skipped, so they neither open cells nor close a table.
            if ( IsSpecialBeginOrEndListItem(visual) )
            {
                return;
            }

            // Table content opens any missing table, row and cell. Any other visual closes an open
            // table.
            if ( visual.InTable )
            {
                EnsureInCell ();
            } else if ( ! visual.InTable )
            {
                EnsureEndTable ();
            }
        } // OnVisual

        // ---------------------------------------------------------------------
        public void EnsureEndTable ()
        {
            // If we're still in a cell, had an error with the *.rtf
            if ( state == State.InCell )
            {
                logger.Error ("RTF syntax error: " + 
                              "expect \\cell tag at the end of cell.");
                EndCellPriv ();
            }
            // If we're still in a row, had an error with the *.rtf
            if ( state == State.InRow )
            {
                logger.Error ("RTF syntax error: " + 
                              "expect \\row tag at the end of row.");
                // Trace from InCell: EndCellPriv leads to InRow, and EndRowPriv(null) logs and
                // leaves InTable without closing. The next check then ends the table, and state
                // becomes NotInTable.
                EndRowPriv ( null );
            }
            if ( state == State.InTable )
            {
                logger.Warn ( "RTF syntax error: " + 
                              "expect last row to be marked with \\lastrow tag." );
                EndTablePriv ();
            }
 }   // EnsureEndTable

        // ----------------------------------------------------------------------
        private void EnsureInCell ()
        {
            EnsureInTableAndRow ();
            // Only InRow needs a new cell; InCell needs nothing more.
            if ( state == State.InRow )
            {
                BeginCellPriv ();
            }
        } // EnsureInCell

        // ----------------------------------------------------------------------
        private void EnsureInTableAndRow ()
        {
            // The checks run in order, so NotInTable passes through InTable to InRow in one call.
            if ( state == State.NotInTable )
            {
                BeginTablePriv ();
            }
            if ( state == State.InTable )
            {
                BeginRowPriv ();
            }
        } // EnsureInTableAndRow

        // ----------------------------------------------------------------------
        private void BeginRowPriv ()
        {
            BeginRow ();
            state = State.InRow;
        } // BeginRowPriv

        // ----------------------------------------------------------------------
        private void EndRowPriv ( IRtfTableRowDef tableRowDef )
        {
            // The hook runs before the checks below, so subclasses see every row, including rows
            // with a null definition.
            EndRow (tableRowDef);
            state = State.InTable;

            if ( ! hasRowDefTag )
            {
                logger.Error ( "RTF syntax error! " + 
                               "No table row definition tag \\trowd found before row end \\row. " + 
                               "Or no \\intbl tag specified for table content." );
            }

            // Without a definition there is no last-row flag to read. The table stays open until
            // EnsureEndTable or a non-table visual closes it.
            if ( tableRowDef is null )
            {
                logger.Error ("RTF parse error! No table row definition available.");
                return;
            }

            // The \lastrow flag is the normal way a table gets closed.
            if ( tableRowDef.IsLastRow )
            {
                EndTablePriv ();
            }
        } // EndRowPriv

        // ----------------------------------------------------------------------
        private void BeginTablePriv ()
        {
            BeginTable ();
            state = State.InTable;
        } // BeginTablePriv

        // ----------------------------------------------------------------------
        private void EndTablePriv ()
        {
            EndTable ();
            state = State.NotInTable;
        } // EndTablePriv

        // ----------------------------------------------------------------------
        private void BeginCellPriv ()
        {
            BeginCell ();
            state = State.InCell;
        } // BeginCellPriv

        // ----------------------------------------------------------------------
        private void EndCellPriv ()
        {
            EndCell ();
            state = State.InRow;
        } // EndCellPriv

        // ----------------------------------------------------------------------
        private static bool IsSpecialBeginOrEndListItem ( IRtfVisual rtfVisual )
        {
            // The && short-circuits, so the casts run only for Special visuals. The method returns
            // true only for paragraph number begin and end markers.
            return rtfVisual.Kind == RtfVisualKind.Special && 
                   ( ( rtfVisual as IRtfVisualSpecialChar ).CharKind  == RtfVisualSpecialCharKind.ParagraphNumberEnd ||
                     (rtfVisual as IRtfVisualSpecialChar).CharKind == RtfVisualSpecialCharKind.ParagraphNumberBegin );
        } // IsSpecialBeginOrEndListItem
    } // class RtfTableVisitorBase

} // namespace Itenso.Rtf.Interpreter
