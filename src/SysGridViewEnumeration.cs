/*
 * Declares two small enums with explicit underlying values starting at zero.
 */
namespace SysFramework.Tools.SysGridView2
{
    public enum customizedMode
    {
       xmlbased = 0,
       externalList = 1
    }

    internal enum enum_contextmenuOption
    {
        columnVisibility = 0
    }
}
