/*
 * Freezes the grid as a dimmed snapshot with a caption while work is pending, and reports when the
 * user starts dragging cells that are already selected. Setting Wait to true captures the grid's
 * pixels through DrawControlToBitmap. Until Wait is cleared, OnPaint draws that bitmap under a
 * translucent layer with WaitText, not the live grid. The mouse handlers share a drag start point
 * and the Dragging flag. A press on a selected cell of column 2 records the point, a move past a
 * small threshold raises DragStart, and any mouse up resets both.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuavoLix.Ui.Controls
{
    public class UzDataGridView : DataGridView
    {
        /// <summary>
        /// Snapshot shown while waiting; this control owns it and disposes it when Wait is cleared.
        /// </summary>
        private Bitmap _Shot = null;
        /// <summary>
        /// Screen position of a press on a selected cell in column 2; Point.Empty means no drag can
        /// start.
        /// </summary>
        private Point _DragStartPoint = Point.Empty;

        public UzDataGridView()
        {
            // User painting with double buffering lets OnPaint replace the whole image while
            // waiting.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Columns are not created from the data source, so callers must add them.
            AutoGenerateColumns = false;
        }

        private bool _Dragging;

        internal bool Dragging
        {
            get { return _Dragging; }
            private set { _Dragging = value; }
        }

        public event EventHandler DragStart;

        private bool _Wait;

        internal bool Wait
        {
            get { return _Wait; }
            set
            {
                _Wait = value;
                if (value)
                {
                    MainWindow.SyncDelegate syncDelegate = delegate ()
                    {
                        // A minimized or collapsed grid has zero width or height, and a Bitmap
                        // cannot be built at that size; then no snapshot is taken and OnPaint
                        // falls back to normal painting. The snapshot is kept only once drawn, so
                        // the grid paints itself normally into it.
                        if (this.Width > 0 && this.Height > 0)
                        {
                            Bitmap shot = new Bitmap(this.Width, this.Height);
                            DrawControlToBitmap(this, shot, new Rectangle(0, 0, this.Width, this.Height));
                            _Shot = shot;
                        }
                    };

                    // The capture goes through MainWindow.SendSync rather than running inline; the
                    // Refresh below repaints with whatever snapshot exists by then.
                    MainWindow.SendSync(syncDelegate, false);
                }
                else
                {
                    // Clearing the snapshot returns OnPaint to normal grid painting.
                    if (_Shot != null)
                    {
                        _Shot.Dispose();
                        _Shot = null;
                    }
                }

                this.Refresh();
            }
        }

        private string _WaitText;

        internal string WaitText
        {
            get { return _WaitText; }
            set { _WaitText = value; }
        }

        [DllImport("Gdi32.dll")]
        private static extern Int32 BitBlt(IntPtr hdcDest, Int32 nXDest, Int32 nYDest, Int32 nWidth, Int32 nHeight, IntPtr hdcSrc, Int32 nXSrc, Int32 nYSrc, UInt32 dwRop);

        [DllImportAttribute("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, int lParam);

        /// <summary>
        /// Copies the control's current image into destBitmap at destBounds, always reading from
        /// the control's top-left corner. The control is first sent a message carrying its own
        /// device context, then BitBlt copies that area. Each device context is released before its
        /// Graphics object is disposed.
        /// </summary>
        internal static void DrawControlToBitmap(Control srcControl, Bitmap destBitmap, Rectangle destBounds)
        {
            using (Graphics srcG = srcControl.CreateGraphics())
            {
                IntPtr hdc1 = srcG.GetHdc();
                SendMessage(srcControl.Handle, 0x0317, hdc1, 0x1E);
                using (Graphics destG = Graphics.FromImage(destBitmap))
                {
                    IntPtr hdc2 = destG.GetHdc();
                    BitBlt(hdc2, destBounds.X, destBounds.Y, destBounds.Width, destBounds.Height, hdc1, 0, 0, 0x00CC0020);
                    destG.ReleaseHdc(hdc2);
                }
                srcG.ReleaseHdc(hdc1);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _DragStartPoint = Point.Empty;
            Dragging = false;
            base.OnMouseUp(e);
        }

        protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
        {
            _DragStartPoint = Point.Empty;
            Dragging = false;
            base.OnCellMouseUp(e);
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            _DragStartPoint = Point.Empty;
            Dragging = false;
            // Pressing an already selected cell returns before the base handler, so the selection
            // stays intact for dragging; only column 2 also arms a drag. Header cells (index -1)
            // and unselected cells fall through to normal selection.
            try { if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && this[e.ColumnIndex, e.RowIndex].Selected) { if (e.ColumnIndex == 2) _DragStartPoint = Cursor.Position; return; } }
            catch { _DragStartPoint = Point.Empty; Dragging = false; }
            try { base.OnCellMouseDown(e); }
            catch { }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // During a drag, moves are not passed to the grid, so the selection does not follow
            // the cursor.
            if (Dragging)
                return;
            // Distances use screen coordinates from Cursor.Position, like the stored start point.
            // From a start at (100, 100), a cursor at (106, 100) starts the drag, but (105, 100)
            // does not, since the test is strictly greater than 5.
            if ((e.Button == System.Windows.Forms.MouseButtons.Left) && !_Dragging && !_DragStartPoint.IsEmpty && (Math.Abs(_DragStartPoint.X - Cursor.Position.X) > 5 || Math.Abs(_DragStartPoint.Y - Cursor.Position.Y) > 5))
            {
                // Dragging is set before DragStart is raised, so later moves are ignored even if a
                // handler throws.
                Dragging = true; if (DragStart != null) { try { DragStart(this, EventArgs.Empty); } catch (NullReferenceException) { } }
            }
            else
            {
                try { base.OnMouseMove(e); }
                catch { }
            }
        }

        protected override void SetSelectedCellCore(int columnIndex, int rowIndex, bool selected)
        {
            // Selection changes for any column other than 2 are dropped, so only cells in that
            // column can become or stop being selected.
            if (columnIndex == 2)
                base.SetSelectedCellCore(columnIndex, rowIndex, selected);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Needs both Wait and an existing snapshot; without a snapshot the live grid is
            // painted.
            if (_Wait && _Shot != null)
            {
                e.Graphics.DrawImage(_Shot, 0, 0);
                // Alpha 150 of 255 dims the snapshot but leaves it visible.
                Brush sb = new SolidBrush(Color.FromArgb(150, ColorTranslator.FromHtml("#6a6e79")));
                e.Graphics.FillRectangle(sb, new Rectangle(0, 0, this.Width, this.Height));
                sb.Dispose();
                var font = new Font("Arial", 12, FontStyle.Bold, GraphicsUnit.Point);
                var displayText = WaitText ?? "";
                // The text box starts 200 pixels above the bottom edge and has the grid's full
                // size, with the text centered in it.
                var y = this.Height - 200;
                // Only this path upper-cases the caption; TextRenderer draws it as given.
                if (Program.USE_COMPATIBLE_TEXT_RENDERING)
                {
                    var format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.None;
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    e.Graphics.DrawString(displayText.ToUpperInvariant(),
                        font,
                        Brushes.White,
                        new RectangleF(0, y, this.Width, this.Height),
                        format);
                    format.Dispose();
                }
                else
                    TextRenderer.DrawText(e.Graphics,
                        displayText,
                        font,
                        new Rectangle(0, y, this.Width, this.Height),
                        System.Drawing.Color.White,
                        TextFormatFlags.HorizontalCenter |
                        TextFormatFlags.NoClipping |
                        TextFormatFlags.VerticalCenter);
                font.Dispose();
            }
            else
                base.OnPaint(e);
        }

        protected override void PaintBackground(Graphics graphics, Rectangle clipBounds, Rectangle gridBounds)
        {
            // Adds nothing to the base background painting.
            base.PaintBackground(graphics, clipBounds, gridBounds);
        }
    }
}
