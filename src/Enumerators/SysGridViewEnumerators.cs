using System;
using System.Linq;
using System.ComponentModel;

namespace SysFramework.Tools.SysGridView2.Enumerators
{
    /// <summary>
    /// Indicates Mode of Data retrieval from the databse.
    /// 
    /// InMemory :
    ///    InMemory mode of operation and the intalization of data from the database happens only once.
    ///    i.e., when ever we fill the sysdatagridview control and apply the filter or sort operation on a column
    ///    the data which has already been fetched from the database in initialization is being worked upon rather than 
    ///    making another call to database. 
    ///    this is faster then using database mode of operation
    ///    
    ///Database :
    ///     Database operation is slower when compared to the memory mode of operation. In case
    ///     user wants to make use of most recent data available in the database rather then the 
    ///     cached data available. 
    ///     
    /// </summary>
    public enum Mode
    {
        IN_MEMORY =0,
        DATABASE =1
    }

    /// <summary>
    /// To support different databases. We can Add the other database support here n Datababse Connection class.
    /// </summary>
    public enum StoreType
    {
        SqlServer = 0,
        Oracle = 1,
        SQLite = 2,
        MSAccess = 3
    }

    /// <summary>
    /// To Describe FilterType
    /// </summary>
    public enum FilterType
    {
        STRING = 0,
        DATETIME = 1,
        DOUBLE = 2,
        BOOLEAN = 3
    }

    /// <summary>
    /// Each Description holds the SQL text of the operator, and the IN text carries its own spaces.
    /// addFilterToQuery builds operators from its own switch instead of these, so the two must be
    /// changed together.
    /// </summary>
    public enum Operator
    {
        [Description("=")]
        EQUALTO = 0,
        [Description("LIKE")]
        LIKE = 1,
        [Description(">")]
        GREATERTHAN = 2,
        [Description("<")]
        LESSTHAN = 3,
        [Description("<>")]
        NOTEQUALTO = 4,
        [Description(">=")]
        GREATERTHANEQUALTO = 5,
        [Description("<=")]
        LESSTHANEQUALTO = 6,
        [Description(" IN ")]
        IN = 7,
    }

    
    /// <summary>
    /// Indicates weather column should be sorted in order of asc or desc
    /// </summary>
    public enum SortOrder
    {
        /// <summary>
        /// The names are lowercase because prepareFilter writes the enum name straight into ORDER
        /// BY, giving for example "Order by Name desc".
        /// </summary>
        asc = 0,
        desc =1
    }
    /// <summary>
    /// Conjunction defined for WHERE clause
    /// </summary>
    public enum Conjunction
    {
        /// <summary>
        /// addFilterToQuery writes the member name into the where clause, so each name must stay a
        /// valid SQL keyword.
        /// </summary>
        AND =0,
        OR =1
    }
    /// <summary>
    /// Column Type Defination
    /// </summary>
    internal enum ColumnType
    {
        String  = 0,
        Image   = 1,
        CheckBox= 2,
        DateTime= 3,
        Double  = 4,
        Int     = 5
    }
}
