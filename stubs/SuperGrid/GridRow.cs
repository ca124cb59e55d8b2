// Stand-in for DevComponents' SuperGrid library (not served by any registry): grid rows and cells,
// and the virtual rows that the control loads on demand.
using System.Collections.Generic;

namespace DevComponents.DotNetBar.SuperGrid
{
    public class GridCell
    {
        public object Value { get; set; }
    }

    public class GridRow
    {
        private readonly GridPanel m_Panel;

        internal GridRow(GridPanel panel, int index)
        {
            m_Panel = panel;
            Index = index;
            Cells = new List<GridCell>();
            for (int i = 0; i < panel.Columns.Count; i++)
                Cells.Add(new GridCell());
        }

        public int Index { get; private set; }
        public List<GridCell> Cells { get; private set; }

        public bool IsSelected
        {
            get { return m_Panel.SuperGrid.ViewRow(Index).Selected; }
            set { m_Panel.SuperGrid.ViewRow(Index).Selected = value; }
        }
    }

    public class GridItemsCollection : List<GridRow>
    {
    }

    /// <summary>
    /// The rows of a virtual panel: a row is made and loaded through LoadVirtualRow the first
    /// time it is needed.
    /// </summary>
    public class GridVirtualRowCollection
    {
        private readonly GridPanel m_Panel;
        private readonly Dictionary<int, GridRow> m_Rows = new Dictionary<int, GridRow>();

        internal GridVirtualRowCollection(GridPanel panel)
        {
            m_Panel = panel;
        }

        public GridRow this[int index]
        {
            get
            {
                GridRow row;
                if (!m_Rows.TryGetValue(index, out row))
                {
                    row = new GridRow(m_Panel, index);
                    m_Rows[index] = row;
                    m_Panel.SuperGrid.OnLoadVirtualRow(new GridVirtualRowEventArgs(m_Panel, row));
                }
                return row;
            }
        }

        public void Clear()
        {
            m_Rows.Clear();
            m_Panel.SuperGrid.View.Invalidate();
        }
    }
}
