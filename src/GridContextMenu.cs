using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SysFramework.Tools.SysGridView2
{
    /// <summary>
    /// The options that a column header's context menu shows.
    /// </summary>
    internal class contextMenuEntries
    {
        public List<enum_contextmenuOption> list_contextmenu = new List<enum_contextmenuOption>();
    }

    /// <summary>
    /// Builds the context menu of a column header and raises an event for the item chosen.
    /// </summary>
    internal class GridContextMenu
    {
        public delegate void MenuItem_coulmnvisibility(object sender, EventArgs e);
        public event MenuItem_coulmnvisibility event_coulmnvisibility;

        public ContextMenuStrip method_getContextMenuToolstrip(contextMenuEntries p_menuEntries)
        {
            ContextMenuStrip object_contextmenu = new ContextMenuStrip();
            object_contextmenu.Name = "GridContextMenu";
            foreach (enum_contextmenuOption option in p_menuEntries.list_contextmenu)
            {
                if (option == enum_contextmenuOption.columnVisibility)
                {
                    object_contextmenu.Items.Add("Column visibility", null, delegate(object sender, EventArgs e)
                    {
                        if (event_coulmnvisibility != null)
                            event_coulmnvisibility(sender, e);
                    });
                }
            }
            return object_contextmenu;
        }
    }
}
