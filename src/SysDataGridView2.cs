/*
 * Wraps a SuperGrid control so it can show tabular data either in virtual DATABASE mode or from an
 * in-memory DataTable. In DATABASE mode, UpdateSysGridControl builds a Cache over a DataRetriever
 * whose column, page and row-count callbacks are forwarded to this control's public events, and it
 * sets VirtualRowCount from the retriever's count. The grid then raises LoadVirtualRow for each
 * row it needs, and that row is pulled through the cache and copied into the cells. Filter dialogs
 * and header clicks rebuild a FilterParams inside the shared m_bindingParams, keep the current
 * sort, and reload, so the host callbacks receive the new filter and sort. BindDBTableToGridview
 * must run before filtering, sorting or row loading, because those steps all dereference
 * m_bindingParams. Column visibility can also be set from an XML file or from a column-list
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid;
using System.Drawing;
using System.ComponentModel;
using SysFramework.Tools.SysGridView2.Enumerators;
using SysFramework.Tools.SysGridView2.Model;
using System.Xml.Linq;
using SysDataGridView2;

namespace SysFramework.Tools.SysGridView2
{
    /// <summary>
    /// Derives from SuperGridControl and works on PrimaryGrid throughout. The constructor sets
    /// display defaults only; event handlers are attached later by GridMode, InitializeDatabaseMode
    /// or BindDBTableToGridview.
    /// </summary>
    public class SysDataGridView2 : SuperGridControl
    {
        #region GridView mode

        /// <summary>
        /// The field initializer does not run the GridMode setter, so a new instance reports
        /// DATABASE mode while none of its filter, sort or row-loading handlers are attached yet.
        /// </summary>
        private Mode mGridMode = Mode.DATABASE;

        #endregion |End of variable declaration|---

        #region Public Objects area

        /// <summary>
        /// Maps each data column name to the grid cell index it was given by SetColumnsOfGrid.
        /// AddRowObject uses it both to find the target cell and to skip data columns that have no
        /// grid column. Example: for Id (Int32), Amount (Decimal) and Name (String), the map holds
        /// Id→0 and Name→1, and Amount is left out.
        /// </summary>
        internal Dictionary<string, int> m_ColumnNameAndColIndex;
        /// <summary>
        /// Holds the state shared by the filter and sort handlers, the retriever callbacks and the
        /// row cache. It is null until InitializeGrid or BindDBTableToGridview sets it, and
        /// ClearSysGridView nulls it again through ClearBindings.
        /// </summary>
        private SuperGridBindingParams m_bindingParams = null;

        /// <summary>
        /// The host supplies one page of rows starting at lowerPageBoundary with at most
        /// rowsPerPage rows. The forwarding callback only calls it once a source object is bound in
        /// the binding params.
        /// </summary>
        public delegate System.Data.DataTable GetRecordsDelegate(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p_bindingParams);
        public event GetRecordsDelegate event_GetRecordsOfTable;

        /// <summary>
        /// The host supplies the column schema. It is reached through the retriever's column
        /// callback, which returns null when nothing is subscribed.
        /// </summary>
        public delegate System.Data.DataColumnCollection GetColumnsOfTableDelegate();
        public event GetColumnsOfTableDelegate event_GetColumnsOfTable;

        /// <summary>
        /// Whatever the host returns becomes the grid's VirtualRowCount on the next reload. A
        /// result of 0 empties the grid.
        /// </summary>
        public delegate int GetRowsCountOfTableDelegate(SuperGridBindingParams p_bindingParams);
        public event GetRowsCountOfTableDelegate event_GetRowsCountOfTable;

        /// <summary>
        /// When subscribed, this replaces AddRowObject for filling the cells of each loaded row;
        /// its boolean result is not read.
        /// </summary>
        public delegate bool AddRowObjectDelegate(DataRow p_dataRow, GridVirtualRowEventArgs e);
        public event AddRowObjectDelegate event_AddRowsToGridView;
        /// <summary>
        /// Used to normalise dates in prepareDateFilter, to build the "From … To …" filter display
        /// text, and in ValidateDates to truncate the current time to the same precision.
        /// </summary>
        public string m_DateFormat = "yyyy-MM-dd HH:mm:ss";

        public string DateFormat
        {
            get { return m_DateFormat; }
            set { m_DateFormat = value; }
        }

        // logger initialization
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");

        Dictionary<string, columndetails> _dictionary_columndetails = new Dictionary<string, columndetails>();


		
		/// <summary>
        /// _bool_CUSTOMIZED_COLUMNS
        /// which is used to identify whether the customized columns are enable or not
        /// true - enabled
        /// false - disabled
        /// </summary>
        public bool _bool_CUSTOMIZED_COLUMNS
        {
            get { return _bool_customized_columns; }
            set { _bool_customized_columns = value; }
        }
		/// <summary>
        /// _string_CustomizedColumnxmlpath
        /// which is used to set the path where the xml need to be saved
        /// it is special characteristics of every form.
        /// </summary>
        public string _string_CustomizedColumnxmlpath;


        /// <summary>
        /// Gates the right-click column menu in the header-click handler; while false, right clicks
        /// on headers do nothing.
        /// </summary>
        private bool _bool_customized_columns = false;
        public  customizedMode enumObject_customizedMode;



        #endregion |End of public Objects declaration|---

        #region Public Event Declaration

        public delegate bool LoadVirtulRowDelegate(Object sender, GridVirtualRowEventArgs e);
        public event LoadVirtulRowDelegate event_LoadVirtulRow_Gridview;
      
        #endregion |End of Event declaration|---

        #region Standard Properties

        public GridRow[] SelectedRows
        {
            get
            {
                return (object)this.PrimaryGrid.SelectedRows as GridRow[];
            }
        }
        /// <summary>
        /// Passed as the size argument to each Cache that UpdateSysGridControl creates. Changing it
        /// only affects caches built after the change.
        /// </summary>
        private int m_CacheSize = 50;

        public int Cache_Size
        {
            get { return m_CacheSize; }
            set { m_CacheSize = value; }
        }




        /// <summary>
        /// Forwards straight to PrimaryGrid.VirtualMode. DATABASE mode turns it on and IN_MEMORY
        /// mode turns it off.
        /// </summary>
        public bool VirtualMode
        {
            get
            {
                return PrimaryGrid.VirtualMode;
            }
            set
            {
                PrimaryGrid.VirtualMode = value;
            }
        }

        private object m_objAddRowLock = new object();

        /// <summary>
        /// Switching to DATABASE re-attaches the handlers and turns virtual mode on. Switching to
        /// IN_MEMORY detaches them, drops the retriever, the cache and the rows, and turns on the
        /// grid's own filtering. Assigning the current value again repeats these steps.
        /// </summary>
        public Mode GridMode
        {
            get { return mGridMode; }

            set
            {
                // The field is written before the helpers run. That is why
                // InitializeDatabaseMode() sees DATABASE already set and does not assign GridMode
                // again, which would otherwise recurse back into this setter.
                mGridMode = value;

                if (mGridMode == Mode.DATABASE)
                {
                    RegisterEvents();
                    InitializeDatabaseMode();
                }

                else if (mGridMode == Mode.IN_MEMORY)
                {
                    UnRegisterEvents();
                    DeInitializeGrid();
                    InitializeInMemoryMode();
                }
            }
        }

        /// <summary>
        /// In this mode the grid's built-in filter row and filter images do the filtering, because
        /// the DATABASE filter handlers have been detached by the setter. Any exception here is
        /// swallowed, so a partially applied style is possible.
        /// </summary>
        private void InitializeInMemoryMode()
        {
            try
            {
                VirtualMode = false;
                this.PrimaryGrid.EnableRowFiltering = true;
                this.PrimaryGrid.EnableFiltering = true;
                this.PrimaryGrid.GridLines = GridLines.Both;
                this.PrimaryGrid.ActiveRowIndicatorStyle = ActiveRowIndicatorStyle.FullRow;
                this.PrimaryGrid.SelectionGranularity = SelectionGranularity.Cell;
                PrimaryGrid.ColumnHeader.FilterImageVisibility = ImageVisibility.Always;
                PrimaryGrid.DefaultVisualStyles.FilterColumnHeaderStyles.Default.Background.Color1 = Color.White;
                PrimaryGrid.ColumnHeader.FilterImage = null;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Nulling m_retriever makes the next DATABASE reload in UpdateSysGridControl create a new
        /// DataRetriever and wire its callbacks again. Nulling memoryCache stops GetRowNeeded from
        /// reading stale pages.
        /// </summary>
        private void DeInitializeGrid()
        {
            try
            {
                m_retriever = null;
                memoryCache = null;
                PrimaryGrid.Rows.Clear();
            }
            catch (Exception ex) { }
        }


        /// <summary>
        /// To replace recent data table datasource with new one
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetVirtualDataSource(DataTable p_objDataTable)
        {
            // The order matters: first everything is cleared, which also nulls the binding params,
            // then the table is stored and bound, and then the view is updated. In IN_MEMORY mode
            // that update recomputes VirtualRowCount from m_dtCacheSource and selects the first
            // selectable row. A null table raises inside the try and is only logged.
            try
            {
                ClearSysGridView();

                m_dtCacheSource = p_objDataTable;
                // Keeps panelMX pointing at PrimaryGrid so that a later ClearSysGridView can call
                // ClearAll on it.
                panelMX = PrimaryGrid;
                PrimaryGrid.VirtualRowCount = p_objDataTable.Rows.Count;
                panelMX.DataSource = m_dtCacheSource;
                UpdateSysGridView();

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", "SetVirtualDataSource", Ex);
            }
        }


        /// <summary>
        /// To clear datasources
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearSysGridView()
        {
            // Clearing runs in a fixed order: virtual rows, normal rows, the panel, column
            // filters, the virtual row count, a repaint, and finally the binding params. An
            // exception at any step skips the remaining steps silently, while the finally block
            // still forces a garbage collection.
            try
            {
                #region Clear Virtual Rows, Gridrows, PanelMx and all types of Binding

                // The null checks let the method run before the panel has any rows or virtual
                // rows.
                if (PrimaryGrid.VirtualRows != null)
                {
                    PrimaryGrid.VirtualRows.Clear();
                }
                if (PrimaryGrid.Rows != null)
                {
                    PrimaryGrid.Rows.Clear();
                }
                if (panelMX != null)
                    panelMX.ClearAll();

                #endregion
                // Filters must be blanked before rebinding; otherwise the next
                // prepareFilter(Conjunction) would rebuild filters from the old column values.
                ClearColumnFilters();

                PrimaryGrid.VirtualRowCount = 0;
                this.Refresh();
                // After this, m_bindingParams is null. DATABASE-mode reloads, filter and sort
                // handlers and row loading need BindDBTableToGridview to supply new params before
                // they work again.
                ClearBindings();
            }
            catch (Exception Ex)
            {
                return;
            }
            finally
            {
                GC.Collect();
            }

        }


        /// <summary>
        /// To clear Bindings formed
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearBindings()
        {
            string strMethodName = "ClearBindings";

            try
            {
                // Only the reference is dropped; the retriever and cache still exist until
                // InitializeGrid or DeInitializeGrid replaces them.
                m_bindingParams = null;
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", strMethodName, Ex);
            }
        }


        /// <summary>
        /// Resets the value, the expression and the display text of every column's filter. Each
        /// column has its own try, so a failure on one column does not leave the later columns
        /// filtered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ClearColumnFilters()
        {
            try
            {
                if (PrimaryGrid.Columns != null && PrimaryGrid.Columns.Count > 0)
                {
                    foreach (GridColumn objColumns in PrimaryGrid.Columns)
                    {
                        try
                        {
                            objColumns.FilterValue = "";
                            objColumns.FilterExpr = "";
                            objColumns.FilterDisplayValue = "";
                        }
                        catch (Exception Ex)
                        {
                        }

                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", " ClearColumnFilters", Ex);
            }
        }

        /// <summary>
        /// Forces DATABASE mode first, whose setter re-attaches the handlers. It then stores the
        /// connection string and table name and reloads through UpdateSysGridControl, which needs
        /// m_bindingParams to be set already.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean InitializeDatabaseMode(StoreType dbType, string ConnectionString, string TableName)
        {


            if (GridMode != Mode.DATABASE)
            {
                GridMode = Mode.DATABASE;
            }

            connectionString = ConnectionString;
            mTableName = TableName;

            UpdateSysGridControl();

            return true;
        }

        /// <summary>
        /// Used by the GridMode setter. Because mGridMode is already DATABASE at that point, only
        /// the virtual-mode switch takes effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean InitializeDatabaseMode()
        {


            if (GridMode != Mode.DATABASE)
            {
                GridMode = Mode.DATABASE;
            }

            VirtualMode = true;

            return true;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Only appearance and filtering defaults are applied here. No handlers are attached until
        /// GridMode is assigned or BindDBTableToGridview runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SysDataGridView2()
        {
            SetSysGridProperties();
        }

        /// <summary>
        /// Turns on column filtering with a visible filter row and row indexes. InitializeGrid
        /// later hides that filter row again for DATABASE binding. Exceptions are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSysGridProperties()
        {
            try
            {
                PrimaryGrid.EnableColumnFiltering = true;
                PrimaryGrid.EnableFiltering = true;

                this.LicenseKey = "YOUR_DOTNETBAR_LICENSE_KEY";
                this.PrimaryGrid.Filter.Visible = true;
                this.PrimaryGrid.ShowRowGridIndex = true;

                this.ForeColor = Color.FromArgb(190, 218, 255);
                Dock = DockStyle.None;
                BackColor = System.Drawing.Color.White;
            }
            catch (Exception Ex)
            {
            }
        }

        /// <summary>
        /// Reads and writes PrimaryGrid.VirtualRowCount directly, bypassing the reset logic in
        /// UpdateSysGridControl.
        /// </summary>
        public int RowCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PrimaryGrid.VirtualRowCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                PrimaryGrid.VirtualRowCount = value;
            }
        }

        /// <summary>
        /// Returns the grid's live row collection, not a copy.
        /// </summary>
        public GridItemsCollection Rows
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PrimaryGrid.Rows;
            }
        }

        /// <summary>
        /// Prepares a fresh DATABASE binding: it clears the grid, turns on virtual mode, hides the
        /// filter row and attaches the handlers. It then creates empty binding params and a new
        /// retriever whose three callbacks route back to this control. BindDBTableToGridview calls
        /// it first and then replaces these params with the caller's.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeGrid()
        {

            try
            {
                ClearSysGridView();
                panelMX = PrimaryGrid;
                panelMX.VirtualMode = true;
                VirtualMode = true;
                // Filtering in this mode goes through the filter header and filter-edit handlers,
                // which rebuild FilterParams and reload, rather than through the grid's own row
                // filtering.
                PrimaryGrid.Filter.Visible = false;
                RegisterEvents();

                m_bindingParams = new SuperGridBindingParams();
                m_bindingParams.m_objFilterParams = new FilterParams();
                m_retriever = new DataRetriever();
                // Each callback forwards to the matching public event, so the host answers the
                // retriever's column, page and count requests.
                m_retriever.event_GetColumnsOfTable += new DataRetriever.GetColumnsOfTableDelegate(m_retriever_event_GetColumnsOfTable);
                m_retriever.event_GetRecordsOfTable += new DataRetriever.GetRecordsDelegate(m_retriever_event_GetRecordsOfTable);
                m_retriever.event_GetRowsCountOfTable += new DataRetriever.GetRowsCountOfTableDelegate(m_retriever_event_GetRowsCountOfTable);
            }
            catch (Exception Ex)
            {
            }
        }

        /// <summary>
        /// Returns the host's column collection, or null when there is no subscriber or the
        /// subscriber throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        DataColumnCollection m_retriever_event_GetColumnsOfTable()
        {
            DataColumnCollection dt_Columns = null;
            try
            {
                if (event_GetColumnsOfTable != null)
                {
                    dt_Columns = event_GetColumnsOfTable();
                }
            }
            catch (Exception Ex)
            {
            }
            return dt_Columns;
        }

        /// <summary>
        /// Adds one grid column for each supported data column, in schema order, and records its
        /// position. Type names are upper-cased before matching: Int32 and Int64 both become Int
        /// columns, Byte[] becomes an image column and Boolean becomes a checkbox. Columns already
        /// in PrimaryGrid are neither removed nor counted, so the recorded indexes match cell
        /// positions only when the grid held no columns beforehand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SetColumnsOfGrid(DataColumnCollection Columns)
        {

            try
            {

                m_ColumnNameAndColIndex = new Dictionary<string, int>();

                // Counts only the columns actually added, so after a skipped type the next added
                // column still gets the next consecutive index.
                int colIntIndex = 0; // keep in the following preference of order.

                foreach (DataColumn dtCol in Columns)
                {
                    switch (dtCol.DataType.Name.ToUpper())
                    {

                        case "INT32":
                            {

                                addColumnsToGridView(dtCol.ColumnName, dtCol.ColumnName, ColumnType.Int, null, true);

                            }
                            break;
                        case "INT64":
                            {
                                addColumnsToGridView(dtCol.ColumnName, dtCol.ColumnName, ColumnType.Int, null, true);
                            }
                            break;
                        case "DOUBLE":
                            {
                                addColumnsToGridView(dtCol.ColumnName, dtCol.ColumnName, ColumnType.Double, null, true);
                            }
                            break;
                        case "BOOLEAN":
                            {
                                addColumnsToGridView(dtCol.ColumnName, dtCol.ColumnName, ColumnType.CheckBox, null, true);
                            }
                            break;

                        case "DATETIME":
                            {
                                addColumnsToGridView(dtCol.ColumnName, dtCol.ColumnName, ColumnType.DateTime, null, true);
                            }
                            break;

                        case "BYTE[]":
                            {
                                addColumnsToGridView(dtCol.ColumnName, dtCol.ColumnName, ColumnType.Image, null, true);
                            }
                            break;

                        case "STRING":
                            {
                                addColumnsToGridView(dtCol.ColumnName, dtCol.ColumnName, ColumnType.String, null, true);

                            }
                            break;
                        // Unsupported types such as Decimal reach this default branch, which skips
                        // both the grid column and the map entry, keeping the two in step.
                        default:
                            continue;
                    }

                    m_ColumnNameAndColIndex.Add(dtCol.ColumnName, colIntIndex);
                    colIntIndex++;
                }
            }
            catch (Exception Ex)
            {
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling this repeatedly leaves exactly
        /// one subscription per event and each event fires its handler once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterEvents()
        {
            try
            {
                this.FilterEndEdit -= new EventHandler<GridFilterEndEditEventArgs>(this.superGrid_FilterEndEdit);
                this.FilterHeaderClick -= new EventHandler<GridFilterHeaderClickEventArgs>(this.superGrid_FilterHeaderClick);
                this.ColumnHeaderClick -= new EventHandler<GridColumnHeaderClickEventArgs>(SysSuperGridControl_ColumnHeaderClick);
                this.LoadVirtualRow -= new EventHandler<GridVirtualRowEventArgs>(this.superGrid_LoadVirtualRow);
                this.FilterBeginEdit -= new EventHandler<GridFilterBeginEditEventArgs>(SysDataGridView2_FilterBeginEdit);


                this.FilterHeaderClick += new EventHandler<GridFilterHeaderClickEventArgs>(this.superGrid_FilterHeaderClick);
                this.ColumnHeaderClick += new EventHandler<GridColumnHeaderClickEventArgs>(SysSuperGridControl_ColumnHeaderClick);
                this.LoadVirtualRow += new EventHandler<GridVirtualRowEventArgs>(this.superGrid_LoadVirtualRow);
                this.FilterBeginEdit += new EventHandler<GridFilterBeginEditEventArgs>(SysDataGridView2_FilterBeginEdit);
                this.FilterEndEdit += new EventHandler<GridFilterEndEditEventArgs>(this.superGrid_FilterEndEdit);
            }
            catch (Exception Ex)
            {
            }
        }

        /// <summary>
        /// Runs when the user starts editing a column filter. DateTime and Double columns open a
        /// modal dialog, Boolean columns take the checkbox state, and every other type returns so
        /// that superGrid_FilterEndEdit handles typed text. For the dialog types the chosen range
        /// is written into the column's FilterValue, the whole filter list is rebuilt from every
        /// column, the current sort is kept, and the grid reloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SysDataGridView2_FilterBeginEdit(object sender, GridFilterBeginEditEventArgs e)
        {
            string strFilterValue = string.Empty;
            // A new FilterParams is built each time, so earlier filters survive only if they are
            // rebuilt from the columns' FilterValue; only the sort column is carried over from the
            // old params.
            FilterParams objFilterParams = new FilterParams();

            try
            {

                FilterPanel objFilterPanel = e.FilterPanel;
                if (e.FilterPanel.GridColumn.DataType.Name.ToLower() == "datetime")
                {
                    FrmDateTimePicker objDateTimeFilter = new FrmDateTimePicker();

                    objDateTimeFilter.ShowDialog();
                    objDateTimeFilter.Dispose();

                    // A cancelled dialog leaves the column's filter untouched and triggers no
                    // reload.
                    if (objDateTimeFilter.Canceled)
                    {
                        return;
                    }

                    // A disabled filter blanks this column's values, so the rebuild below drops it
                    // from the list while keeping filters on the other columns.
                    if (!objDateTimeFilter.m_FilterEnabled)
                    {
                        objFilterPanel.GridColumn.FilterValue = "";
                        objFilterPanel.GridColumn.FilterDisplayValue = "";
                    }
                    else
                    {


                        // prepareDateFilter returns "from,to" in DateFormat, or an empty string
                        // after alerting on invalid dates. An empty result blanks both FilterValue
                        // and the display text, which clears this column's filter.
                        strFilterValue = prepareDateFilter(objFilterPanel.GridColumn.Name, objDateTimeFilter.m_FromDate, objDateTimeFilter.m_ToDate);
                        string strFromDate = GetFormattedDate(objDateTimeFilter.m_FromDate, DateFormat);
                        string strToDate = GetFormattedDate(objDateTimeFilter.m_ToDate, DateFormat);
                        objFilterPanel.GridColumn.FilterValue = strFilterValue;
                        // The display text reads "From <from> To <to>", with both dates in
                        // DateFormat, and stays empty when the range was rejected.
                        objFilterPanel.GridColumn.FilterDisplayValue = strFilterValue == "" ? "" : "From " + strFromDate + " To " + strToDate;
                    }
                    // Rebuilds from every grid column with AND, so filters already set on other
                    // columns remain in effect alongside this one.
                    objFilterParams.FilterList = prepareFilter(Conjunction.AND);

                    this.Refresh();

                    objFilterParams.IsFilterApplied = true;

                }
                else if (e.FilterPanel.GridColumn.DataType.Name.ToLower() == "boolean")
                {
                    // The single-column prepareFilter is used here, so the new list holds only
                    // this column's Boolean filter and the other columns' FilterValue settings are
                    // not rebuilt into it.
                    if (e.FilterPanel != null)
                        objFilterParams.FilterList.Add(prepareFilter(e.FilterPanel.GridColumn));

                    objFilterParams.IsFilterApplied = true;

                }

                else if (e.FilterPanel.GridColumn.DataType.Name.ToLower() == "double")
                {
                    // The numeric dialog supplies an operator and one or two values, which
                    // prepareNumericFilter encodes into the column's FilterValue.
                    NumericFilter objNumericFilter = new NumericFilter();
                    objNumericFilter.ShowDialog();
                    objNumericFilter.Dispose();

                    if (objNumericFilter.Canceled)
                    {
                        return;
                    }

                    if (!objNumericFilter.m_FilterEnabled)
                    {
                        objFilterPanel.GridColumn.FilterValue = "";
                        objFilterPanel.GridColumn.FilterDisplayValue = "";
                    }
                    else
                    {
                        strFilterValue = prepareNumericFilter(objFilterPanel.GridColumn, objNumericFilter);
                        objFilterPanel.GridColumn.FilterValue = strFilterValue;
                    }
                    objFilterParams.FilterList = prepareFilter(Conjunction.AND);

                    this.Refresh();
                    objFilterParams.IsFilterApplied = true;

                }
                else
                {
                    // Other column types are filtered by the end-edit handler, so the current
                    // filters and sort stay as they are while the user types.
                    return;
                }

                // Keeps the active sort across the filter change. This line dereferences
                // m_bindingParams, so it depends on a prior bind.
                objFilterParams.Sort_Column = m_bindingParams.m_objFilterParams.Sort_Column;
                m_bindingParams.m_objFilterParams = objFilterParams;
                UpdateSysGridControl();

            }
            catch (Exception Ex)
            {

            }
        }

        /// <summary>
        /// To unregister events
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnRegisterEvents()
        {
            // Removing a handler that is not attached has no effect, so this can run before any
            // registration.
            this.FilterEndEdit -= new EventHandler<GridFilterEndEditEventArgs>(this.superGrid_FilterEndEdit);
            this.FilterHeaderClick -= new EventHandler<GridFilterHeaderClickEventArgs>(this.superGrid_FilterHeaderClick);
            this.ColumnHeaderClick -= new EventHandler<GridColumnHeaderClickEventArgs>(SysSuperGridControl_ColumnHeaderClick);
            this.LoadVirtualRow -= new EventHandler<GridVirtualRowEventArgs>(this.superGrid_LoadVirtualRow);
            this.FilterBeginEdit -= new EventHandler<GridFilterBeginEditEventArgs>(SysDataGridView2_FilterBeginEdit);
        }

        /// <summary>
        /// Clicks on the first two column indexes are ignored entirely. A right click opens the
        /// column menu only when customized columns are enabled, and any other click sorts only
        /// once a source object is bound.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SysSuperGridControl_ColumnHeaderClick(object sender, GridColumnHeaderClickEventArgs e)
        {
            string strMethodName = "SysSuperGridControl_ColumnHeaderClick";

            try
            {
                if (e.GridColumn.ColumnIndex == 0 || e.GridColumn.ColumnIndex == 1)
                {
                    return;
                }
                else if (e.MouseEventArgs.Button == MouseButtons.Right)
                {
                    if (_bool_customized_columns)
                        method_displayContextMenu(e);
                }
                else if (m_bindingParams.m_obj_Source != null)
                {
                    SortSuperGridColumns(e);
                }





            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", strMethodName, Ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void method_setColumnList(Dictionary<String, columndetails> pDictionary_columndetails )
        {
            // Stores the caller's dictionary reference as given.
            _dictionary_columndetails = pDictionary_columndetails;
        }

        /// <summary>
        /// Builds a new menu on every right click, with a single column-visibility entry. Choosing
        /// that entry opens the column-list dialog through the subscribed handler, and the menu
        /// appears at the mouse position relative to this control.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void method_displayContextMenu(GridColumnHeaderClickEventArgs e)
        {
            contextMenuEntries object_menuEntries = null;
            ContextMenuStrip object_contextmenu = null;
            try
            {
                GridContextMenu object_gridcontexmenu = new GridContextMenu();

                // initialize which need to diplay in the context menu evey time when customized columns option is enalbed.
                object_menuEntries = new contextMenuEntries();
                object_menuEntries.list_contextmenu.Add(enum_contextmenuOption.columnVisibility);

                // to handle menu cvolumnvisibity item event
                object_gridcontexmenu.event_coulmnvisibility += new GridContextMenu.MenuItem_coulmnvisibility(object_contextmenu_event_coulmnvisibility);

                // to add contect menu based on the insatnce values
                object_contextmenu = object_gridcontexmenu.method_getContextMenuToolstrip(object_menuEntries);

                if (object_contextmenu != null)
                {
                    object_contextmenu.Show(this, e.MouseEventArgs.Location);
                }
                
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", " --- method_displayContextMenu ", Ex);
            }
        }

        /// <summary>
        /// Opens the column-list dialog for the configured XML path and supplies header texts
        /// through the display-name callback. After a non-cancelled close, each dialog row's
        /// checkbox in cell 0 becomes the Visible flag of the grid column named by that row's Tag.
        /// The dialog is disposed in finally whatever happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void object_contextmenu_event_coulmnvisibility(object sender, EventArgs e)
        {
            ColumnList object_ColumnList = null;
            try
            {
                object_ColumnList = new ColumnList(_string_CustomizedColumnxmlpath);

                // To handle event to get the display name of the columns.
                object_ColumnList.event_getdisplayname += new ColumnList.delegate_getDisplayname(object_columnList_event_getdisplayname);

                //to initialize the column list form.
                object_ColumnList.method_initColumnList();

                // to get the selected checkbox status in grid.
                object_ColumnList.ShowDialog();

                // to set,the visibility of columns based on the user selection
                if (!object_ColumnList._bool_cancel && object_ColumnList.DGV_COLUMN_LIST.Rows != null && object_ColumnList.DGV_COLUMN_LIST.Rows.Count > 0)
                {
                    // To set the column visibilty of the based on the check box data in the columnlist.
                    for (int int_rowsIndex = 0; int_rowsIndex < object_ColumnList.DGV_COLUMN_LIST.Rows.Count; int_rowsIndex++)
                    {
                        // Each dialog row has its own try, so one row whose Tag or column lookup
                        // fails is logged and the remaining rows are still applied.
                        string str_tagname = null;
                        try
                        {
                            str_tagname = ((columndetails)object_ColumnList.DGV_COLUMN_LIST.Rows[int_rowsIndex].Tag)._string_columnName;
                            this.PrimaryGrid.Columns[str_tagname].Visible = Convert.ToBoolean(object_ColumnList.DGV_COLUMN_LIST[0, int_rowsIndex].Value);
                        }
                        catch (Exception Ex)
                        {
                            m_objLogFile.LogError("SysDataGridView2", " --- object_contextmenu_event_coulmnvisibility ", Ex); 
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", " --- object_contextmenu_event_coulmnvisibility ", Ex); 
            }
            finally
            {
                if (object_ColumnList != null)
                    object_ColumnList.Dispose();
            }
        }

        /// <summary>
        /// Returns the grid header text for a column name, or null when the grid has no column by
        /// that name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string object_columnList_event_getdisplayname(string pString_column)
        {
            string str_displayname = null;
            try
            {
                if (this.PrimaryGrid.Columns.Contains(pString_column))
                    str_displayname = this.PrimaryGrid.Columns[pString_column].HeaderText;
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", " --- object_columnList_event_getdisplayname ", Ex);
            }
            return str_displayname;
        }

        		/// <summary>
        /// Method is used to set the grid columns based on the xml
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void method_setColumnVisibility()
        {
            IEnumerable<XElement> list_columns = null;

            try
            {
                if (!File.Exists(_string_CustomizedColumnxmlpath))
                    return;

                // to get all the elemts from the xml.
                XDocument xml = XDocument.Parse(File.ReadAllText(_string_CustomizedColumnxmlpath));
                // Keeps only column elements whose dispaly_column attribute is exactly the
                // lowercase text "true". The query is lazy, so it is evaluated inside the
                // per-column try below, and attribute errors are logged per column.
                list_columns = xml.Descendants("columns").Descendants("column").Where(el => el.Attribute("dispaly_column").Value.Equals("true"));

                for (int int_intdex = 0; int_intdex < this.PrimaryGrid.Columns.Count; int_intdex++)
                {
                    IEnumerable<XElement> list_column = null;
                    try
                    {
                        // Matches the element's Name attribute against the grid column's Name with
                        // case-sensitive equality.
                        list_column = list_columns.Where(data => data.Attribute("Name").Value == this.PrimaryGrid.Columns[int_intdex].Name);

                        if (list_column != null && list_column.Count() > 0)
                            this.PrimaryGrid.Columns[int_intdex].Visible = Convert.ToBoolean(list_column.First().Attribute("column_checked").Value);
                        else
                            this.PrimaryGrid.Columns[int_intdex].Visible = false;
                    }
                    catch (Exception Ex)
                    {
                        m_objLogFile.LogError("SysDataGridView2", " --- method_setColumnVisibility ", Ex); 
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", " --- method_setColumnVisibility ", Ex);        
            }
        }


        /// <summary>
        /// Method is used to set the grid columns based on the xml
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void method_setColumnVisibility_()
        {
            try
            {
                if (!File.Exists(_string_CustomizedColumnxmlpath))
                    return;

                // to get all the elemts from the xml.
                XDocument xml = XDocument.Parse(File.ReadAllText(_string_CustomizedColumnxmlpath));

                var iEnum_colElements = xml.Descendants("columns").Descendants("column").Where(el => el.Attribute("dispaly_column").Value.Equals("true"));

                foreach(XElement el in iEnum_colElements )
                {
                    try
                    {
                        this.PrimaryGrid.Columns[el.Attribute("Name").Value].Visible = Convert.ToBoolean(el.Attribute("column_checked").Value);
                    }
                    catch (Exception Ex)
                    {
                        m_objLogFile.LogError("SysDataGridView2", " --- method_setColumnVisibility ", Ex);
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", " --- method_setColumnVisibility ", Ex);
            }
        }

        /// <summary>
        /// Sorts only in DATABASE mode and through the data source, never locally. It first clears
        /// the indicator on the panel's first sort column, then stores the clicked column name in
        /// the current Sort_Column and reloads. An Ascending SortDirection maps to asc, and any
        /// other direction, including none, maps to desc, with the header indicator set to match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SortSuperGridColumns(GridColumnHeaderClickEventArgs e)
        {

            string strMethodName = "SortSuperGridColumns";
            try
            {
                if (GridMode == Mode.DATABASE && e.GridColumn != null)
                {
                    GridColumn Column = e.GridColumn;
                    try
                    {
                        if (e.GridPanel.SortColumns != null && e.GridPanel.SortColumns.Count > 0)
                        {
                            e.GridPanel.SortColumns[0].SortIndicator = SortIndicator.None;
                        }
                    }
                    catch (Exception exep)
                    {
                        m_objLogFile.LogError("SysDataGridView2", strMethodName, exep);
                    }

                    if (m_bindingParams.m_objFilterParams != null)
                    {
                        if (Column.SortDirection == SortDirection.Ascending)
                        {

                            m_bindingParams.m_objFilterParams.Sort_Column.ColumnName = Column.Name;
                            m_bindingParams.m_objFilterParams.Sort_Column.sortorder = SysFramework.Tools.SysGridView2.Enumerators.SortOrder.asc;
                            e.GridColumn.SortIndicator = SortIndicator.Ascending;

                        }
                        else
                        {
                            m_bindingParams.m_objFilterParams.Sort_Column.ColumnName = Column.Name;
                            m_bindingParams.m_objFilterParams.Sort_Column.sortorder = SysFramework.Tools.SysGridView2.Enumerators.SortOrder.desc;
                            e.GridColumn.SortIndicator = SortIndicator.Descending;
                        }

                        // IsFilterApplied is set here and again in UpdateSysGridControl, and
                        // superGrid_LoadVirtualRow sets it back to false after each row fills. It
                        // is therefore true only from a reload until the first row loads.
                        m_bindingParams.m_objFilterParams.IsFilterApplied = true;
                        UpdateSysGridControl();

                    }
                }

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", strMethodName, Ex);
            }
        }

        /// <summary>
        /// Commits typed filters for columns handled inline, mainly String columns. The list is
        /// rebuilt from every column's FilterValue with AND, the current sort is kept and the grid
        /// reloads. DateTime and Double columns return before the commit, because their dialog
        /// handlers already reloaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void superGrid_FilterEndEdit(object sender, GridFilterEndEditEventArgs e)
        {
            string strMethodName = "superGrid_FilterEndEdit";
            FilterParams objFilterParams = new FilterParams();

            try
            {
                SuperGridControl superGrid = (SuperGridControl)sender;

                // No active filter panel means there is no edit to commit.
                if (superGrid.ActiveFilterPanel == null)
                {
                    return;
                }

                // The filters are rebuilt from every column's FilterValue.
                objFilterParams.FilterList = prepareFilter(Conjunction.AND);

                if (superGrid.ActiveFilterPanel.GridColumn.DataType.Name.ToLower() == "datetime" || superGrid.ActiveFilterPanel.GridColumn.DataType.Name.ToLower() == "double")
                {
                    return;
                }

                objFilterParams.Sort_Column = m_bindingParams.m_objFilterParams.Sort_Column;
                m_bindingParams.m_objFilterParams = objFilterParams;
                UpdateSysGridControl();

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", strMethodName, Ex);
            }
        }

        /// <summary>
        /// Runs the same dialog logic as SysDataGridView2_FilterBeginEdit when the filter header is
        /// clicked instead of edited. Here each type branch commits its own FilterParams and
        /// reloads, and types other than DateTime, Boolean and Double do nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void superGrid_FilterHeaderClick(object sender, GridFilterHeaderClickEventArgs e)
        {
            string strMethodName = "superGrid_FilterHeaderClick";
            string strFilterValue = string.Empty;
            FilterParams objFilterParams = new FilterParams();

            try
            {
                SuperGridControl superGrid = (SuperGridControl)sender;

                if (superGrid.ActiveFilterPanel == null)
                {
                    return;
                }

                FilterPanel objFilterPanel = superGrid.ActiveFilterPanel;
                // Starts with an empty list, which the Boolean branch appends to and the other
                // branches replace.
                objFilterParams.FilterList = new List<Filter>();
                if (superGrid.ActiveFilterPanel.GridColumn.DataType.Name.ToLower() == "datetime")
                {
                    FrmDateTimePicker objDateTimeFilter = new FrmDateTimePicker();

                    objDateTimeFilter.ShowDialog();
                    objDateTimeFilter.Dispose();

                    if (objDateTimeFilter.Canceled)
                    {
                        return;
                    }

                    if (!objDateTimeFilter.m_FilterEnabled)
                    {
                        objFilterPanel.GridColumn.FilterValue = "";
                        objFilterPanel.GridColumn.FilterDisplayValue = "";
                    }
                    else
                    {
                        strFilterValue = prepareDateFilter(objFilterPanel.GridColumn.Name, objDateTimeFilter.m_FromDate, objDateTimeFilter.m_ToDate);
                        string strFromDate = GetFormattedDate(objDateTimeFilter.m_FromDate, DateFormat);
                        string strToDate = GetFormattedDate(objDateTimeFilter.m_ToDate, DateFormat);
                        objFilterPanel.GridColumn.FilterValue = strFilterValue;
                        objFilterPanel.GridColumn.FilterDisplayValue = strFilterValue == "" ? "" : "From " + strFromDate + " To " + strToDate;
                    }
                    objFilterParams.FilterList = prepareFilter(Conjunction.AND);

                    this.Refresh();

                    objFilterParams.IsFilterApplied = true;

                    objFilterParams.Sort_Column = m_bindingParams.m_objFilterParams.Sort_Column;
                    m_bindingParams.m_objFilterParams = objFilterParams;
                    UpdateSysGridControl();
                }
                else if (superGrid.ActiveFilterPanel.GridColumn.DataType.Name.ToLower() == "boolean")
                {
                    // As in the begin-edit handler, only this column's Boolean filter goes into
                    // the new list.
                    if (superGrid.ActiveFilterPanel != null)
                        objFilterParams.FilterList.Add(prepareFilter(superGrid.ActiveFilterPanel.GridColumn));

                    objFilterParams.IsFilterApplied = true;

                    objFilterParams.Sort_Column = m_bindingParams.m_objFilterParams.Sort_Column;
                    m_bindingParams.m_objFilterParams = objFilterParams;
                    UpdateSysGridControl();
                }

                else if (superGrid.ActiveFilterPanel.GridColumn.DataType.Name.ToLower() == "double")
                {
                    NumericFilter objNumericFilter = new NumericFilter();
                    objNumericFilter.ShowDialog();
                    objNumericFilter.Dispose();

                    if (objNumericFilter.Canceled)
                    {
                        return;
                    }

                    if (!objNumericFilter.m_FilterEnabled)
                    {
                        objFilterPanel.GridColumn.FilterValue = "";
                        objFilterPanel.GridColumn.FilterDisplayValue = "";
                    }
                    else
                    {
                        strFilterValue = prepareNumericFilter(objFilterPanel.GridColumn, objNumericFilter);
                        objFilterPanel.GridColumn.FilterValue = strFilterValue;
                    }
                    objFilterParams.FilterList = prepareFilter(Conjunction.AND);

                    this.Refresh();
                    objFilterParams.IsFilterApplied = true;

                    objFilterParams.Sort_Column = m_bindingParams.m_objFilterParams.Sort_Column;
                    m_bindingParams.m_objFilterParams = objFilterParams;
                    UpdateSysGridControl();
                }
                
                
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2",strMethodName,Ex);
            }
        }

        /// <summary>
        /// Builds two strings from the numeric dialog: a readable expression for FilterDisplayValue
        /// and an encoded FilterValue that prepareFilter(Conjunction) later splits on commas.
        /// Example with column Size: BETWEEN 10 and 20 displays "Size &gt;=10 AND Size &lt;=20" and
        /// encodes "BETWEEN,10,20". The operator &gt; with 5 displays "Size &gt; 5" and encodes
        /// "&gt;,5".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string prepareNumericFilter(GridColumn p_column, NumericFilter p_objNumericFilter)
        {
            string strMethodName = "prepareNumericFilter";

            string strFilter = string.Empty;
            string strFilterValue = string.Empty;

            try
            {
                string strPreValue = p_objNumericFilter.m_FirstNumberValue;
                // The operator is compared case-insensitively only for BETWEEN; any other operator
                // text is copied into both strings unchanged.
                if (p_objNumericFilter.m_Operator.ToUpper() == "BETWEEN")
                {
                    string strPostval = p_objNumericFilter.m_SecondNumberValue;
                    strFilter = p_column.Name + " >=" + strPreValue + " AND " + p_column.Name + " <=" + strPostval;
                    strFilterValue = "BETWEEN," + strPreValue + "," + strPostval;

                }
                else
                {
                    strFilter = p_column.Name + " " + p_objNumericFilter.m_Operator + " " + strPreValue;
                    strFilterValue = p_objNumericFilter.m_Operator + "," + strPreValue;
                }
                p_column.FilterDisplayValue = strFilter;
                // The column's FilterValue is set here as well as by the callers, which assign the
                // returned value again.
                p_column.FilterValue = strFilterValue;
 
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", strMethodName, Ex);
            }
            // On an exception, whatever was built so far is returned, possibly an empty string.
            return strFilterValue;
        }

        /// <summary>
        /// Normalises both dates to DateFormat, checks that from is not after to and that neither
        /// date is in the future, then moves the to date forward by 23:59:59. The result has the
        /// form "from,to" with both parts in DateFormat. Example: a to date of "&lt;day&gt;
        /// 00:00:00" becomes "&lt;day&gt; 23:59:59", so the whole last day is included. An invalid
        /// range or an unparseable date gives an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string prepareDateFilter(string ColumnName, string FromDate, string ToDate)
        {
            string strMethodName = "PrepareDateFilter";

            string strFilterList = string.Empty;
            DateTime dtToDate;
            string strFromDate = string.Empty;
            string strToDate = string.Empty;

            try
            {

                strFromDate = GetFormattedDate(FromDate, DateFormat);
                strToDate = GetFormattedDate(ToDate, DateFormat);
                if (ValidateDates(strFromDate, strToDate, DateFormat))
                {
                    // Both branches do the same thing, so a single-day range (from equal to to) is
                    // also stretched to the end of that day.
                    if (string.Compare(strFromDate, strToDate) != 0)
                    {
                        dtToDate = Convert.ToDateTime(strToDate);
                        dtToDate = dtToDate.AddHours(23);
                        dtToDate = dtToDate.AddMinutes(59);
                        dtToDate = dtToDate.AddSeconds(59);
                        // The shifted date is turned into a string with the current culture and
                        // parsed back by GetFormattedDate before being formatted in DateFormat.
                        strToDate = GetFormattedDate(dtToDate.ToString(), DateFormat);

                        strFilterList = strFromDate + "," + strToDate;
                    }
                    else
                    {
                        dtToDate = Convert.ToDateTime(strToDate);
                        dtToDate = dtToDate.AddHours(23);
                        dtToDate = dtToDate.AddMinutes(59);
                        dtToDate = dtToDate.AddSeconds(59);
                        strToDate = GetFormattedDate(dtToDate.ToString(), DateFormat);

                        strFilterList = strFromDate + "," + strToDate;
                    }
                }
                else
                {
                    // After the alert, an empty string is returned, which callers treat as
                    // clearing this column's filter.
                    SysUtil.ShowAlert("Prinovex MailXaminer", "Please select valid dates");
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", strMethodName, Ex);
            }
            return strFilterList;
        }

        /// <summary>
        /// Called by the grid for each virtual row it needs to show. The row is fetched from the
        /// cache by its grid index and handed to the subscriber, or to AddRowObject when there is
        /// none. A null DataRow is passed through, and AddRowObject then leaves the cells empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void superGrid_LoadVirtualRow(object sender, GridVirtualRowEventArgs e)
        {
            string strMethodName = "superGrid_LoadVirtualRow";
            DataRow dtRow = null;

            try
            {
                dtRow = GetRowNeeded(e.GridRow);

                if (event_AddRowsToGridView != null)
                {
                    event_AddRowsToGridView(dtRow, e);
                }
                else
                {
                    AddRowObject(dtRow, e);
                }

                // Resets the flag that UpdateSysGridControl and the filter handlers set, once a
                // row has been filled after a reload.
                if (m_bindingParams.m_objFilterParams != null)
                {
                    m_bindingParams.m_objFilterParams.IsFilterApplied = false;
                }
               

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2",strMethodName,Ex);
            }
        }

        /// <summary>
        /// To retrieve row as row type from cachememory
        /// </summary>
        /// <param name="p_gdrow"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GetRowNeeded(GridRow p_gdrow)
        {
            DataRow dRow = null;

            try
            {

                dRow = m_bindingParams.m_obj_Source == null ? null : memoryCache.RetrieveRow(p_gdrow.Index, m_bindingParams);

            }

            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", "GetRowNeeded for loop retrieve element ", Ex);
            }

            return dRow;
        }

        /// <summary>
        /// Performs the same cell fill as superGrid_LoadVirtualRow, but without the source check
        /// and without the IsFilterApplied reset. Every exception is swallowed silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void GetCellElementOfSysGridView2(GridVirtualRowEventArgs e)
        {
            DataRow dtRow = null;

            try
            {
                GridRow oRow = e.GridRow;
                try
                {
                    dtRow = memoryCache.RetrieveRow(oRow.Index, m_bindingParams) == null ? null : memoryCache.RetrieveRow(oRow.Index, m_bindingParams);

                    if (event_AddRowsToGridView != null)
                    {
                        event_AddRowsToGridView(dtRow, e);
                    }
                    else
                    {
                        AddRowObject(dtRow, e);
                    }

                }
                catch (Exception Ex)
                {

                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Copies each data column that has an entry in m_ColumnNameAndColIndex into the cell at
        /// the mapped index and skips all other columns. Byte[] values are decoded into images with
        /// DBNull kept as is, Boolean values become true or false with DBNull shown as false, and
        /// every other type is copied unchanged. Each column has its own try, so one bad cell does
        /// not stop the rest. Every path returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean AddRowObject(DataRow p_dataRow, GridVirtualRowEventArgs e)
        {
            try
            {
                GridRow oRow = e.GridRow;

                if (p_dataRow != null)
                {
                    int colIntIndex = -1;

                    foreach (DataColumn dc in p_dataRow.Table.Columns)
                    {
                        try
                        {
                            // Data columns of types that SetColumnsOfGrid skipped have no map
                            // entry and are never written to a cell.
                            if (m_ColumnNameAndColIndex.ContainsKey(dc.ColumnName))
                            {
                                m_ColumnNameAndColIndex.TryGetValue(dc.ColumnName, out colIntIndex);

                            }
                            else
                            {
                                continue;
                            }

                            Image oImage = null;
                            switch (dc.DataType.Name)
                            {

                                case "Byte[]":
                                    if (p_dataRow[dc] != DBNull.Value && p_dataRow[dc] != null)
                                    {
                                        // GetImageFromByteArray returns null for bytes that are
                                        // not a readable image, so such a cell shows nothing.
                                        oImage = GetImageFromByteArray((byte[])p_dataRow[dc]);
                                        oRow.Cells[colIntIndex].Value = oImage;
                                    }
                                    else
                                    {
                                        oRow.Cells[colIntIndex].Value = p_dataRow[dc];
                                    }
                                    break;

                                case "Image":
                                    if (p_dataRow[dc] != DBNull.Value && p_dataRow[dc] != null)
                                    {
                                        oImage = GetImageFromByteArray((byte[])p_dataRow[dc]);
                                        oRow.Cells[colIntIndex].Value = oImage;
                                    }
                                    else
                                    {
                                        oRow.Cells[colIntIndex].Value = p_dataRow[dc];
                                    }
                                    break;

                                case "Boolean":
                                    if (p_dataRow[dc] != DBNull.Value)
                                    {
                                        // Any value that Convert.ToBoolean accepts, such as 1 or
                                        // "True", is normalised to a plain bool for the checkbox
                                        // column.
                                        if (Convert.ToBoolean(p_dataRow[dc]))
                                        {
                                            oRow.Cells[colIntIndex].Value = true;
                                        }
                                        else
                                        {
                                            oRow.Cells[colIntIndex].Value = false;
                                        }
                                    }
                                    else
                                    {
                                        oRow.Cells[colIntIndex].Value = false;
                                    }
                                    break;

                                default:
                                    oRow.Cells[colIntIndex].Value = p_dataRow[dc];
                                    break;
                            }
                        }
                        catch (Exception Ex)
                        {

                        }
                    }
                }
            }
            catch(System.IndexOutOfRangeException idxexep)
            {

            }
            catch (System.ArgumentOutOfRangeException idxexep)
            {

            }
            catch (Exception Ex)
            {
            }

            return true;
        }

        /// <summary>
        /// Decodes an image from a byte array, returning null when the bytes are not a recognisable
        /// image. The MemoryStream is not disposed, which Image.FromStream needs because it keeps
        /// reading from the stream for the life of the image.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Image GetImageFromByteArray(byte[] imageBytes)
        {
            Image oImg = null;
            try
            {
                oImg = Image.FromStream(new MemoryStream(imageBytes));
            }
            catch (Exception Ex)
            {

            }
            return oImg;
        }

        /// <summary>
        /// Sorts from the panel's first sort column during a virtual-row event: Descending maps to
        /// desc and anything else to asc. After the reload, the panel's own sort-column list is
        /// emptied. The local panelMX here is the event's panel and hides the field of the same
        /// name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SortSuperGridColumns(GridVirtualRowEventArgs e)
        {
            try
            {
                GridPanel panelMX = e.GridPanel;
                if (panelMX.SortColumns.Count > 0)
                {
                    // Virtual rows are cleared before the reload so that no row keeps values from
                    // the previous order.
                    this.PrimaryGrid.VirtualRows.Clear();

                    GridColumn Column = panelMX.SortColumns[0];
                    if (m_bindingParams.m_objFilterParams != null)
                    {
                        if (Column.SortDirection == SortDirection.Descending)
                        {
                            m_bindingParams.m_objFilterParams.Sort_Column.ColumnName = Column.Name;
                            m_bindingParams.m_objFilterParams.Sort_Column.sortorder = SysFramework.Tools.SysGridView2.Enumerators.SortOrder.desc;
                        }
                        else
                        {
                            m_bindingParams.m_objFilterParams.Sort_Column.ColumnName = Column.Name;
                            m_bindingParams.m_objFilterParams.Sort_Column.sortorder = SysFramework.Tools.SysGridView2.Enumerators.SortOrder.asc;
                        }

                        UpdateSysGridControl();
                        panelMX.SortColumns.Clear();
                        
                    }
                }
            }
            catch (Exception Ex)
            {

            }
        }

        /// <summary>
        /// Reloads the grid. In DATABASE mode it clears the grid's virtual rows, builds a new Cache
        /// (creating and wiring a retriever first if needed) and reads the retriever's RowCount. In
        /// IN_MEMORY mode it sets the row count from m_dtCacheSource, focuses the control and
        /// selects the first selectable row. Both paths need state set beforehand: m_bindingParams
        /// or m_dtCacheSource respectively.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateSysGridControl()
        {
            int iOverallRowCount = 0;

            try
            {
                if (GridMode == Mode.DATABASE)
                {
                    // Dereferences m_bindingParams; when it is null, the exception is logged and
                    // nothing is reloaded.
                    if (m_bindingParams.m_objFilterParams != null)
                    {
                        m_bindingParams.m_objFilterParams.IsFilterApplied = true;
                    }

                    this.PrimaryGrid.VirtualRows.Clear();

                    if (m_retriever != null)
                    {
                        // A new cache is built on every reload, so pages fetched under the
                        // previous filter or sort are not reused.
                        memoryCache = new Cache(m_retriever, Cache_Size, m_bindingParams);
                    }
                    else
                    {
                        m_retriever = new DataRetriever();
                        m_retriever.event_GetColumnsOfTable += new DataRetriever.GetColumnsOfTableDelegate(m_retriever_event_GetColumnsOfTable);
                        m_retriever.event_GetRecordsOfTable += new DataRetriever.GetRecordsDelegate(m_retriever_event_GetRecordsOfTable);
                        m_retriever.event_GetRowsCountOfTable += new DataRetriever.GetRowsCountOfTableDelegate(m_retriever_event_GetRowsCountOfTable);

                        memoryCache = new Cache(m_retriever, Cache_Size, m_bindingParams);

                    }

                    this.BeginUpdate();
                    iOverallRowCount = m_retriever.RowCount;

                    // A changed non-zero count is first reset to 0 and then set, forcing the grid
                    // to drop its rows. Example: 120 rows narrowed to 45 goes 120→0→45, and a
                    // count of 0 empties the grid. An unchanged non-zero count is left alone, and
                    // the earlier VirtualRows.Clear makes those rows load again.
                    if (this.PrimaryGrid.VirtualRowCount != iOverallRowCount && iOverallRowCount != 0)
                    {
                        this.PrimaryGrid.VirtualRowCount = 0;
                        this.PrimaryGrid.VirtualRowCount = iOverallRowCount;
                    }
                    else if (iOverallRowCount == 0)
                    {
                        this.PrimaryGrid.VirtualRowCount = 0;
                    }
                    this.EndUpdate();
                    this.Refresh();
                }
                else
                {
                    if (m_dtCacheSource != null && m_dtCacheSource.Rows != null)
                    {
                        // Wrapping the count change in BeginDataUpdate and EndDataUpdate applies
                        // it as a single update.
                        this.PrimaryGrid.BeginDataUpdate();
                        this.PrimaryGrid.VirtualRowCount = m_dtCacheSource.Rows.Count;
                        this.PrimaryGrid.EndDataUpdate();
                        this.Focus();
                        if (this.PrimaryGrid.FirstSelectableRow != null)
                        {
                            this.PrimaryGrid.FirstSelectableRow.IsSelected = true;
                        }
                        this.Refresh();
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", " UpdateSysGridControl"  ,Ex);                  
            }
        }

        /// <summary>
        /// Forwards page requests to the host only when the binding params carry a source object
        /// and a handler is subscribed. It uses the params passed in by the retriever, and returns
        /// null otherwise or when the host throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private System.Data.DataTable m_retriever_event_GetRecordsOfTable(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p_bindingParams)
        {

            try
            {
                if (p_bindingParams.m_obj_Source != null)
                {
                    if (event_GetRecordsOfTable != null)
                    {
                        return event_GetRecordsOfTable(lowerPageBoundary, rowsPerPage, p_bindingParams);
                    }

                }
              
            }

            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", "m_retriever_event_GetRecordsOfTable", Ex);

            }

            return null;

        }

        /// <summary>
        /// Returns the host's row count for the current binding params, or 0 when no source is
        /// bound, nothing is subscribed or the host throws. A result of 0 makes
        /// UpdateSysGridControl empty the grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int m_retriever_event_GetRowsCountOfTable()
        {

            try
            {
                if (m_bindingParams.m_obj_Source != null)
                {
                    if (event_GetRowsCountOfTable != null)
                    {
                        return event_GetRowsCountOfTable(m_bindingParams);
                    }
                }
                
            }

            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", " m_retriever_event_GetRowsCountOfTable", Ex);
            }

            return 0;
        }

        /// <summary>
        /// Builds the grid columns from the given table's schema, or from the retriever's Columns
        /// when the table is null. When both are null, nothing is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetColumnsOfGridView(DataTable DT_Columns) 
        {
            try
            {
                if (DT_Columns != null)
                {
                    this.SetColumnsOfGrid(DT_Columns.Columns);
                }
                else
                {
                    if (m_retriever != null)
                    {
                        this.SetColumnsOfGrid(m_retriever.Columns);
                    }
                }
            }
            catch (Exception Ex)
            {
            }

        }

        /// <summary>
        /// Main entry for DATABASE binding. It resets the grid and creates a new retriever through
        /// InitializeGrid, adopts the caller's params (making sure they carry a FilterParams with
        /// IsFilterApplied set), and then reloads. The caller's object is stored by reference, so
        /// later filter and sort changes are written into it. Grid columns are not created here;
        /// SetColumnsOfGridView does that.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BindDBTableToGridview(SuperGridBindingParams p_bindingParams)
        {
            InitializeGrid();
            try
            {
                // The control stays disabled for the duration of the bind, and the finally block
                // re-enables it even when the reload fails.
                this.Enabled = false;
                m_bindingParams = p_bindingParams;
                if (m_bindingParams.m_objFilterParams != null)
                    m_bindingParams.m_objFilterParams.IsFilterApplied = true;
                else
                {
                    m_bindingParams.m_objFilterParams = new FilterParams();
                    m_bindingParams.m_objFilterParams.IsFilterApplied = true;
                }

                UpdateSysGridControl();
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", " BindDBTableToGridview" , Ex);
            }
            finally
            {
                this.Enabled = true;
            }
             

        }

        /// <summary>
        /// Appends one read-only column of the requested kind to the end of PrimaryGrid.Columns, so
        /// call order defines cell order and must match m_ColumnNameAndColIndex. String, Int,
        /// Double and DateTime columns fill the width with centred cells. Checkbox and image
        /// columns get fixed widths of 40 and 22 and cannot be resized. A header image replaces the
        /// header text. Int columns are typed Int32 even when they hold Int64 data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void addColumnsToGridView(string p_ColName, string p_ColText,ColumnType p_ColType, Image ColumnImage,bool Visible)
        {
            GridColumn grdCol=null;

            try
            {
                switch (p_ColType)
                {
                    case ColumnType.String:
                        {
                            grdCol = new GridColumn();
                            grdCol.DataType = typeof(System.String);
                            grdCol.Name = p_ColName;
                            grdCol.Visible = Visible;
                            grdCol.HeaderStyles.Default.Image = ColumnImage;
                            grdCol.AutoSizeMode = ColumnAutoSizeMode.Fill;
                            grdCol.ReadOnly = true;
                            grdCol.CellStyles.Default.Alignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter;
                            if (ColumnImage != null)
                            {
                                grdCol.HeaderText = "";
                                grdCol.HeaderStyles.Default.ImageAlignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter; 
                            }
                            else
                            {
                                grdCol.HeaderText = p_ColText;
                            }
                            this.PrimaryGrid.Columns.Add(grdCol);
                        }
                    break;

                    case ColumnType.CheckBox:

                        {
                            grdCol = new GridColumn();
                            grdCol.DataType = typeof(bool);
                            // prepareFilter reads this column's FilterValue as the text Checked or
                            // Unchecked to build a Boolean filter.
                            grdCol.FilterEditType = FilterEditType.CheckBox;
                            grdCol.Name = p_ColName;
                            grdCol.HeaderStyles.Default.Image = ColumnImage;
                            grdCol.Width = 40;
                            grdCol.ResizeMode = ColumnResizeMode.None;
                            grdCol.ReadOnly = true;
                            grdCol.Visible = Visible;

                            if (ColumnImage != null)
                            {
                                grdCol.HeaderText = "";
                                grdCol.HeaderStyles.Default.ImageAlignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter; 
                            }
                            else
                            {
                                grdCol.HeaderText = p_ColText;
                            }
                            this.PrimaryGrid.Columns.Add(grdCol);
                        }

                        break;

                    case ColumnType.Image:

                        {
                            grdCol = new GridColumn();
                            grdCol.EditorType = typeof(MyGridImageEditControl);
                            // These two values are handed to MyGridImageEditControl's constructor
                            // below: no image list, and images squeezed to fit the cell.
                            grdCol.EditorParams = new object[] { null, DevComponents.DotNetBar.SuperGrid.ImageSizeMode.Squeeze };
                            grdCol.Name = p_ColName;
                            grdCol.Visible = Visible;
                            grdCol.Width = 22;
                            grdCol.ResizeMode = ColumnResizeMode.None;
                            grdCol.ReadOnly = true;
                            grdCol.HeaderStyles.Default.Image = ColumnImage;
                            grdCol.DataType = typeof(System.Drawing.Image);

                            if (ColumnImage != null)
                            {
                                grdCol.HeaderText = "";
                                grdCol.HeaderStyles.Default.ImageAlignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter;
                            }
                            else
                            {
                                grdCol.HeaderText = p_ColText;
                            }

                            this.PrimaryGrid.Columns.Add(grdCol);
                        }
                    break;

                    case ColumnType.DateTime:
                        {
                            grdCol = new GridColumn();
                            grdCol.Name = p_ColName;
                            grdCol.HeaderText = p_ColText;
                            grdCol.Visible = Visible;
                            grdCol.AutoSizeMode = ColumnAutoSizeMode.Fill;
                            grdCol.HeaderStyles.Default.Image = ColumnImage;
                            grdCol.ReadOnly = true;
                            grdCol.DataType = typeof(System.DateTime);
                            grdCol.CellStyles.Default.Alignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter;
                            if (ColumnImage != null)
                            {
                                grdCol.HeaderText = "";
                                grdCol.HeaderStyles.Default.ImageAlignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter;
                            }
                            else
                            {
                                grdCol.HeaderText = p_ColText;
                            }
                            this.PrimaryGrid.Columns.Add(grdCol);
                        }
                    break;

                    case ColumnType.Double:
                        {
                            grdCol = new GridColumn();
                            grdCol.DataType = typeof(System.Double);
                            grdCol.Name = p_ColName;
                            grdCol.Visible = Visible;
                            grdCol.HeaderStyles.Default.Image = ColumnImage;
                            grdCol.AutoSizeMode = ColumnAutoSizeMode.Fill;
                            grdCol.ReadOnly = true;
                            grdCol.CellStyles.Default.Alignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter;
                            if (ColumnImage != null)
                            {
                                grdCol.HeaderText = "";
                                grdCol.HeaderStyles.Default.ImageAlignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter; 
                            }
                            else
                            {
                                grdCol.HeaderText = p_ColText;
                            }
                            this.PrimaryGrid.Columns.Add(grdCol);
                        }
                        break;

                    case ColumnType.Int:
                        {
                            grdCol = new GridColumn();
                            grdCol.DataType = typeof(System.Int32);
                            grdCol.Name = p_ColName;
                            grdCol.Visible = Visible;
                            grdCol.HeaderStyles.Default.Image = ColumnImage;
                            grdCol.AutoSizeMode = ColumnAutoSizeMode.Fill;
                            grdCol.ReadOnly = true;
                            grdCol.CellStyles.Default.Alignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter;
                            if (ColumnImage != null)
                            {
                                grdCol.HeaderText = "";
                                grdCol.HeaderStyles.Default.ImageAlignment = DevComponents.DotNetBar.SuperGrid.Style.Alignment.MiddleCenter;
                            }
                            else
                            {
                                grdCol.HeaderText = p_ColText;
                            }
                            this.PrimaryGrid.Columns.Add(grdCol);
                        }
                    break;
                }
            }

            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", "addColumnsToGridView", Ex);
            }
        }

        /// <summary>
        /// Image editor whose constructor matches the two EditorParams set on image columns,
        /// storing the image list and the size mode.
        /// </summary>
        private class MyGridImageEditControl : GridImageEditControl
        {

            [MethodImpl(MethodImplOptions.NoInlining)]
            public MyGridImageEditControl(ImageList imageList, ImageSizeMode sizeMode)
            {
                this.ImageList = imageList;
                this.ImageSizeMode = sizeMode;
            }
        }

        /// <summary>
        /// Returns the live FilterParams held in the binding params, not a copy; it throws when no
        /// binding params are set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterParams GetGridFilters()
        {
            return m_bindingParams.m_objFilterParams;
        }

        /// <summary>
        /// Setting a non-null source enables the page and count callbacks, header sorting and row
        /// retrieval before the reload runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSysGridView(UpdateParam p_obj)
        {
            try
            {
                m_bindingParams.m_obj_Source = p_obj.m_obj_DT;
                UpdateSysGridControl();
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("SysDataGridView2", "UpdateSysGridView (UpdateParam p_obj)",Ex);
            }
        }

        /// <summary>
        /// Runs a plain reload with the current state; exceptions are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSysGridView()
        {
            try
            {
                UpdateSysGridControl();
            }
            catch (Exception Ex)
            {

            }
        }

        /// <summary>
        /// Builds a single filter from one column. String columns give LIKE with the raw
        /// FilterValue. Boolean columns give EQUALTO with the literal text " = 1" for Checked or "
        /// = 0" for Unchecked. Any other Boolean value, and every other type, returns a Filter with
        /// no fields set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Filter prepareFilter(GridColumn gridColumn)
        {
            Filter objFilter = new Filter();
            try
            {
                switch (gridColumn.DataType.Name)
                {
                    case "String":
                        objFilter.FieldName = gridColumn.Name;
                        objFilter.Operator = Operator.LIKE;
                        objFilter.Value = gridColumn.FilterValue;
                        objFilter.Conjunction = Conjunction.AND;
                        break;

                    case "Boolean":
                        if (gridColumn.FilterValue != null && gridColumn.FilterValue.ToString() == "Checked")
                        {
                            objFilter.FieldName = gridColumn.Name;
                            objFilter.Operator = Operator.EQUALTO;
                            objFilter.Value = " = 1";
                            objFilter.Conjunction = Conjunction.AND;
                        }
                        else if (gridColumn.FilterValue != null && gridColumn.FilterValue.ToString() == "Unchecked")
                        {
                            objFilter.FieldName = gridColumn.Name;
                            objFilter.Operator = Operator.EQUALTO;
                            objFilter.Value = " = 0";
                            objFilter.Conjunction = Conjunction.AND;
                        }
                        break;

                    case "DateTime":
                        break;

                    default:
                        break;
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return objFilter;
        }

        /// <summary>
        /// Rebuilds the complete filter list from the FilterValue of every grid column and skips
        /// columns whose value is null or empty. The conjunction argument is used for String,
        /// DateTime and Boolean columns, while Double filters always use AND. An exception stops
        /// the walk and returns the filters gathered so far, for example a DateTime value without a
        /// comma failing at index 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Filter> prepareFilter(Conjunction p_defConjunction)
        {
            Filter ObjFilter;

            List<Filter> ObjFilterList = new List<Filter>();
            try
            {
                foreach (GridColumn ObjCol in this.PrimaryGrid.Columns)
                {

                    ObjFilter = new Filter();
                    string strColumnType = ObjCol.DataType.Name.ToUpper();
                    switch (strColumnType)
                    {
                        case "STRING":
                            if (ObjCol.FilterValue != null && !String.IsNullOrEmpty(ObjCol.FilterValue.ToString()))
                            {
                                ObjFilter.FieldName = ObjCol.Name;
                                ObjFilter.Operator = Operator.LIKE;
                                ObjFilter.Value = ObjCol.FilterValue.ToString().Trim();
                                ObjFilter.Conjunction = p_defConjunction;
                                ObjFilterList.Add(ObjFilter);
                            }
                            break;

                        case "DATETIME":
                            if (ObjCol.FilterValue != null && !String.IsNullOrEmpty(ObjCol.FilterValue.ToString()))
                            {
                                // The value has the form "from,to" as produced by
                                // prepareDateFilter; each date is wrapped in a strftime call with
                                // a fixed format for the comparison.
                                string[] strFromToDateArray = ObjCol.FilterValue.ToString().Split(',');
                                ObjFilter.FieldName = ObjCol.Name;
                                ObjFilter.Operator = Operator.GREATERTHANEQUALTO;
                                ObjFilter.Value = "strftime('%Y-%m-%d %H:%M:%S','" + strFromToDateArray[0] + "')";
                                ObjFilter.Conjunction = p_defConjunction;
                                ObjFilter.Filter_Type = SysFramework.Tools.SysGridView2.Enumerators.FilterType.DATETIME;
                                ObjFilter.ListValue = new List<String>();
                                ObjFilter.ListValue.AddRange(strFromToDateArray);
                                ObjFilterList.Add(ObjFilter);

                                // Filter is a struct, so the list holds a copy of the lower bound;
                                // the same variable is then changed into the upper bound
                                // (LESSTHANEQUALTO, the "to" value, a null ListValue) and added
                                // as a second entry.
                                ObjFilter.FieldName = ObjCol.Name;
                                ObjFilter.Operator = Operator.LESSTHANEQUALTO;
                                ObjFilter.Value = "strftime('%Y-%m-%d %H:%M:%S','" + strFromToDateArray[1] + "')";
                                ObjFilter.Conjunction = p_defConjunction;
                                ObjFilter.ListValue = null;
                                ObjFilterList.Add(ObjFilter);
                            }
                            break;

                        case "BOOLEAN":
                            if (ObjCol.FilterValue != null && !String.IsNullOrEmpty(ObjCol.FilterValue.ToString()))
                            {
                                ObjFilter.FieldName = ObjCol.Name;
                                ObjFilter.Operator = Operator.EQUALTO;
                                // Only Checked or Unchecked, compared case-insensitively, set the
                                // Value; any other text still adds the filter, with Value left
                                // unset.
                                if (ObjCol.FilterValue.ToString().ToUpper() == "CHECKED")
                                {
                                    ObjFilter.Value = " = true ";
                                 
                                }
                                else if (ObjCol.FilterValue.ToString().ToUpper() == "UNCHECKED")
                                {
                                    ObjFilter.Value = " = false ";
                                }
                                ObjFilter.Conjunction = p_defConjunction;
                                ObjFilterList.Add(ObjFilter);

                            }

                            break;

                        case "DOUBLE":
                            if (ObjCol.FilterValue != null && !String.IsNullOrEmpty(ObjCol.FilterValue.ToString()))
                            {
                                // Decodes the encoding from prepareNumericFilter. "BETWEEN,10,20"
                                // becomes a range filter whose Value is the two-item ListValue.
                                // ">=,5" becomes GREATERTHANEQUALTO with Value "5". A three-part
                                // value that does not start with BETWEEN adds nothing.
                                string[] strFilterArray = ObjCol.FilterValue.ToString().Split(',');

                                if (strFilterArray != null && strFilterArray.Length != 0)
                                {
                                    if (strFilterArray.Length == 3 && strFilterArray[0] == "BETWEEN")
                                    {
                                        ObjFilter.FieldName = ObjCol.Name;

                                        ObjFilter.ListValue = new List<String>();
                                        ObjFilter.ListValue.Add(strFilterArray[1]);
                                        ObjFilter.ListValue.Add(strFilterArray[2]);

                                        ObjFilter.Conjunction = Conjunction.AND;
                                        ObjFilter.Value = ObjFilter.ListValue;
                                        ObjFilter.Filter_Type = SysFramework.Tools.SysGridView2.Enumerators.FilterType.DOUBLE;

                                        ObjFilterList.Add(ObjFilter);
                                    }
                                    if (strFilterArray.Length == 2)
                                    {
                                        string strOperator = strFilterArray[0].Trim();
                                        if (strOperator.Equals("<="))
                                        {
                                            ObjFilter.FieldName = ObjCol.Name;
                                            ObjFilter.Operator = Operator.LESSTHANEQUALTO;
                                        }
                                        if (strOperator.Equals("<"))
                                        {
                                            ObjFilter.FieldName = ObjCol.Name;
                                            ObjFilter.Operator = Operator.LESSTHAN;
                                        }
                                        if (strOperator.Equals(">"))
                                        {
                                            ObjFilter.FieldName = ObjCol.Name;
                                            ObjFilter.Operator = Operator.GREATERTHAN;
                                        }
                                        if (strOperator.Equals(">="))
                                        {
                                            ObjFilter.FieldName = ObjCol.Name;
                                            ObjFilter.Operator = Operator.GREATERTHANEQUALTO;
                                        }

                                        if (strOperator.Equals("="))
                                        {
                                            ObjFilter.FieldName = ObjCol.Name;
                                            ObjFilter.Operator = Operator.EQUALTO;
                                        }

                                        ObjFilter.Value = strFilterArray[1];
                                        ObjFilter.Filter_Type = SysFramework.Tools.SysGridView2.Enumerators.FilterType.DOUBLE;

                                        ObjFilter.ListValue = new List<String>();
                                        ObjFilter.ListValue.Add(strFilterArray[1]);
                                        ObjFilter.Conjunction = Conjunction.AND;
                                        ObjFilterList.Add(ObjFilter);
                                    }

                                }
                            }
                            break;
                    }

                }
            }
            catch (Exception Ex)
            {

            }
            return ObjFilterList;
        }






        /// <summary>
        /// Builds a &gt;= and &lt;= filter pair on a strftime-wrapped column name using yyyy-MM-dd
        /// dates. It adds the pair only when the two dates differ, so a single-day range returns an
        /// empty list. An invalid range shows an alert and returns an empty list, and parse errors
        /// are rethrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Filter> PrepareDateFilter(DateFilterParams p_FilterParams)
        {
            string strFromDate = string.Empty;
            string strToDate = string.Empty;
            List<Filter> ObjFilterList = new List<Filter>();
               
            try
            {
                strFromDate =GetFormattedDate(p_FilterParams.From_Date, "yyyy-MM-dd");
                strToDate = GetFormattedDate(p_FilterParams.To_Date, "yyyy-MM-dd");
                if (ValidateDates(strFromDate, strToDate, DateFormat))
                {
                    if (string.Compare(strFromDate, strToDate) != 0)
                    {
                        Filter ObjFilter;
                        ObjFilter = new Filter();
                        ObjFilter.FieldName = "strftime(" + p_FilterParams.ColumnName + ")";
                        ObjFilter.Operator = Operator.GREATERTHANEQUALTO;
                        ObjFilter.Value = strFromDate;
                        ObjFilter.Conjunction = Conjunction.AND;
                        ObjFilterList.Add(ObjFilter);


                         ObjFilter = new Filter();
                        ObjFilter.FieldName = "strftime(" + p_FilterParams.ColumnName + ")";
                        ObjFilter.Operator = Operator.LESSTHANEQUALTO;
                        ObjFilter.Value = strToDate;
                        ObjFilter.Conjunction = Conjunction.AND;

                        ObjFilterList.Add(ObjFilter);
                    }
                }
                else
                {
                    SysUtil.ShowAlert("", "Please select valid dates");
                }


            }
            catch (Exception Ex)
            {
                throw Ex;
            }

            return ObjFilterList;
        }

        /// <summary>
        /// Returns false when from is after to, or when either date is later than the current time.
        /// Dates that cannot be parsed throw to the caller, where prepareDateFilter logs them and
        /// returns an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean ValidateDates(string From_Date, string To_Date, string DateFormat)
        {
            try
            {

                DateTime dtFromDate;
                DateTime dtToDate;
                DateTime dtCurrentDate;

                dtFromDate = Convert.ToDateTime(From_Date);
                dtToDate = Convert.ToDateTime(To_Date);
                // Now is sent through DateFormat and parsed back, so it has the same precision as
                // the compared dates. With the default format, the fractional seconds are dropped.
                dtCurrentDate = Convert.ToDateTime(DateTime.Now.ToString(DateFormat));
                if (dtFromDate > dtToDate)
                {
                    return false;
                }
                if (dtFromDate > dtCurrentDate || dtToDate > dtCurrentDate)
                {
                    return false;
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return true;
        }

        /// <summary>
        /// Parses with the current culture and reformats with the given pattern, rethrowing parse
        /// errors. A null input becomes DateTime.MinValue under Convert.ToDateTime and is formatted
        /// as that value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetFormattedDate(string Date_Time, string format)
        {
            string s = string.Empty;
            try
            {
                DateTime dt;

                dt = Convert.ToDateTime(Date_Time);
                s = dt.ToString(format);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return s;

        }

        #endregion

        #region "Public Variables"

        /// <summary>
        /// The in-memory table set by SetVirtualDataSource; UpdateSysGridControl reads its row
        /// count in IN_MEMORY mode.
        /// </summary>
        public System.Data.DataTable m_dtCacheSource = null;
        public System.Data.DataTable m_dtFilteredSource = null;

        #endregion
        
        private string filter;

        /// <summary>
        /// An alias of PrimaryGrid that is set when binding. While it is still null,
        /// ClearSysGridView skips the ClearAll call.
        /// </summary>
        private GridPanel panelMX = null;

        /// <summary>
        /// Rebuilt on every DATABASE reload and nulled by DeInitializeGrid; GetRowNeeded reads rows
        /// through it.
        /// </summary>
        private Cache memoryCache;

        string connectionString;

        string mTableName;



        /// <summary>
        /// Created by InitializeGrid, or lazily by UpdateSysGridControl when null, with callbacks
        /// routed back to this control's public events.
        /// </summary>
        private DataRetriever m_retriever;

    }
}
