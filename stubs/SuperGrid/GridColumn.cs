// Stand-in for DevComponents' SuperGrid library (not served by any registry): a grid column, shown
// by one column of the DataGridView that SuperGridControl hosts.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace DevComponents.DotNetBar.SuperGrid
{
    public class GridColumn
    {
        private bool m_Visible = true;
        private string m_HeaderText;
        private int m_Width = 100;
        private SortIndicator m_SortIndicator;
        internal DataGridViewColumn ViewColumn;

        public GridColumn()
        {
            FilterPanel = new FilterPanel(this);
        }

        public string Name { get; set; }
        public Type DataType { get; set; }
        public int ColumnIndex { get; internal set; }
        public bool ReadOnly { get; set; }
        public ColumnAutoSizeMode AutoSizeMode { get; set; }
        public ColumnResizeMode ResizeMode { get; set; }
        public FilterEditType FilterEditType { get; set; }
        public Type EditorType { get; set; }
        public object[] EditorParams { get; set; }
        public SortDirection SortDirection { get; set; }
        public object FilterValue { get; set; }
        public object FilterDisplayValue { get; set; }
        public string FilterExpr { get; set; }
        public VisualStyles HeaderStyles = new VisualStyles();
        public VisualStyles CellStyles = new VisualStyles();
        internal FilterPanel FilterPanel { get; private set; }

        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; if (ViewColumn != null) ViewColumn.Visible = value; }
        }

        public string HeaderText
        {
            get { return m_HeaderText; }
            set { m_HeaderText = value; if (ViewColumn != null) ViewColumn.HeaderText = value; }
        }

        public int Width
        {
            get { return m_Width; }
            set { m_Width = value; if (ViewColumn != null) ViewColumn.Width = value; }
        }

        public SortIndicator SortIndicator
        {
            get { return m_SortIndicator; }
            set
            {
                m_SortIndicator = value;
                if (ViewColumn != null)
                    ViewColumn.HeaderCell.SortGlyphDirection = value == SortIndicator.Ascending ? SortOrder.Ascending
                        : value == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
            }
        }

        /// <summary>The text that the filter row shows for this column.</summary>
        internal object FilterText
        {
            get { return string.IsNullOrEmpty(Convert.ToString(FilterDisplayValue)) ? FilterValue : FilterDisplayValue; }
        }

        internal DataGridViewColumn CreateViewColumn()
        {
            DataGridViewColumn column;
            if (DataType == typeof(bool))
            {
                column = new DataGridViewCheckBoxColumn();
            }
            else if (EditorType != null || DataType == typeof(Image) || DataType == typeof(byte[]))
            {
                DataGridViewImageColumn imageColumn = new DataGridViewImageColumn();
                imageColumn.DefaultCellStyle.NullValue = null;
                if (EditorType != null && ((GridImageEditControl)Activator.CreateInstance(EditorType, EditorParams)).ImageSizeMode == ImageSizeMode.Squeeze)
                    imageColumn.ImageLayout = DataGridViewImageCellLayout.Zoom;
                column = imageColumn;
            }
            else
            {
                column = new DataGridViewTextBoxColumn();
            }
            column.Name = Name;
            column.HeaderText = HeaderText;
            column.Visible = Visible;
            column.Width = Width;
            column.SortMode = DataGridViewColumnSortMode.Programmatic;
            if (AutoSizeMode == ColumnAutoSizeMode.Fill)
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            if (ResizeMode == ColumnResizeMode.None)
                column.Resizable = DataGridViewTriState.False;
            if (CellStyles.Default.Alignment == Alignment.MiddleCenter)
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ViewColumn = column;
            return column;
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridPanel m_Panel;

        internal GridColumnCollection(GridPanel panel)
        {
            m_Panel = panel;
        }

        public GridColumn this[string name]
        {
            get
            {
                foreach (GridColumn column in this)
                {
                    if (column.Name == name)
                        return column;
                }
                return null;
            }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        protected override void InsertItem(int index, GridColumn column)
        {
            base.InsertItem(index, column);
            column.ColumnIndex = index;
            m_Panel.SuperGrid.AddViewColumn(column);
        }
    }

    public class FilterPanel
    {
        internal FilterPanel(GridColumn gridColumn)
        {
            GridColumn = gridColumn;
        }

        public GridColumn GridColumn { get; private set; }
    }

    public class GridImageEditControl
    {
        public ImageList ImageList { get; set; }
        public ImageSizeMode ImageSizeMode { get; set; }
    }
}
