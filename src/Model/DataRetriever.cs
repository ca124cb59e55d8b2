/*
 * Supplies pages of grid rows in two ways: by forwarding to subscribed event handlers for records,
 * columns and row count, or by building SQL SELECT text from Filter objects. The query path runs
 * CreateSqlQuery, then prepareFilter, which passes each user filter and then the ROWID page-range
 * filters through addFilterToQuery, and finally prepareReadQuery, which adds SELECT, FROM and
 * WHERE. Column metadata and the comma-separated name list are fetched once and cached in private
 * fields. The constructors that take a connection string open a SQLite connection and keep only a
 * command created from it. Failures are logged through one static logger; constructors rethrow,
 * while property getters swallow the error and return the cached value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Globalization;
using Finisar.SQLite;
using System.Data.SqlClient;
using SysFramework.Tools.SysGridView2.Enumerators;
using Logger;



namespace SysFramework.Tools.SysGridView2.Model
{
    public class DataRetriever : IDataPageRetriever
    {

        #region Public Event Handlers
        /// <summary>
        /// Supplies column definitions; Columns calls it once and caches the result.
        /// </summary>
        public delegate DataColumnCollection GetColumnsOfTableDelegate();
        public event GetColumnsOfTableDelegate event_GetColumnsOfTable;

        /// <summary>
        /// Supplies one page of rows; SupplyPageOfData(SuperGridBindingParams) passes its three
        /// arguments to it unchanged.
        /// </summary>
        public delegate DataTable GetRecordsDelegate(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p_bindingParams);
        public event GetRecordsDelegate event_GetRecordsOfTable;

        /// <summary>
        /// Supplies the total row count; RowCount calls it while rowCountValue still holds -1.
        /// </summary>
        public delegate int GetRowsCountOfTableDelegate();
        public event GetRowsCountOfTableDelegate event_GetRowsCountOfTable;
        #endregion


        /// <summary>
        /// Static, so every DataRetriever instance writes to the same logger.
        /// </summary>
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("DataRetriever");
        internal string tableName;
        private SQLiteCommand command;
        private string filter;
        private SortColumns sort_column;
        internal string DBPath = string.Empty;
        internal Filter[] m_FilterList;

        /// <summary>
        /// While rowCountValue is -1, each read calls the count handler again. With no subscriber,
        /// Invoke on the null event throws NullReferenceException; it is caught and logged, and -1
        /// is returned.
        /// </summary>
        internal int RowCount
        {
            get
            {
                try
                {
                    if (rowCountValue == -1)
                    {
                        return event_GetRowsCountOfTable.Invoke();
                    }
                    else
                    {
                        return rowCountValue;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("DataRetriever", "RowCount property get", ex);
                }

                return rowCountValue;
            }
        }

        /// <summary>
        /// Lazily cached. If the handler returns null, the cache stays null and the next read calls
        /// the handler again. With no subscriber, the exception is logged and null is returned.
        /// </summary>
        internal DataColumnCollection Columns
        {
            get
            {

                try
                {
                    if (columnsValue == null)
                    {
                        columnsValue = event_GetColumnsOfTable();
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("DataRetriever", "Columns property get", ex);
                }
                return columnsValue;
            }
        }

        /// <summary>
        /// Builds the column names on first use, with ", " before every name except the first. For
        /// example, columns Id and Name give "Id, Name". If Columns is null, the loop throws, the
        /// error is logged, and null is returned, so the next read tries again.
        /// </summary>
        private string CommaSeparatedListOfColumnNames
        {
            get
            {
                try
                {
                    if (commaSeparatedListOfColumnNamesValue == null)
                    {
                        StringBuilder commaSeparatedListOfColumnNamesValueStringBuilder = new StringBuilder();
                        bool isFirstValue = true;
                        foreach (DataColumn column in this.Columns)
                        {
                            if (!isFirstValue)
                            {
                                commaSeparatedListOfColumnNamesValueStringBuilder.Append(", ");
                            }

                            commaSeparatedListOfColumnNamesValueStringBuilder.Append(column.ColumnName);
                            isFirstValue = false;
                        }
                        commaSeparatedListOfColumnNamesValue = commaSeparatedListOfColumnNamesValueStringBuilder.ToString();
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("DataRetriever", "Columns property get", ex);
                }
                return commaSeparatedListOfColumnNamesValue;
            }
        }
        private int rowCountValue = -1;
        private DataColumnCollection columnsValue = null;
        private string commaSeparatedListOfColumnNamesValue = null;
        /// <summary>
        /// Passed as the field list to prepareReadQuery; null or an empty array produces SELECT *.
        /// </summary>
        internal string[] ColumnsToRead;
        private string columnToSortBy;
        
        private SQLiteDataAdapter adapter = new SQLiteDataAdapter();

        /// <summary>
        /// Opens the connection immediately, so a bad connection string fails at construction. The
        /// error is logged and rethrown to the caller.
        /// </summary>
        internal DataRetriever(string connectionString, string tableName)
        {
            string methodName = "DataRetriever CTOR ";
            try
            {
                SQLiteConnection conn = new SQLiteConnection(connectionString);
                conn.Open();
                command = conn.CreateCommand();
                this.tableName = tableName;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("DataRetriever", methodName, ex);
                throw;
            }
        }

        /// <summary>
        /// Leaves command and tableName unset; only the event-based SupplyPageOfData overload
        /// relies on nothing set here.
        /// </summary>
        internal DataRetriever()
        {

        }

        /// <summary>
        /// Same as the two-argument constructor, and also keeps the raw filter text.
        /// </summary>
        internal DataRetriever(string connectionString, string tableName, string filter)
        {
            string methodName = "DataRetriever CTOR ";
            try
            {
                SQLiteConnection conn = new SQLiteConnection(connectionString);
                conn.Open();
                command = conn.CreateCommand();
                this.tableName = tableName;
                this.filter = filter;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("DataRetriever", methodName, ex);
                throw;
            }
        }

        /// <summary>
        /// Takes the table name, filter text and sort column from p_objParams after the connection
        /// opens; if Open throws, none of them are assigned.
        /// </summary>
        internal DataRetriever(string connectionString ,FilterParams p_objParams)
        {
            string methodName = "DataRetriever CTOR ";
            try
            {
                SQLiteConnection conn = new SQLiteConnection(connectionString );
                conn.Open();
                command = conn.CreateCommand();
                tableName =p_objParams.TableName ;
                filter = p_objParams.Filter;
                sort_column = p_objParams.Sort_Column;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("DataRetriever", methodName, ex);
                throw;
            }
        }

        public DataTable SupplyPageOfData(int lowerPageBoundary, int rowsPerPage,FilterParams p_Filterparams)
        {
            string query = string.Empty;
            DataTable rtnDataTable =null;

            try
            {
                // Builds the SQL text for the requested page from p_Filterparams.
                query = CreateSqlQuery(lowerPageBoundary, rowsPerPage, p_Filterparams);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return rtnDataTable;
        }

        /// <summary>
        /// DataBaseMode of Data Retrieve
        /// </summary>
        /// <returns>Fills and returns the table based on the filter user has choosen</returns>
        public DataTable SupplyPageOfData(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p_bindingParams)
        {
            DataTable rtnDataTable = null;
            try
            {
                // With no subscriber, the method returns null instead of throwing.
                if (event_GetRecordsOfTable != null)
                {
                    rtnDataTable= event_GetRecordsOfTable(lowerPageBoundary, rowsPerPage, p_bindingParams);
                }
     
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return rtnDataTable;
        }

        // Querybuilder
        /// <summary>
        /// To Add Filters to the Where Clause depending on the Paramters User has Choosen. 
        /// </summary>
        private string CreateSqlQuery(int lowerPageBoundary, int rowsPerPage, FilterParams p_Filterparams)
        {
            StringBuilder query = new StringBuilder();
            try
            {
                // A null p_Filterparams yields an empty string, and no query is built.
                if (p_Filterparams != null)
                {
                    if (p_Filterparams.FilterList == null)
                    {
                        // Replaces a null list on the caller's object, so only the ROWID
                        // page-range filters end up in the WHERE text.
                        p_Filterparams.FilterList = new List<Filter>();
                    }
                    // Passes no sort, so no ORDER BY is added. The result also overwrites the
                    // instance's filter field.
                    filter = prepareFilter(lowerPageBoundary, rowsPerPage, p_Filterparams.FilterList, null);

                    query = prepareReadQuery(p_Filterparams.TableName, ColumnsToRead,filter);
                }
                else
                { return string.Empty; }

            }
            catch (Exception ex)
            { throw ex; }
            return query.ToString();
        }
        /// <summary>
        /// Example: fields {"Id","Name"}, table "orders", filter "Id &gt; 5" give "SELECT Id,Name
        /// FROM [ORDERS] WHERE Id &gt; 5". The table name is upper-cased and bracketed.
        /// </summary>
        private StringBuilder prepareReadQuery(string tableName, string[] fields, string filter)
        {

            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName");
            }

            try
            {
                StringBuilder rtnQuery = new StringBuilder(100);
                rtnQuery.Append("SELECT ");


                if (fields != null)
                {
                    if (fields.Length > 0)
                    {
                        rtnQuery.Append(string.Join(",", fields));
                    }
                    else
                    {
                        rtnQuery.Append("*");
                    }
                }
                else
                {
                    rtnQuery.Append("*");
                }



                if (tableName != null)
                { rtnQuery.Append(" FROM [" + tableName.ToUpper() + "]"); }
                // A filter that is empty after trimming adds nothing. Text that already starts
                // with "WHERE" (a case-sensitive check) is appended as it is, without a second
                // WHERE.
                if (filter != null && filter != "")
                {
                    filter = filter.Trim();
                    if (filter != "")
                    {
                        if (!filter.StartsWith("WHERE"))
                        {
                            rtnQuery.Append(" WHERE " + filter);

                        }
                        else
                        {
                            rtnQuery.Append(" " + filter);
                        }
                    }
                }

                return rtnQuery;

            }
            catch (Exception ex)
            { throw ex; }
        }
        /// <summary>
        /// Describes the page window on SQLite's implicit ROWID, using lowerPageBoundary as an
        /// offset.
        /// </summary>
        private List<Filter> GetCacheFilters(int lowerPageBoundary, int rowsPerPage)
        {
            List<Filter> objFilterList = new List<Filter>();
            try
            {
                Filter objFilter = new Filter();
                objFilter.FieldName = "ROWID";
                objFilter.Operator = Operator.GREATERTHAN;
                // Lower bound is exclusive: ROWID must be greater than lowerPageBoundary.
                objFilter.Value = lowerPageBoundary;
                objFilter.Conjunction = Conjunction.AND;
                objFilterList.Add(objFilter);

                objFilter.FieldName = "ROWID";
                objFilter.Operator = Operator.LESSTHANEQUALTO;
                // Upper bound is inclusive at lowerPageBoundary + rowsPerPage; for example, 100
                // and 50 give ROWID <= 150.
                objFilter.Value = lowerPageBoundary + rowsPerPage;
                objFilterList.Add(objFilter);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return objFilterList;
        }
        /// <summary>
        /// User filters are written first and the page-range filters after them. Each one is joined
        /// to the text before it by its own Conjunction. A null filters list returns an empty
        /// string, so no page range is applied.
        /// </summary>
        public string prepareFilter(int lowerpageBoundry, int rowsperpage, List<Filter> filters, SortColumns p_Order)
        {
            String query = string.Empty;
            try
            {
                if (filters == null)
                {
                    return string.Empty;
                }
                foreach (Filter f in filters)
                {
                    addFilterToQuery(f, ref query);
                }
                foreach (Filter f in GetCacheFilters(lowerpageBoundry, rowsperpage))
                {
                    addFilterToQuery(f, ref query);
                }
                if (p_Order != null)
                {
                    // The enum name is written as text, so ColumnName "Name" with desc appends "
                    // Order by Name desc" after the conditions.
                    query = query + " Order by " + p_Order.ColumnName + " " + p_Order.sortorder;
                }

            }
            catch (Exception ex)
            {
                throw;
            }
            
            return query;
        }
        /// <summary>
        /// To add filters to where clause query passed as parmeter
        /// </summary>
        /// <param name="filter">Filter fields</param>
        /// <param name="query">where clause built so far</param>
        private void addFilterToQuery(Filter filter, ref string query)
        {
            try
            {
                // The Conjunction of the filter being added goes before it, so the first filter's
                // Conjunction is never written.
                if (!string.IsNullOrEmpty(query))
                {
                    query = query + " " + filter.Conjunction.ToString() + " ";
                }
                try
                {
                    string tempQuery = filter.FieldName + " ";
                    string value = null;
                    // Each list item is single-quoted with embedded quotes doubled; for example,
                    // {"a","O'B"} becomes " ('a','O''B')". An empty list gives " ()".
                    if (filter.Operator == Operator.IN)
                    {
                        bool isFirstValue = true;
                        value = " (";
                        foreach (string strIN in filter.ListValue)
                        {
                            if (!isFirstValue)
                            {
                                value = value + ",";
                            }
                            value = value + "'" + strIN.Replace("'", "''") + "'";
                            isFirstValue = false;
                        }
                        value = value + ")";
                    }
                    else if (filter.Operator == Operator.LIKE)
                    {
                        // Wraps the value in % for a contains match; "ab" becomes '%ab%'.
                        value = "'%" + filter.Value.ToString().Replace("'", "''") + "%'";
                    }
                    else if (filter.FieldName.Contains("strftime"))
                    {
                        value = "'" + filter.Value.ToString().Replace("'", "''") + "'";
                    }
                    else if (filter.Value == null)
                    {
                        value = "null";
                    }
                    else if (filter.Value.ToString().Contains("'"))
                    {
                        value = "'" + filter.Value.ToString().Replace("'", "''") + "'";
                    }
                    else if (IsBareLiteral(filter.Value))
                    {
                        value = filter.Value.ToString();
                    }
                    else
                    {
                        // Reached only by values without a quote, so no escaping is needed.
                        value = "'" + filter.Value.ToString() + "'";
                    }
                    

                    // NOTEQUALTO adds no trailing space, so Age with 30 gives "Age <>30". Unknown
                    // operators fall back to equality.
                    switch (filter.Operator)
                    {
                        case Operator.EQUALTO:
                            tempQuery += "= ";
                            break;
                        case Operator.GREATERTHAN:
                            tempQuery += "> ";
                            break;
                        case Operator.GREATERTHANEQUALTO:
                            tempQuery += ">= ";
                            break;
                        case Operator.LESSTHAN:
                            tempQuery += "< ";
                            break;
                        case Operator.LESSTHANEQUALTO:
                            tempQuery += "<= ";
                            break;
                        case Operator.NOTEQUALTO:
                            tempQuery += "<>";
                            break;
                        case Operator.LIKE:
                            tempQuery += " LIKE ";
                            break;
                        case Operator.IN:
                            tempQuery += " IN ";
                            break;
                        default:
                            tempQuery += "= ";
                            break;
                    }

                    // Only EQUALTO produces a trailing " = ". Comparing with null through =
                    // matches no rows in SQL, so "Name = null" becomes "Name Is null". This also
                    // covers the string "null" accepted by IsBareLiteral.
                    if (tempQuery.EndsWith(" = ") && value == "null")
                    {
                        query = query + tempQuery.Replace(" = ", " Is ") + value;
                    }
                    else
                    {
                        query = query + tempQuery + value;
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        /// <summary>
        /// Tells whether a filter value can be written into the where clause without quotes
        /// (numbers, booleans and the null keyword).
        /// </summary>
        private static bool IsBareLiteral(object p_Value)
        {
            TypeCode code = Convert.GetTypeCode(p_Value);
            // The TypeCode range from SByte to Decimal covers all integral and floating-point
            // types; booleans are written as True or False.
            if (code == TypeCode.Boolean || (code >= TypeCode.SByte && code <= TypeCode.Decimal))
            {
                return true;
            }
            string text = p_Value.ToString();
            double number;
            // Text is parsed with the invariant culture and no thousands separator. "3.5" stays
            // bare, while "1,5" fails to parse and is quoted.
            return string.Equals(text.Trim(), "null", StringComparison.OrdinalIgnoreCase)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
    }
}
