// Stand-in for DevComponents' SuperGrid library (not served by any registry): the visual style
// settings that SysDataGridView2 assigns.
using System.Drawing;

namespace DevComponents.DotNetBar.SuperGrid.Style
{
    public enum Alignment { NotSet, MiddleCenter }

    public class Background
    {
        public Color Color1;
    }

    public class CellVisualStyle
    {
        public Alignment Alignment;
        public Image Image;
        public Alignment ImageAlignment;
        public Background Background = new Background();
    }

    public class VisualStyles
    {
        public CellVisualStyle Default = new CellVisualStyle();
    }

    public class GridPanelVisualStyles
    {
        public VisualStyles FilterColumnHeaderStyles = new VisualStyles();
    }
}
