/*
 * Holds three types: a DataGridView that colours stock rows from the targets, purchases and shares
 * of the _Application passed to Initialize, a socket wrapper, and an index quote record.
 * Initialize must run before the grid formats or paints. The grid also writes the selected symbol
 * and row back to the controller while it paints. Under Mono it adds the events, sorting, popups
 * and clipboard text its overrides describe; those branches are skipped on .NET.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;


namespace GALTAVO.WinApps.StockStalker {
    /////////////////////////////////////////////////////////////////
    // DataGridView
    /////////////////////////////////////////////////////////////////

    internal class _DataGridView : DataGridView {
        private _Application _Controller;
        private bool _AllowPaint;
        /// <summary>
        /// The Mono.Runtime type exists only under Mono, so this test switches every Mono-only
        /// branch below.
        /// </summary>
        internal static readonly bool _IsMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Over and Under colour the target-change column above or below target; Gain and Loss
        /// colour the gain-loss column. Each has a normal-row, alternating-row and selected
        /// variant.
        /// </summary>
        private Color _RowOver;
        private Color _RowUnder;
        private Color _AltOver;
        private Color _AltUnder;
        private Color _SelOver;
        private Color _SelUnder;

        private Color _RowGain;
        private Color _RowLoss;
        private Color _AltGain;
        private Color _AltLoss;
        private Color _SelGain;
        private Color _SelLoss;

        /// <summary>
        /// Must be called before any formatting or painting, since both read _Controller. The
        /// selected gain and loss colours come from the controller's alternate green and red.
        /// </summary>
        internal void Initialize(_Application oController) {
            _Controller = oController;
            _AllowPaint = true;

            _RowOver = Color.FromArgb(85, 110, 255);
            _AltOver = Color.FromArgb(95, 130, 255);
            _SelOver = Color.FromArgb(105, 150, 255);
            
            _RowUnder = Color.FromArgb(255, 195, 35);
            _AltUnder = Color.FromArgb(255, 205, 80);
            _SelUnder = Color.FromArgb(255, 215, 125);

            _RowGain = Color.FromArgb(0, 255, 0);
            _AltGain = Color.FromArgb(96, 255, 96);
            _SelGain = _Controller._AltGreen;

            _RowLoss = Color.FromArgb(255, 0, 0);
            _AltLoss = Color.FromArgb(255, 96, 96);
            _SelLoss = _Controller._AltRed;
        }

        /// <summary>
        /// While false, cell formatting and painting return early, so the grid can be filled
        /// without redraws; setting it back to true repaints at once.
        /// </summary>
        internal void SetPaint(bool bAllowPaint) {
            _AllowPaint = bAllowPaint;
            if (_AllowPaint) { Refresh(); }
        }

        /// <summary>
        /// Mono's DataGridView raises neither RowsAdded for the rows it binds, nor DataBindingComplete
        /// when its data source adds, deletes, moves or resets rows, and leaves no current row,
        /// where .NET does all three. Under Mono they are done here, once the grid has taken the
        /// change.
        /// </summary>
        protected override void OnDataSourceChanged(EventArgs e) {
            base.OnDataSourceChanged(e);

            IBindingList oList = DataSource as IBindingList;
            if (oList != null && _IsMono) { oList.ListChanged += _OnListChanged; }
        }

        /// <summary>
        /// Mono's DataGridView does not sort while it has no rows, so rows bound later come
        /// unsorted and the sort glyph stays unset, where .NET sorts the data source. Under Mono
        /// the data source is sorted here.
        /// </summary>
        public override void Sort(DataGridViewColumn oColumn, ListSortDirection eDirection) {
            base.Sort(oColumn, eDirection);

            IBindingList oList = DataSource as IBindingList;
            // Only a Mono grid that has no rows yet needs this. The data source must also
            // implement ITypedList for the property lookup.
            if (!_IsMono || Rows.Count > 0 || oList == null) { return; }

            // Sorts the bound list by the property named in the column's DataPropertyName, so rows
            // bound later arrive in order.
            oList.ApplySort(((ITypedList)oList).GetItemProperties(null)[oColumn.DataPropertyName], eDirection);
            oColumn.HeaderCell.SortGlyphDirection = eDirection.Equals(ListSortDirection.Ascending) ? SortOrder.Ascending : SortOrder.Descending;
        }

        private void _OnListChanged(object oSource, ListChangedEventArgs e) {
            // Mono rebuilds its rows on every change but a value's.
            if (e.ListChangedType.Equals(ListChangedType.ItemChanged)) { return; }

            // A list that has rows gets its first cell as current.
            if (CurrentCell == null && Rows.Count > 0) { CurrentCell = this[0, 0]; }
            OnDataBindingComplete(new DataGridViewBindingCompleteEventArgs(e.ListChangedType));
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e) {
            // Mono appends or rebuilds bound rows unannounced and in any place, so every row is
            // announced again.
            for (int iRow = 0; _IsMono && iRow < Rows.Count; iRow++) { OnRowsAdded(new DataGridViewRowsAddedEventArgs(iRow, 1)); }
            // On .NET the loop above does nothing, and only the base event is raised.
            base.OnDataBindingComplete(e);
        }

        /// <summary>
        /// Mono's DataGridView raises CellMouseDown for data cells only (and its handler can't take
        /// a header cell), shows no row or header cell popup, and sorts on any button's header
        /// click, where .NET raises it for header cells too, shows their popups and sorts on the
        /// left button only. Under Mono these are done here.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);

            HitTestInfo oHit = HitTest(e.X, e.Y);
            // Column, row and top-left header hits all count as header clicks.
            bool bIsHeader = oHit.Type.Equals(DataGridViewHitTestType.ColumnHeader) || oHit.Type.Equals(DataGridViewHitTestType.RowHeader) || oHit.Type.Equals(DataGridViewHitTestType.TopLeftHeader);
            // Passed to the controller's row-click handler as a cell event, with the hit's
            // indexes; the index on the header's own axis is -1.
            if (bIsHeader && _IsMono) { _Controller._OnRowClick(this, new DataGridViewCellMouseEventArgs(oHit.ColumnIndex, oHit.RowIndex, e.X, e.Y, e)); }
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);

            if (!e.Button.Equals(MouseButtons.Right) || !_IsMono) { return; }

            HitTestInfo oHit = HitTest(e.X, e.Y);

            // A row hit takes that row's popup and a column header hit that header's popup. The
            // top-left corner has both indexes at -1 and shows nothing.
            ContextMenuStrip oPopup = oHit.RowIndex >= 0 ? Rows[oHit.RowIndex].ContextMenuStrip : oHit.ColumnIndex >= 0 ? Columns[oHit.ColumnIndex].HeaderCell.ContextMenuStrip : null;
            if (oPopup != null) { oPopup.Show(this, e.Location); }
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e) {
            // On Mono, header clicks with other buttons skip the base handler, which is where
            // sorting happens.
            if (e.Button.Equals(MouseButtons.Left) || !_IsMono) { base.OnColumnHeaderMouseClick(e); }
        }

        /// <summary>
        /// Mono's DataGridView copies the hidden columns too, where .NET copies the shown ones
        /// only. Under Mono the text is made here: the shown headers, then each selected row.
        /// </summary>
        public override DataObject GetClipboardContent() {
            if (!_IsMono) { return base.GetClipboardContent(); }

            // Shown columns in display order, as they appear on screen.
            List<DataGridViewColumn> oColumns = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            // The leading tab leaves an empty first cell for the row-header column, and each row
            // line starts with one too. For shown columns A and B and two selected rows the text
            // is "\tA\tB\r\n\ta1\tb1\r\n\ta2\tb2", rows in grid order.
            StringBuilder oText = new StringBuilder("\t" + string.Join("\t", oColumns.Select(c => c.HeaderText)));
            foreach (DataGridViewRow oRow in Rows.Cast<DataGridViewRow>().Where(r => r.Selected)) {
                oText.Append("\r\n\t" + string.Join("\t", oColumns.Select(c => oRow.Cells[c.Index].FormattedValue)));
            }
            return new DataObject(DataFormats.UnicodeText, oText.ToString());
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e) {
            // A Ctrl-click goes only to the controller; the base handler, and any selection change
            // it makes, is skipped.
            if ((ModifierKeys & Keys.Control).Equals(Keys.Control)) {
                _Controller._OnRowClick(this, e);
                return;
            }

            base.OnCellMouseDown(e);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) {
            if (!_AllowPaint) { return; }

            // Header cells have a negative index and are formatted normally.
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0) {
                DataGridViewRow oRow = Rows[e.RowIndex];
                DataGridViewColumn oColumn = Columns[e.ColumnIndex];
                // Every row must hold a symbol in the "s" column, and the controller's tables must
                // give a target and a share count for it.
                string sSymbol = oRow.Cells["s"].Value.ToString();
                
                double fTarget = _Controller._Targets[sSymbol];
                int iShares = _Controller._Shares[sSymbol];

                bool bTargetUndefined = fTarget == 0;
                bool bSharesUndefined = iShares == 0;

                // Names starting with T are target columns and names starting with G are gain
                // columns. A zero target or zero shares means the value is unset, so the cell
                // shows blank instead of a number.
                bool bIsTarget = oColumn.Name.StartsWith("T");
                bool bIsGain = oColumn.Name.StartsWith("G");

                if ((bIsTarget && bTargetUndefined) || (bIsGain && bSharesUndefined)) {
                    e.FormattingApplied = true;
                    e.Value = "";

                    return;
                }
            }

            base.OnCellFormatting(e);
        }

        protected override void OnPaint(PaintEventArgs e) {
            if (!_AllowPaint) { return; }

            foreach (DataGridViewRow oRow in Rows) {
                bool bAltRow = oRow.Index % 2 == 1;
                
                string sSymbol = oRow.Cells["s"].Value.ToString();
                
                // Price 10.50, target 11, purchase 9.25 and 4 shares give a target change of -0.50
                // and a gain of (10.50 - 9.25) × 4 = 5.00. A zero target or zero shares makes that
                // value 0, which leaves the cell uncoloured.
                double fValue = Math.Round((double)oRow.Cells["l90"].Value, 2);
                double fTarget = _Controller._Targets[sSymbol];
                double fPurchase = _Controller._Purchases[sSymbol];
                int iShares = _Controller._Shares[sSymbol];

                bool bTargetUndefined = fTarget == 0;
                bool bSharesUndefined = iShares == 0;

                double fTargetChange = bTargetUndefined ? 0 : fValue - fTarget;
                double fGainLoss = bSharesUndefined ? 0 : Math.Round((fValue - fPurchase) * iShares, 2);

                // On the first paint, row 0 becomes the selected symbol, so a selection exists
                // before the user picks one.
                if (_Controller._FirstPaint && oRow.Index == 0) {
                    _Controller._FirstPaint = false;
                    _Controller._SelectedSymbol = sSymbol;
                }

                // Selection follows the symbol, not the row index, so after a sort or reload the
                // same stock stays selected and _SelectedRow is updated.
                if (sSymbol.Equals(_Controller._SelectedSymbol)) {
                    _Controller._SelectedRow = oRow.Index;

                    // Mono repaints the grid whenever the current cell or the selection is set,
                    // even to what it already is, where .NET does nothing; painting would never
                    // end, so both are set only when they change.
                    if (CurrentCell == null || CurrentCell.RowIndex != oRow.Index) { CurrentCell = this[0, oRow.Index]; }
                    if (!oRow.Selected) { oRow.Selected = true; }
                    _Controller._SetInfo();
                }

                foreach (DataGridViewColumn oColumn in Columns) {
                    DataGridViewCell oCell = oRow.Cells[oColumn.Name];
                    // Every column's Tag must hold a bool; true means the value's sign colours its
                    // text through _SetForeground.
                    bool bAltCellColor = (bool)oColumn.Tag;

                    // Columns whose names start with TC or GC get a background colour by sign;
                    // they are tested before Tag, so their Tag value is not used.
                    bool bIsTargetChange = oColumn.Name.StartsWith("TC");
                    bool bIsGainLoss = oColumn.Name.StartsWith("GC");

                    if (bIsTargetChange || bIsGainLoss) {
                        _SetBackground(oCell, bAltRow, bIsTargetChange, bIsTargetChange ? fTargetChange : fGainLoss);
                    }
                    else if (bAltCellColor) {
                        _SetForeground(oCell, bAltRow);
                    }
                }
            }

            base.OnPaint(e);
        }

        private void _SetForeground(DataGridViewCell oCell, bool bAltRow) {
            // The cell value must be a double. Above zero is green and below zero red; zero leaves
            // Color.Empty, so the default style applies.
            double fValue = Math.Round((double)oCell.Value, 2);

            Color oRed = (bAltRow ? _Controller._AltRed : _Controller._RowRed);
            Color oGreen = (bAltRow ? _Controller._AltGreen : _Controller._RowGreen);

            Color oColor = Color.Empty;

            oColor = (fValue < 0 ? oRed : oColor);
            oColor = (fValue > 0 ? oGreen : oColor);

            oCell.Style.ForeColor = oColor;
            oCell.Style.SelectionForeColor = oColor;
        }

        /// <summary>
        /// bAltScheme selects the over/under set used for target change instead of the gain/loss
        /// set.
        /// </summary>
        private void _SetBackground(DataGridViewCell oCell, bool bAltRow, bool bAltScheme, double fValue) {
            Color oOverSelect = (bAltScheme ? _SelOver : _SelGain);
            Color oUnderSelect = (bAltScheme ? _SelUnder : _SelLoss);
            Color oOverCell = (bAltRow ? _AltGain : _RowGain);
            Color oUnderCell = (bAltRow ? _AltLoss : _RowLoss);

            if (bAltScheme) {
                oOverCell = (bAltRow ? _AltOver : _RowOver);
                oUnderCell = (bAltRow ? _AltUnder : _RowUnder);
            }

            Color oRightBackColor = Color.Empty;
            Color oRightSelectColor = Color.Empty;

            Color oLeftBackColor = Color.Empty;
            Color oLeftSelectColor = Color.Empty;

            Color oOverBackground = RowsDefaultCellStyle.BackColor;
            Color oOverDefaultSelect = RowsDefaultCellStyle.SelectionBackColor;

            Color oUnderBackground = AlternatingRowsDefaultCellStyle.BackColor;
            Color oUnderDefaultSelect = AlternatingRowsDefaultCellStyle.SelectionBackColor;

            // The text takes the background of the other row style: an alternating row gets the
            // normal rows' back colour, and a normal row gets the alternating one.
            Color oCarryOverBackground = (bAltRow ? oOverBackground : oUnderBackground);
            Color oCarryOverSelect = (bAltRow ? oOverDefaultSelect : oUnderDefaultSelect);


            if (fValue < 0) {
                oRightBackColor = oUnderCell;
                oRightSelectColor = oUnderSelect;

                oLeftBackColor = oCarryOverBackground;
                oLeftSelectColor = oCarryOverSelect;
            }
            else if (fValue > 0) {
                oRightBackColor = oOverCell;
                oRightSelectColor = oOverSelect;

                oLeftBackColor = oCarryOverBackground;
                oLeftSelectColor = oCarryOverSelect;
            }

            // For a zero value all four colours stay Empty, which clears any colour left from an
            // earlier paint.
            oCell.Style.BackColor = oRightBackColor;
            oCell.Style.SelectionBackColor = oRightSelectColor;

            oCell.Style.ForeColor = oLeftBackColor;
            oCell.Style.SelectionForeColor = oLeftSelectColor;
        }
    }


    /////////////////////////////////////////////////////////////////
    // Socket
    /////////////////////////////////////////////////////////////////

    internal class _Socket {
        /// <summary>
        /// Close sets Disposed; Dispose is only set to false at construction here.
        /// </summary>
        public bool Disposed;
        public bool Dispose;

        public Socket Socket;

        /// <summary>
        /// Hash code of the socket given at construction, or -1 for none. CurrentSocketId gives the
        /// same for whatever Socket holds now, so the two can be compared.
        /// </summary>
        public int SocketId;

        public int CurrentSocketId { get { return (Socket == null ? -1 : Socket.GetHashCode()); } }

        public _Socket(Socket oSocket) {
            Disposed = false;
            Dispose = false;

            SocketId = (oSocket == null ? -1 : oSocket.GetHashCode());

            Socket = oSocket;
        }

        /// <summary>
        /// Marks the wrapper disposed even when it holds no socket; errors from disconnecting and
        /// closing are swallowed.
        /// </summary>
        public void Close() {
            Disposed = true;
            
            if (CurrentSocketId == -1) { return; }

            if (Socket.Connected) { try { Socket.Disconnect(false); } catch { } }
            try { Socket.Close(); } catch { }
        }
    }


    /////////////////////////////////////////////////////////////////
    // Index
    /////////////////////////////////////////////////////////////////

    internal struct _Index {
        public string Average;
        public string Change;
        public string Percent;

        public _Index(string sAverage, string sChange, string sPercent) {
            Average = sAverage;
            Change = sChange;
            Percent = sPercent;
        }

        /// <summary>
        /// Reads only the start of the change text: "-0.42" gives -1, "0.00" gives 0, and "+1.10"
        /// or "1.10" gives 1.
        /// </summary>
        public int GetDelta() {
            if (Change.StartsWith("-")) { return -1; }
            if (Change.StartsWith("0.00")) { return 0; }

            return 1;
        }
    }
}
