/*
 * Runs each grid feature end to end through GridHost: a test binds or loads the table, acts as the
 * user with header clicks, filter row clicks, typing and answered dialogs, and then checks what
 * the grid asked the host (the count and page requests and the params they carried) or what the
 * grid shows. Dialog answers are queued with GridHost.Answer before the click that opens the
 * dialog.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SysFramework.Tools.SysGridView2;
using SysFramework.Tools.SysGridView2.Enumerators;
using SysFramework.Tools.SysGridView2.Model;
using Xunit;
using SortOrder = SysFramework.Tools.SysGridView2.Enumerators.SortOrder;

namespace SysDataGridView2.Tests
{
    /// <summary>One test for each job of the grid, done as a host program and its user do it.</summary>
    public class JobTests
    {
        [Fact]
        public void DatabaseModeCountsAndPagesTheHostsRowsIntoTheCells()
        {
            using (GridHost host = new GridHost().Bind())
            {
                // The count comes from the host's count handler, which returns the table's 120
                // rows.
                Assert.Equal(120, host.Grid.PrimaryGrid.VirtualRowCount);
                // Reading a virtual row that is not loaded yet makes the grid fetch it through the
                // page handler.
                var row = host.Grid.PrimaryGrid.VirtualRows[60];

                // Row 60 is fetched in the page that starts at 50; the only other page asked for
                // starts at 0.
                Assert.Equal(new[] { 0, 50 }, host.PageRequests.Distinct());
                // Row index 60 of MakeTable: Id 61, an even index so flagged, Amount 60*10.5 =
                // 630.0, the start day plus 60 days, and PNG bytes (60 is a multiple of 3) shown
                // as an Image.
                Assert.Equal(61L, row.Cells[GridHost.Id].Value);
                Assert.Equal(true, row.Cells[GridHost.Flagged].Value);
                Assert.Equal("Subject 61", row.Cells[GridHost.Subject].Value);
                Assert.Equal(630.0, row.Cells[GridHost.Amount].Value);
                Assert.Equal(new DateTime(2020, 3, 1), row.Cells[GridHost.Received].Value);
                Assert.IsAssignableFrom<Image>(row.Cells[GridHost.Picture].Value);
            }
        }

        [Fact]
        public void AHostThatAddsRowsItselfFillsTheCells()
        {
            using (GridHost host = new GridHost())
            {
                // Attached before Bind because a virtual row is loaded once and then kept, so a
                // row loaded earlier would keep the grid's own values.
                host.Grid.event_AddRowsToGridView += delegate(DataRow dataRow, DevComponents.DotNetBar.SuperGrid.GridVirtualRowEventArgs e)
                {
                    e.GridRow.Cells[GridHost.Subject].Value = "host: " + dataRow["Subject"];
                    // Returning true leaves the row to the host: the grid fills no cells itself,
                    // as the null Id shows.
                    return true;
                };
                host.Bind();

                var row = host.Grid.PrimaryGrid.VirtualRows[2];
                // Row index 2 holds Subject 3, prefixed by the handler.
                Assert.Equal("host: Subject 3", row.Cells[GridHost.Subject].Value);
                Assert.Null(row.Cells[GridHost.Id].Value);
            }
        }

        [Fact]
        public void HeaderClicksSortAscendingThenDescendingFromTheThirdColumnOn()
        {
            using (GridHost host = new GridHost().Bind())
            {
                // A click on Id (index 1) sends no new count request, so no re-query; a click on
                // Subject (index 3) sends exactly one, sorted ascending.
                int counts = host.CountRequests;
                host.HeaderClick(GridHost.Id);
                Assert.Equal(counts, host.CountRequests);

                host.HeaderClick(GridHost.Subject);
                SortColumns sort = host.LastParams.m_objFilterParams.Sort_Column;
                Assert.Equal(counts + 1, host.CountRequests);
                Assert.Equal("Subject", sort.ColumnName);
                Assert.Equal(SortOrder.asc, sort.sortorder);

                // A second click on the same header turns the sort to descending.
                host.HeaderClick(GridHost.Subject);
                Assert.Equal(SortOrder.desc, host.LastParams.m_objFilterParams.Sort_Column.sortorder);
            }
        }

        [Fact]
        public void TypingInATextFilterCellMakesALikeFilter()
        {
            using (GridHost host = new GridHost().Bind())
            {
                // Sorting first shows that a new filter keeps the current sort.
                host.HeaderClick(GridHost.Subject);
                // The typed value is trimmed and becomes a LIKE filter on the column.
                host.TypeFilter(GridHost.Subject, " port ");

                Filter filter = Assert.Single(host.Filters);
                Assert.Equal("Subject", filter.FieldName);
                Assert.Equal(Operator.LIKE, filter.Operator);
                Assert.Equal("port", filter.Value);
                Assert.Equal("Subject", host.LastParams.m_objFilterParams.Sort_Column.ColumnName);

                int counts = host.CountRequests;
                // Clicking the filter cell again only opens its editor; with nothing committed,
                // the filters and the count stay as they were.
                host.FilterCellClick(GridHost.Subject);
                Assert.Equal(counts, host.CountRequests);
                Assert.Single(host.Grid.GetGridFilters().FilterList);
            }
        }

        [Fact]
        public void ACheckBoxFilterCellStepsThroughCheckedUncheckedAndOff()
        {
            using (GridHost host = new GridHost().Bind())
            {
                // Each click on a check box filter cell moves it one step: off to Checked (=
                // true), Checked to Unchecked (= false), Unchecked back to off, and the host sees
                // each step in the next count request.
                host.FilterCellClick(GridHost.Flagged);
                Filter filter = Assert.Single(host.Filters);
                Assert.Equal("Flagged", filter.FieldName);
                Assert.Equal(" = true ", filter.Value);

                host.FilterCellClick(GridHost.Flagged);
                Assert.Equal(" = false ", Assert.Single(host.Filters).Value);

                host.FilterCellClick(GridHost.Flagged);
                Assert.Empty(host.Filters);
            }
        }

        internal static void PickDates(DateTime from, DateTime to, bool filter = true)
        {
            // Queues answers for the next date picker dialog: both ends, the filter box ticked or
            // not, then OK.
            GridHost.Answer<SysDataGridView2.FrmDateTimePicker>(dialog =>
            {
                GridHost.Find<DateTimePicker>(dialog, "dtpFrom").Value = from;
                GridHost.Find<DateTimePicker>(dialog, "dtpTo").Value = to;
                GridHost.Find<CheckBox>(dialog, "chkFilter").Checked = filter;
                GridHost.Press(dialog, "btnOK");
            });
        }

        [Fact]
        public void ADateRangeFromTheFilterCellBecomesTwoBounds()
        {
            using (GridHost host = new GridHost().Bind())
            {
                PickDates(new DateTime(2020, 2, 1), new DateTime(2020, 2, 10));
                // Received's filter cell starts an edit; the grid's begin-edit handler opens the
                // date dialog, and because a form opened the grid ends the edit there, leaving no
                // active filter panel.
                host.FilterCellClick(GridHost.Received);

                // The range is stored as the From day at 00:00:00 and the To day at 23:59:59,
                // joined by a comma, so the whole last day is included.
                Assert.Equal("2020-02-01 00:00:00,2020-02-10 23:59:59", host.Grid.PrimaryGrid.Columns["Received"].FilterValue);
                // It becomes two SQLite strftime bounds, both inclusive; only the lower one
                // carries the two-value ListValue.
                Assert.Equal(2, host.Filters.Count);
                Assert.Equal(Operator.GREATERTHANEQUALTO, host.Filters[0].Operator);
                Assert.Equal("strftime('%Y-%m-%d %H:%M:%S','2020-02-01 00:00:00')", host.Filters[0].Value);
                Assert.Equal(2, host.Filters[0].ListValue.Count);
                Assert.Equal(Operator.LESSTHANEQUALTO, host.Filters[1].Operator);
                Assert.Equal("strftime('%Y-%m-%d %H:%M:%S','2020-02-10 23:59:59')", host.Filters[1].Value);
                Assert.Null(host.Filters[1].ListValue);
                Assert.Null(host.Grid.ActiveFilterPanel);
            }
        }

        static void ChooseNumbers(string op, string first, string second = "", bool filter = true, string button = "btnOK")
        {
            // Queues answers for the next number filter dialog: operator, one or two values, the
            // filter box and which button to press.
            GridHost.Answer<SysDataGridView2.NumericFilter>(dialog =>
            {
                GridHost.Find<ComboBox>(dialog, "cboOperator").SelectedItem = op;
                GridHost.Find<TextBox>(dialog, "txtFirstValue").Text = first;
                GridHost.Find<TextBox>(dialog, "txtSecondValue").Text = second;
                GridHost.Find<CheckBox>(dialog, "chkFilter").Checked = filter;
                GridHost.Press(dialog, button);
            });
        }

        [Fact]
        public void TheNumberDialogFromTheFilterGlyphSetsOneOperatorOrBetweenAndClearsOrCancels()
        {
            using (GridHost host = new GridHost().Bind())
            {
                ChooseNumbers(">=", "500");
                // A click on Amount's header glyph raises the filter header click, whose handler
                // opens the number dialog; Amount is a double column, so the filter is typed
                // DOUBLE.
                host.HeaderClick(GridHost.Amount, onFilterGlyph: true);
                Filter filter = Assert.Single(host.Filters);
                Assert.Equal(Operator.GREATERTHANEQUALTO, filter.Operator);
                Assert.Equal("500", filter.Value);
                Assert.Equal(FilterType.DOUBLE, filter.Filter_Type);

                ChooseNumbers("BETWEEN", "100", "200");
                // BETWEEN replaces the earlier filter with a single filter holding both values in
                // ListValue.
                host.HeaderClick(GridHost.Amount, onFilterGlyph: true);
                Assert.Equal(new[] { "100", "200" }, Assert.Single(host.Filters).ListValue);

                int counts = host.CountRequests;
                ChooseNumbers("=", "1", button: "btnCancel");
                // Cancel leaves the filter as it was and sends no count request.
                host.HeaderClick(GridHost.Amount, onFilterGlyph: true);
                Assert.Equal(counts, host.CountRequests);

                ChooseNumbers("=", "1", filter: false);
                // OK with the filter box unticked removes the column's filter.
                host.HeaderClick(GridHost.Amount, onFilterGlyph: true);
                Assert.Empty(host.Filters);
            }
        }

        [Fact]
        public void TheColumnVisibilityMenuHidesTheColumnsTheUserUnticks()
        {
            string path = Path.GetTempFileName();
            // The column file lists every MakeTable column as shown and ticked, under the
            // attribute names the grid reads.
            File.WriteAllText(path, "<columns>" + string.Concat(GridHost.MakeTable(0).Columns.Cast<DataColumn>().Select(c =>
                "<column Name=\"" + c.ColumnName + "\" dispaly_column=\"true\" column_checked=\"true\"/>")) + "</columns>");
            using (GridHost host = new GridHost().Bind())
            {
                host.Grid._bool_CUSTOMIZED_COLUMNS = true;
                host.Grid._string_CustomizedColumnxmlpath = path;
                // Queues answers for the column list dialog (column 0 of each row ticked unless
                // its column 1 holds the given name, then the given button), and opens the dialog
                // through the first item of the right-click menu on the Subject header.
                Action<string, string> untick = (column, button) =>
                {
                    GridHost.Answer<SysDataGridView2.ColumnList>(dialog =>
                    {
                        foreach (DataGridViewRow row in dialog.DGV_COLUMN_LIST.Rows)
                            row.Cells[0].Value = !Equals(row.Cells[1].Value, column);
                        GridHost.Press(dialog, button);
                    });
                    host.HeaderClick(GridHost.Subject, MouseButtons.Right);
                    // The menu is found by its name and disposed after the click.
                    using (ToolStrip menu = ToolStripManager.FindToolStrip("GridContextMenu"))
                        menu.Items[0].PerformClick();
                };

                // Cancel keeps every column visible.
                untick("Subject", "btnCancel");
                Assert.True(host.Grid.PrimaryGrid.Columns["Subject"].Visible);

                // OK hides Amount, leaves Subject shown, and writes Amount's column_checked as
                // false to the file.
                untick("Amount", "btnOK");
                Assert.False(host.Grid.PrimaryGrid.Columns["Amount"].Visible);
                Assert.True(host.Grid.PrimaryGrid.Columns["Subject"].Visible);
                Assert.Contains("<column Name=\"Amount\" dispaly_column=\"true\" column_checked=\"false\" />", File.ReadAllText(path));
            }
            using (GridHost host = new GridHost().Bind())
            {
                // A new grid that only reads the file through method_setColumnVisibility hides
                // Amount again, without _bool_CUSTOMIZED_COLUMNS being set.
                host.Grid._string_CustomizedColumnxmlpath = path;
                host.Grid.method_setColumnVisibility();
                Assert.False(host.Grid.PrimaryGrid.Columns["Amount"].Visible);
            }
        }

        [Fact]
        public void InMemoryModeShowsTheTableAndSortsAndFiltersItItself()
        {
            using (GridHost host = new GridHost())
            {
                host.Grid.GridMode = Mode.IN_MEMORY;
                // In memory mode the grid gets the whole table, so the view holds the filter row
                // plus 120 rows.
                host.Grid.SetVirtualDataSource(host.Table);
                Assert.Equal(1 + 120, host.View.RowCount);

                // Two clicks sort Subject descending as text, where Subject 99 leads because its
                // '9' sorts after the '1' of Subject 120.
                host.HeaderClick(GridHost.Subject);
                host.HeaderClick(GridHost.Subject);
                Assert.Equal("Subject 99", host.Grid.PrimaryGrid.FirstSelectableRow.Cells[GridHost.Subject].Value);

                // The text filter ignores case and keeps Subject 11 and 110 to 119; the Flagged
                // filter then keeps the odd numbers (even index): 11, 111, 113, 115, 117 and 119,
                // so six rows under the filter row.
                host.TypeFilter(GridHost.Subject, "JECT 11");
                host.FilterCellClick(GridHost.Flagged);
                Assert.Equal(1 + 6, host.View.RowCount);
                // In memory mode the grid never asked the host for a count or a page.
                Assert.Equal(0, host.CountRequests + host.PageRequests.Count);
            }
            // The grid writes caught errors to this file (see the last test); a grid bound in
            // database mode and then switched to memory mode must sort a header without logging
            // one.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExceptionLog.txt");
            using (GridHost host = new GridHost().Bind())
            {
                host.Grid.GridMode = Mode.IN_MEMORY;
                host.Grid.SetVirtualDataSource(host.Table);
                File.Delete(log);
                host.HeaderClick(GridHost.Subject);
                Assert.False(File.Exists(log));
            }
        }

        [Fact]
        public void UpdateClearAndReadBack()
        {
            using (GridHost host = new GridHost().Bind())
            {
                // An update with a new source re-queries the host with that source, and
                // GetGridFilters returns the very params object the host was given.
                host.Grid.UpdateSysGridView(new UpdateParam { m_obj_DT = "Archive" });
                Assert.Equal("Archive", host.LastParams.m_obj_Source);
                Assert.Same(host.LastParams.m_objFilterParams, host.Grid.GetGridFilters());

                int counts = host.CountRequests;
                // A plain update re-counts once with the current params.
                host.Grid.UpdateSysGridView();
                Assert.Equal(counts + 1, host.CountRequests);

                // Clearing drops the virtual row count to 0.
                host.Grid.ClearSysGridView();
                Assert.Equal(0, host.Grid.PrimaryGrid.VirtualRowCount);

                host.Grid.GridMode = Mode.IN_MEMORY;
                // Initializing database mode switches the grid back from memory mode and turns
                // virtual mode on.
                host.Grid.InitializeDatabaseMode(StoreType.SQLite, "Data Source=unused", "Messages");
                Assert.Equal(Mode.DATABASE, host.Grid.GridMode);
                Assert.True(host.Grid.VirtualMode);
            }
        }

        [Fact]
        public void ALoggedErrorIsWrittenToTheLogFile()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExceptionLog.txt");
            File.Delete(log);
            // On a grid that was never bound the update fails with a null reference; the grid
            // catches it and writes it to the log with the method's name instead of throwing, so
            // the test reads the file once the host is disposed.
            using (GridHost host = new GridHost())
                host.Grid.UpdateSysGridView(new UpdateParam { m_obj_DT = "Messages" });

            string text = File.ReadAllText(log);
            Assert.Contains("SysDataGridView2.UpdateSysGridView (UpdateParam p_obj)", text);
            Assert.Contains("Object reference not set", text);
        }
    }
}
