/*
 * Plain data holders that carry table, filter and sort choices from the grid to the retriever.
 * FilterParams bundles the table name, raw filter text, sort column and a list of Filter objects.
 * SuperGridBindingParams wraps a FilterParams together with a source object, a Filter array and a
 * hashtable of extra values. The constructors give strings empty values and sorting an ascending
 * default, so only the lists and source start out null.
 */
using System.Collections.Generic;
using System.Collections;

namespace SysFramework.Tools.SysGridView2.Model
{
    public class FilterParams
    {
        public FilterParams()
        {
            TableName = string.Empty;
            Filter = string.Empty;
            Sort_Column = new SortColumns();
            
        }

        public string TableName;
        public string Filter;
        public SortColumns Sort_Column;
        public bool IsFilterApplied;
        /// <summary>
        /// Starts null; CreateSqlQuery replaces a null list with an empty one before using it.
        /// </summary>
        public List<Filter> FilterList;
    }
    public class SortColumns
    {
        public SortColumns()
        {
            ColumnName = string.Empty;
            sortorder = Enumerators.SortOrder.asc;
        }
        public string ColumnName;
        public Enumerators.SortOrder sortorder;

    }

    //On date Selection in filter to support the mentioned format
    class DateFilterParams
    {
        public DateFilterParams()
        {
            ColumnName = string.Empty;
            From_Date = string.Empty;
            To_Date = string.Empty;
            DateFormat = string.Empty;
        }
         public string ColumnName;   
        public string From_Date;
        public string To_Date;
        public string DateFormat;  
    }

    //To Bind Parameters 
    public class SuperGridBindingParams
    {
        public SuperGridBindingParams()
        {
            // Created here, so callers can add entries without a null check.
            m_AdditionalParams = new Hashtable();
        }

        public object m_obj_Source;
        public FilterParams m_objFilterParams;
        public Hashtable m_AdditionalParams;
        public Filter[] m_objFilterList;
    }
}
