// Stand-in for DevComponents' SuperGrid library (not served by any registry): the grid panel, which
// shows either virtual rows that the host loads (VirtualMode) or a bound DataTable / DataView that
// it sorts and filters itself.
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace DevComponents.DotNetBar.SuperGrid
{
    public class GridPanel
    {
        private bool m_EnableFiltering;
        private bool m_VirtualMode;
        private int m_VirtualRowCount;
        private object m_DataSource;
        private DataView m_DataView;

        internal GridPanel(SuperGridControl superGrid)
        {
            SuperGrid = superGrid;
            Columns = new GridColumnCollection(this);
            Rows = new GridItemsCollection();
            VirtualRows = new GridVirtualRowCollection(this);
            SortColumns = new List<GridColumn>();
            Filter = new GridFilter(this);
            ColumnHeader = new GridColumnHeader();
            DefaultVisualStyles = new GridPanelVisualStyles();
        }

        internal SuperGridControl SuperGrid { get; private set; }
        public GridColumnCollection Columns { get; private set; }
        public GridItemsCollection Rows { get; private set; }
        public GridVirtualRowCollection VirtualRows { get; private set; }
        public List<GridColumn> SortColumns { get; private set; }
        public GridFilter Filter { get; private set; }
        public GridColumnHeader ColumnHeader { get; private set; }
        public GridPanelVisualStyles DefaultVisualStyles { get; private set; }
        public bool EnableColumnFiltering { get; set; }
        public bool EnableRowFiltering { get; set; }
        public bool ShowRowGridIndex { get; set; }
        public GridLines GridLines { get; set; }
        public ActiveRowIndicatorStyle ActiveRowIndicatorStyle { get; set; }
        public SelectionGranularity SelectionGranularity { get; set; }

        public bool EnableFiltering
        {
            get { return m_EnableFiltering; }
            set { m_EnableFiltering = value; SuperGrid.SyncRows(); }
        }

        public bool VirtualMode
        {
            get { return m_VirtualMode; }
            set { m_VirtualMode = value; SuperGrid.SyncRows(); }
        }

        public int VirtualRowCount
        {
            get { return m_VirtualRowCount; }
            set { m_VirtualRowCount = value; VirtualRows.Clear(); SuperGrid.SyncRows(); }
        }

        public object DataSource
        {
            get { return m_DataSource; }
            set
            {
                m_DataSource = value;
                m_DataView = value is DataTable ? new DataView((DataTable)value) : value as DataView;
                if (m_DataView != null && Columns.Count == 0)
                {
                    foreach (DataColumn dataColumn in m_DataView.Table.Columns)
                    {
                        GridColumn column = new GridColumn();
                        column.Name = dataColumn.ColumnName;
                        column.HeaderText = dataColumn.ColumnName;
                        column.DataType = dataColumn.DataType;
                        if (dataColumn.DataType == typeof(bool))
                            column.FilterEditType = FilterEditType.CheckBox;
                        Columns.Add(column);
                    }
                }
                ApplyFilter();
            }
        }

        public GridRow[] SelectedRows
        {
            get
            {
                SortedSet<int> indexes = new SortedSet<int>();
                foreach (DataGridViewCell cell in SuperGrid.View.SelectedCells)
                {
                    if (cell.RowIndex >= SuperGrid.FilterRows)
                        indexes.Add(cell.RowIndex - SuperGrid.FilterRows);
                }
                List<GridRow> rows = new List<GridRow>();
                foreach (int index in indexes)
                    rows.Add(GetRow(index));
                return rows.ToArray();
            }
        }

        public GridRow FirstSelectableRow
        {
            get { return RowCount > 0 ? GetRow(0) : null; }
        }

        /// <summary>Drops the rows, the loaded virtual rows and the data source; columns stay.</summary>
        public void ClearAll()
        {
            Rows.Clear();
            VirtualRows.Clear();
            DataSource = null;
        }

        public void BeginDataUpdate()
        {
            SuperGrid.BeginUpdate();
        }

        public void EndDataUpdate()
        {
            SuperGrid.EndUpdate();
        }

        internal int RowCount
        {
            get { return VirtualMode ? VirtualRowCount : m_DataView != null ? m_DataView.Count : 0; }
        }

        internal GridRow GetRow(int index)
        {
            if (VirtualMode)
                return VirtualRows[index];
            GridRow row = new GridRow(this, index);
            for (int i = 0; i < Columns.Count; i++)
                row.Cells[i].Value = GetValue(index, i);
            return row;
        }

        internal object GetValue(int index, int column)
        {
            if (VirtualMode)
            {
                GridRow row = VirtualRows[index];
                return column < row.Cells.Count ? row.Cells[column].Value : null;
            }
            string name = Columns[column].Name;
            return m_DataView != null && m_DataView.Table.Columns.Contains(name) ? m_DataView[index][name] : null;
        }

        /// <summary>Sorts a bound source on the column, in the column's SortDirection.</summary>
        internal void SortBound(GridColumn column)
        {
            if (VirtualMode || m_DataView == null || !m_DataView.Table.Columns.Contains(column.Name))
                return;
            bool descending = column.SortDirection == SortDirection.Descending;
            m_DataView.Sort = "[" + column.Name + "]" + (descending ? " DESC" : " ASC");
            column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
            SuperGrid.View.Invalidate();
        }

        /// <summary>
        /// Filters a bound source by the columns' filter values: check box columns on Checked or
        /// Unchecked, the others on containing the text, ignoring case.
        /// </summary>
        internal void ApplyFilter()
        {
            if (m_DataView != null)
            {
                List<string> conditions = new List<string>();
                foreach (GridColumn column in Columns)
                {
                    string value = System.Convert.ToString(column.FilterValue);
                    DataColumn dataColumn = m_DataView.Table.Columns[column.Name];
                    if (value == "" || dataColumn == null || dataColumn.DataType == typeof(byte[]))
                        continue;
                    string name = "[" + column.Name + "]";
                    if (column.FilterEditType == FilterEditType.CheckBox)
                        conditions.Add(name + (value == "Checked" ? " = true" : " = false"));
                    else
                        conditions.Add("Convert(" + name + ", 'System.String') LIKE '%"
                            + Regex.Replace(value.Replace("'", "''"), @"[\[\]*%]", "[$0]") + "%'");
                }
                m_DataView.RowFilter = string.Join(" AND ", conditions);
            }
            SuperGrid.SyncRows();
        }
    }

    public class GridFilter
    {
        private readonly GridPanel m_Panel;
        private bool m_Visible;

        internal GridFilter(GridPanel panel)
        {
            m_Panel = panel;
        }

        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; m_Panel.SuperGrid.SyncRows(); }
        }
    }

    public class GridColumnHeader
    {
        public ImageVisibility FilterImageVisibility { get; set; }
        public Image FilterImage { get; set; }
    }
}
