namespace SysFramework.Tools.SysGridView2
{
    /// <summary>
    /// Details of a grid column in the column list: its name.
    /// </summary>
    public class columndetails
    {
        public string _string_columnName;
    }
}
