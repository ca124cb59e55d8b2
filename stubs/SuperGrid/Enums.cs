// Stand-in for DevComponents' SuperGrid library (not served by any registry): the enums that
// SysDataGridView2 uses.
namespace DevComponents.DotNetBar.SuperGrid
{
    public enum GridLines { Both }

    public enum ActiveRowIndicatorStyle { FullRow }

    public enum SelectionGranularity { Cell }

    public enum ImageVisibility { Auto, Always }

    public enum SortDirection { None, Ascending, Descending }

    public enum SortIndicator { None, Ascending, Descending }

    public enum ColumnAutoSizeMode { NotSet, Fill }

    public enum ColumnResizeMode { NotSet, None }

    public enum FilterEditType { TextBox, CheckBox }

    public enum ImageSizeMode { Normal, Squeeze }
}
