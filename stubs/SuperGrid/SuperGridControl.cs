// Stand-in for DevComponents' SuperGridControl (a commercial library that no registry serves): only
// the members that SysDataGridView2 uses. A DataGridView child in virtual mode draws, scrolls and
// edits; its first row is the filter row. LicenseKey is a plain value: nothing is checked or
// unlocked by it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.SuperGrid
{
    public class SuperGridControl : Control
    {
        private const int FilterGlyphWidth = 14;
        private static readonly Image EmptyImage = new Bitmap(1, 1);
        private int m_UpdateCount;
        private bool m_ClickEdit;
        internal readonly DataGridView View = new FilterRowView();

        public SuperGridControl()
        {
            View.Dock = DockStyle.Fill;
            View.VirtualMode = true;
            View.AllowUserToAddRows = false;
            View.AllowUserToDeleteRows = false;
            View.AllowUserToResizeRows = false;
            View.EditMode = DataGridViewEditMode.EditProgrammatically;
            View.CellValueNeeded += View_CellValueNeeded;
            View.CellValuePushed += View_CellValuePushed;
            View.CellBeginEdit += View_CellBeginEdit;
            View.CellEndEdit += delegate { ActiveFilterPanel = null; };
            View.CellClick += View_CellClick;
            View.ColumnHeaderMouseClick += View_ColumnHeaderMouseClick;
            View.CellPainting += View_CellPainting;
            Controls.Add(View);
            PrimaryGrid = new GridPanel(this);
        }

        public GridPanel PrimaryGrid { get; private set; }
        public string LicenseKey { get; set; }
        public FilterPanel ActiveFilterPanel { get; private set; }

        public event EventHandler<GridVirtualRowEventArgs> LoadVirtualRow;
        public event EventHandler<GridColumnHeaderClickEventArgs> ColumnHeaderClick;
        public event EventHandler<GridFilterHeaderClickEventArgs> FilterHeaderClick;
        public event EventHandler<GridFilterBeginEditEventArgs> FilterBeginEdit;
        public event EventHandler<GridFilterEndEditEventArgs> FilterEndEdit;

        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        public void EndUpdate()
        {
            m_UpdateCount = Math.Max(0, m_UpdateCount - 1);
            SyncRows();
        }

        /// <summary>1 while the filter row is shown above the rows, else 0.</summary>
        internal int FilterRows
        {
            get { return PrimaryGrid.EnableFiltering && PrimaryGrid.Filter.Visible && View.Columns.Count > 0 ? 1 : 0; }
        }

        internal DataGridViewRow ViewRow(int index)
        {
            return View.Rows[index + FilterRows];
        }

        internal void OnLoadVirtualRow(GridVirtualRowEventArgs e)
        {
            if (LoadVirtualRow != null)
                LoadVirtualRow(this, e);
        }

        internal void AddViewColumn(GridColumn column)
        {
            View.Columns.Add(column.CreateViewColumn());
            SyncRows();
        }

        /// <summary>Gives the DataGridView one row for the filter row and one for each grid row.</summary>
        internal void SyncRows()
        {
            if (m_UpdateCount > 0 || PrimaryGrid == null)
                return;
            int count = View.Columns.Count == 0 ? 0 : FilterRows + PrimaryGrid.RowCount;
            if (View.RowCount != count)
                View.RowCount = count;
            if (FilterRows == 1)
            {
                DataGridViewRow filterRow = View.Rows[0];
                filterRow.Frozen = true;
                filterRow.DefaultCellStyle.BackColor = SystemColors.Info;
                for (int i = 0; i < filterRow.Cells.Count; i++)
                {
                    if (!(filterRow.Cells[i] is DataGridViewTextBoxCell))
                    {
                        filterRow.Cells.RemoveAt(i);
                        filterRow.Cells.Insert(i, new DataGridViewTextBoxCell());
                    }
                }
            }
            View.Invalidate();
        }

        private void View_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < FilterRows)
            {
                e.Value = PrimaryGrid.Columns[e.ColumnIndex].FilterText;
                return;
            }
            object value = PrimaryGrid.GetValue(e.RowIndex - FilterRows, e.ColumnIndex);
            byte[] bytes = value as byte[];
            if (bytes != null)
            {
                try { value = Image.FromStream(new System.IO.MemoryStream(bytes)); }
                catch (ArgumentException) { value = null; }
            }
            if (value is DBNull)
                value = null;
            e.Value = value == null && View.Columns[e.ColumnIndex] is DataGridViewImageColumn ? EmptyImage : value;
        }

        /// <summary>
        /// Raises FilterBeginEdit for the column; returns false when a handler changed the
        /// column's filter itself or opened a form (a filter dialog or an alert), which ends the edit there.
        /// </summary>
        private bool BeginFilterEdit(GridColumn column)
        {
            object value = column.FilterValue;
            object display = column.FilterDisplayValue;
            int forms = Application.OpenForms.Count;
            bool formOpened = false;
            EventHandler idle = delegate { formOpened |= Application.OpenForms.Count > forms; };
            ActiveFilterPanel = column.FilterPanel;
            Application.Idle += idle;
            if (FilterBeginEdit != null)
                FilterBeginEdit(this, new GridFilterBeginEditEventArgs(column.FilterPanel));
            Application.Idle -= idle;
            if (!formOpened && Equals(value, column.FilterValue) && Equals(display, column.FilterDisplayValue))
                return true;
            ActiveFilterPanel = null;
            View.Invalidate();
            return false;
        }

        private void EndFilterEdit(GridColumn column, object value)
        {
            column.FilterValue = value;
            if (FilterEndEdit != null)
                FilterEndEdit(this, new GridFilterEndEditEventArgs());
            ActiveFilterPanel = null;
            PrimaryGrid.ApplyFilter();
        }

        private void View_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != 0 || e.ColumnIndex < 0 || FilterRows == 0)
                return;
            GridColumn column = PrimaryGrid.Columns[e.ColumnIndex];
            if (column.FilterEditType != FilterEditType.CheckBox)
            {
                View.CurrentCell = View[e.ColumnIndex, 0];
                m_ClickEdit = true;
                View.BeginEdit(true);
                m_ClickEdit = false;
            }
            else if (BeginFilterEdit(column))
            {
                string value = Convert.ToString(column.FilterValue);
                EndFilterEdit(column, value == "" ? "Checked" : value == "Checked" ? "Unchecked" : "");
            }
        }

        private void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            e.Cancel = !m_ClickEdit || e.RowIndex >= FilterRows || !BeginFilterEdit(PrimaryGrid.Columns[e.ColumnIndex]);
        }

        private void View_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < FilterRows)
                EndFilterEdit(PrimaryGrid.Columns[e.ColumnIndex], Convert.ToString(e.Value));
        }

        private bool ShowsFilterGlyph
        {
            get { return PrimaryGrid.ColumnHeader.FilterImageVisibility == ImageVisibility.Always; }
        }

        /// <summary>Where a header's filter glyph starts: left of the place of the sort arrow.</summary>
        private static int GlyphLeft(int headerWidth)
        {
            return Math.Max(0, headerWidth - 2 * FilterGlyphWidth);
        }

        private void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            GridColumn column = PrimaryGrid.Columns[e.ColumnIndex];
            Rectangle cell = View.GetCellDisplayRectangle(e.ColumnIndex, -1, false);
            if (e.Button == MouseButtons.Left && ShowsFilterGlyph && e.X >= GlyphLeft(cell.Width) && e.X < GlyphLeft(cell.Width) + FilterGlyphWidth)
            {
                ActiveFilterPanel = column.FilterPanel;
                if (FilterHeaderClick != null)
                    FilterHeaderClick(this, new GridFilterHeaderClickEventArgs());
                ActiveFilterPanel = null;
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                foreach (GridColumn sorted in PrimaryGrid.SortColumns)
                {
                    if (sorted != column)
                    {
                        sorted.SortDirection = SortDirection.None;
                        sorted.SortIndicator = SortIndicator.None;
                    }
                }
                column.SortDirection = column.SortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
                PrimaryGrid.SortColumns.Clear();
                PrimaryGrid.SortColumns.Add(column);
                PrimaryGrid.SortBound(column);
            }
            if (ColumnHeaderClick != null)
                ColumnHeaderClick(this, new GridColumnHeaderClickEventArgs(PrimaryGrid, column,
                    new MouseEventArgs(e.Button, e.Clicks, View.Left + cell.X + e.X, View.Top + cell.Y + e.Y, e.Delta)));
        }

        /// <summary>Draws a column header's image and, when shown, its filter glyph.</summary>
        private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.ColumnIndex < 0)
                return;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            Image image = PrimaryGrid.Columns[e.ColumnIndex].HeaderStyles.Default.Image;
            Rectangle bounds = e.CellBounds;
            if (image != null)
                e.Graphics.DrawImage(image, bounds.X + (bounds.Width - image.Width) / 2, bounds.Y + (bounds.Height - image.Height) / 2);
            if (ShowsFilterGlyph)
            {
                Rectangle glyph = new Rectangle(bounds.X + GlyphLeft(bounds.Width), bounds.Y + (bounds.Height - 10) / 2, 10, 10);
                if (PrimaryGrid.ColumnHeader.FilterImage != null)
                    e.Graphics.DrawImage(PrimaryGrid.ColumnHeader.FilterImage, glyph);
                else
                    e.Graphics.FillPolygon(Brushes.DimGray, new Point[] {
                        new Point(glyph.Left, glyph.Top), new Point(glyph.Right, glyph.Top),
                        new Point(glyph.Left + 6, glyph.Top + 5), new Point(glyph.Left + 6, glyph.Bottom),
                        new Point(glyph.Left + 4, glyph.Bottom), new Point(glyph.Left + 4, glyph.Top + 5) });
            }
            e.Handled = true;
        }
    }

    /// <summary>Enter in a filter cell (the only cells ever in edit mode) ends the edit there, as a
    /// filter row's Enter does, instead of moving down to a row that the new filter may remove.</summary>
    internal class FilterRowView : DataGridView
    {
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData != Keys.Enter || !IsCurrentCellInEditMode)
                return base.ProcessDialogKey(keyData);
            EndEdit();
            return true;
        }
    }
}
