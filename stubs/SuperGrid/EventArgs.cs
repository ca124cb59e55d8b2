// Stand-in for DevComponents' SuperGrid library (not served by any registry): the event args that
// SysDataGridView2 reads.
using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.SuperGrid
{
    public class GridVirtualRowEventArgs : EventArgs
    {
        public GridVirtualRowEventArgs(GridPanel gridPanel, GridRow gridRow)
        {
            GridPanel = gridPanel;
            GridRow = gridRow;
        }

        public GridPanel GridPanel { get; private set; }
        public GridRow GridRow { get; private set; }
    }

    public class GridColumnHeaderClickEventArgs : EventArgs
    {
        public GridColumnHeaderClickEventArgs(GridPanel gridPanel, GridColumn gridColumn, MouseEventArgs mouseEventArgs)
        {
            GridPanel = gridPanel;
            GridColumn = gridColumn;
            MouseEventArgs = mouseEventArgs;
        }

        public GridPanel GridPanel { get; private set; }
        public GridColumn GridColumn { get; private set; }
        public MouseEventArgs MouseEventArgs { get; private set; }
    }

    public class GridFilterBeginEditEventArgs : EventArgs
    {
        public GridFilterBeginEditEventArgs(FilterPanel filterPanel)
        {
            FilterPanel = filterPanel;
        }

        public FilterPanel FilterPanel { get; private set; }
    }

    public class GridFilterEndEditEventArgs : EventArgs
    {
    }

    public class GridFilterHeaderClickEventArgs : EventArgs
    {
    }
}
