/*
 * Custom DataGridView cells for a file list. One cell paints a lock image when its value converts
 * to true. The other paints a name with a shell icon, its own selection highlight and text, and
 * filters keystrokes while it is edited. The name cell reads its row's Extension from the grid's
 * DataSource, which must be a List of GridRow indexed by row, to choose a folder icon or a
 * file-type icon. Program.USE_COMPATIBLE_TEXT_RENDERING picks GDI+ or GDI text drawing, and
 * MainWindow.WindowActive picks the highlight colours.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using QuavoLix.Classes;

namespace QuavoLix.Ui.Controls {
    #region Cells

    /// <summary>
    /// Ignores the grid's style and selection: it paints a white background, then the lock image
    /// when the value is true.
    /// </summary>
    public class DataGridViewEncriptedCell : DataGridViewCell {
        public static readonly Size IconSize = new Size(16, 16);

        public override Type FormattedValueType {
            get {
                return typeof(string);
            }
        }
        /// <summary>
        /// Reserves 20 extra pixels for the 16-pixel icon, which is drawn 2 pixels in.
        /// </summary>
        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize) {
            Size size = base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
            return new Size(size.Width + 20, size.Height);
        }
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            graphics.FillRectangle(Brushes.White, cellBounds);
            try {
                // Convert.ToBoolean throws on values it cannot convert, and the catch then leaves
                // a plain white cell. The icon is centred vertically, so a 22-pixel row puts it 3
                // pixels down.
                if(Convert.ToBoolean(value))
                    graphics.DrawImage(Properties.Resources._lock, new Rectangle(cellBounds.Left + 2, (int)((cellBounds.Height - (float)IconSize.Height) / 2) + cellBounds.Top, IconSize.Width, IconSize.Height));
            } catch { }
        }
    }
    /// <summary>
    /// The grid builds this column's cells from the DataGridViewNameCell template.
    /// </summary>
    public class DataGridViewNameColumn : DataGridViewColumn {
        public DataGridViewNameColumn() {
            this.CellTemplate = new DataGridViewNameCell();
        }
    }
    public class DataGridViewNameCell : DataGridViewTextBoxCell {
        public static readonly Size IconSize = new Size(16, 16);

        private static readonly Color _HighlightForeColor = Color.FromArgb(255, 65, 65, 65);
        private static readonly Color _NormalForeColor = ColorTranslator.FromHtml("#313131");

        private static readonly Brush _HighlightBrush = new SolidBrush(Color.FromArgb(255, 211, 229, 252));
        private static readonly Brush _HighlightForeBrush = new SolidBrush(_HighlightForeColor);
        private static readonly Brush _NormalForeBrush = new SolidBrush(_NormalForeColor);

        /// <summary>
        /// Holds the editing TextBox while this cell is being edited, so that DetachEditingControl
        /// can remove the key handler.
        /// </summary>
        private TextBox _EditControl = null;


        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle) {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            _EditControl = this.DataGridView.EditingControl as TextBox;
            // This pairs with the removal in DetachEditingControl. Without that removal, a reused
            // editing control would gain one more handler on each edit.
            _EditControl.KeyPress += new KeyPressEventHandler(_EditControl_KeyPress);
        }

        void _EditControl_KeyPress(object sender, KeyPressEventArgs e) {
            // Swallows characters that are not allowed in file names, and any key once the text is
            // already longer than 259 characters. Control characters such as Backspace are exempt
            // from the file-name test.
            if((!char.IsControl(e.KeyChar) && Array.IndexOf<char>(Path.GetInvalidFileNameChars(), e.KeyChar) > -1) || _EditControl.Text.Length > 259)
                e.Handled = true;
        }
        public override void DetachEditingControl() {
            if(_EditControl != null) {
                _EditControl.ClearUndo();
                _EditControl.KeyPress -= new KeyPressEventHandler(_EditControl_KeyPress);
                _EditControl = null;
            }
            base.DetachEditingControl();
        }
        

        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize) {
            Size size = base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
            // Widens the preferred size by the icon width plus 4 pixels of padding.
            return new Size(size.Width + IconSize.Width + 4, size.Height);
        }
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            // The base paint runs first. Outside edit mode its output is then covered in white, so
            // the cell shows only the icon and text drawn below.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            Point currentCell = this.DataGridView.CurrentCellAddress;
            // While the editing TextBox sits over this cell, nothing more is drawn on top of it.
            bool cellInEditMode = ((currentCell.X == this.ColumnIndex) && (currentCell.Y == rowIndex) && (this.DataGridView.EditingControl != null));

            if(cellInEditMode == false) {

                graphics.FillRectangle(Brushes.White, cellBounds);

                bool selected = (cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
                // This throws if DataSource is not a List of GridRow. A null Extension marks a
                // folder.
                string extension = (DataGridView.DataSource as List<Classes.GridRow>)[rowIndex].Extension;

                //draw icon
                string str = formattedValue.ToString();
                Icon icon;
                if(extension == null)
                    icon = FileUtils.GetDirectoryIcon(selected);
                else {
                    icon = FileUtils.GetFileIconFromExtension(extension, false, selected);
                }
                graphics.DrawIcon(icon, new Rectangle(cellBounds.Left + 2, (int)((cellBounds.Height - (float)IconSize.Height) / 2) + cellBounds.Top, IconSize.Width, IconSize.Height));

                if(value != null && string.IsNullOrEmpty(value.ToString()) == false) {
                    // Text starts 20 pixels in: a 2-pixel margin, the 16-pixel icon and 2 more
                    // pixels.
                    int x = 20;
                    
                    SizeF size = Program.USE_COMPATIBLE_TEXT_RENDERING ? graphics.MeasureString(str, cellStyle.Font) : System.Windows.Forms.TextRenderer.MeasureText(graphics, str, cellStyle.Font);

                    // The highlight box is the measured text size plus 5 pixels, centred
                    // vertically and raised 2 pixels. It is light grey when the main window is
                    // inactive.
                    if(selected)
                        graphics.FillRectangle(MainWindow.WindowActive ? _HighlightBrush : Brushes.LightGray, new Rectangle(cellBounds.Left + x, cellBounds.Top + (int)((cellBounds.Height - size.Height) / 2) - 2, (int)size.Width + 5, (int)size.Height + 5));

                    if(Program.USE_COMPATIBLE_TEXT_RENDERING) {
                        StringFormat format = new StringFormat();
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Center;
                        format.Trimming = StringTrimming.Character;
                        format.FormatFlags = StringFormatFlags.NoWrap;

                        // Selected text is dark on the highlight when the window is active, and
                        // white on grey when it is not.
                        Brush textBrush = selected ? MainWindow.WindowActive ? _HighlightForeBrush : Brushes.White : _NormalForeBrush;

                        graphics.DrawString(str, cellStyle.Font, textBrush, new RectangleF(cellBounds.Left + x, cellBounds.Top, cellBounds.Width - x, cellBounds.Height), format);
                        // StringFormat wraps a GDI+ object, so it is disposed after each draw.
                        format.Dispose();
                    } else {
                        Color textColor = selected ? MainWindow.WindowActive ? _HighlightForeColor : Color.White : _NormalForeColor;
                        // TextRenderer draws with GDI and adds an ellipsis when the name overflows
                        // the cell.
                        System.Windows.Forms.TextRenderer.DrawText(graphics, str, cellStyle.Font, new Rectangle(cellBounds.Left + x, cellBounds.Top, cellBounds.Width - x, cellBounds.Height), textColor, System.Windows.Forms.TextFormatFlags.EndEllipsis | System.Windows.Forms.TextFormatFlags.VerticalCenter);
                    }
                }
            }
        }
    }

    #endregion
}
