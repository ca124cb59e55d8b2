namespace SysFramework.Tools.SysGridView2
{
    /// <summary>
    /// The new source that UpdateSysGridView(UpdateParam) binds in place of the current one.
    /// </summary>
    public class UpdateParam
    {
        public object m_obj_DT;
    }
}
