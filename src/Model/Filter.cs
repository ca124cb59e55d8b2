using System.Collections.Generic;
using SysFramework.Tools.SysGridView2.Enumerators;

namespace SysFramework.Tools.SysGridView2.Model
{
    /// <summary>
    /// One condition of a where clause. A struct, so a Filter added to a list is a copy and the
    /// variable can be changed and added again as another condition.
    /// </summary>
    public struct Filter
    {
        public string FieldName;
        public Operator Operator;
        public object Value;
        public Conjunction Conjunction;
        public FilterType Filter_Type;
        public List<string> ListValue;
    }
}
