/*
 * Unit tests that check the grid's underlying rules directly: page caching through a fake page
 * source, WHERE-clause text from the data retriever, a grid bound to a table with a decimal
 * column, date-range checks on the Received header filter, and column visibility read from an XML
 * file. The grid tests use the shared GridHost helper, and the date test also uses
 * JobTests.PickDates. The cache tests count the page requests the fake records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SysFramework.Tools.SysGridView2.Enumerators;
using SysFramework.Tools.SysGridView2.Model;
using Xunit;

namespace SysDataGridView2.Tests
{
    /// <summary>The rules that the jobs rest on: paging, date ranges and saved column choices.</summary>
    public class RuleTests
    {
        /// <summary>
        /// A fake page source: it records each requested lower boundary and returns RowsReturned
        /// rows starting there, or null when RowsReturned is negative.
        /// </summary>
        class Retriever : IDataPageRetriever
        {
            public readonly List<int> Requests = new List<int>();
            public int RowsReturned = 50;

            public DataTable SupplyPageOfData(int lowerPageBoundary, int rowsPerPage, FilterParams p_Filterparams)
            {
                // This overload throws, so any test that reaches it fails. The cache has to call
                // the binding-params overload.
                throw new NotSupportedException();
            }

            public DataTable SupplyPageOfData(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p_bindingParams)
            {
                Requests.Add(lowerPageBoundary);
                // MakeTable builds lowerPageBoundary + RowsReturned rows, and Skip drops the first
                // lowerPageBoundary of them. For example, boundary 50 with 50 rows gives rows 50
                // to 99.
                return RowsReturned < 0 ? null : GridHost.MakeTable(lowerPageBoundary + RowsReturned).AsEnumerable().Skip(lowerPageBoundary).CopyToDataTable();
            }
        }

        static SuperGridBindingParams Params(bool freshQuery)
        {
            // Passing true sets IsFilterApplied, which the first test shows makes the cache fetch
            // again.
            return new SuperGridBindingParams { m_objFilterParams = new FilterParams { IsFilterApplied = freshQuery } };
        }

        [Fact]
        public void TheCacheAsksOnceForThePageOfARowAndKeepsTheTwoLatest()
        {
            Retriever retriever = new Retriever();
            Cache cache = new Cache(retriever, 50, Params(false));

            // Row 75 falls in the page starting at 50. Its Id is 76, one more than the row index.
            Assert.Equal(76L, cache.RetrieveRow(75, Params(false))["Id"]);
            cache.RetrieveRow(99, Params(false));
            cache.RetrieveRow(10, Params(false));
            cache.RetrieveRow(60, Params(false));
            // Rows 99 and 60 were served from cached page 50, so only pages 50 and 0 were fetched.
            Assert.Equal(new[] { 50, 0 }, retriever.Requests);

            cache.RetrieveRow(120, Params(false));
            cache.RetrieveRow(0, Params(false));
            cache.RetrieveRow(75, Params(false));
            // Loading page 100 evicts page 50, the older of the two held. Row 0 then hits page 0,
            // and row 75 fetches page 50 again.
            Assert.Equal(new[] { 50, 0, 100, 50 }, retriever.Requests);

            cache.RetrieveRow(75, Params(true));
            // Page 50 is cached, yet a fresh query still fetches it, giving a fifth request.
            Assert.Equal(5, retriever.Requests.Count);
        }

        [Fact]
        public void TheCacheGivesNoRowForAShortOrMissingPage()
        {
            Retriever retriever = new Retriever { RowsReturned = 10 };
            Cache cache = new Cache(retriever, 50, Params(false));
            Assert.Equal(10L, cache.RetrieveRow(9, Params(false))["Id"]);
            // Row 10 lies past the 10 rows page 0 returned, so the cache returns null without
            // fetching again.
            Assert.Null(cache.RetrieveRow(10, Params(false)));

            retriever.RowsReturned = -1;
            Assert.Null(cache.RetrieveRow(50, Params(false)));
            // A null page is not kept, so row 51 asks for page 50 a second time.
            Assert.Null(cache.RetrieveRow(51, Params(false)));
            Assert.Equal(new[] { 0, 50, 50 }, retriever.Requests);
        }

        [Fact]
        public void AColumnOfATypeTheGridSkipsLeavesEachLaterValueInItsOwnColumn()
        {
            using (GridHost host = new GridHost())
            {
                // SetOrdinal(0) puts the decimal column first, so any offset it caused would shift
                // every later cell.
                host.Table.Columns.Add("Price", typeof(decimal)).SetOrdinal(0);
                foreach (DataRow row in host.Table.Rows)
                    row["Price"] = 5.0m;
                host.Bind();

                var cells = host.Grid.PrimaryGrid.VirtualRows[1].Cells;
                Assert.Null(host.Grid.PrimaryGrid.Columns["Price"]);
                Assert.Equal(2L, cells[GridHost.Id].Value);
                Assert.Equal(false, cells[GridHost.Flagged].Value);
                Assert.Equal("Subject 2", cells[GridHost.Subject].Value);
                Assert.Equal(new DateTime(2020, 1, 2), cells[GridHost.Received].Value);
            }
        }

        [Fact]
        public void TheRetrieversWhereClauseTakesOnePageAndWritesListsAndNullsAndFailsOnAFilterItCannotWrite()
        {
            DataRetriever retriever = (DataRetriever)Activator.CreateInstance(typeof(DataRetriever), true);
            // The row window excludes its lower bound and ends at lower plus rows per page: 50 and
            // 50 give rows 51 to 100.
            Assert.Equal("ROWID > 50 AND ROWID <= 100", retriever.prepareFilter(50, 50, new List<Filter>(), null));

            List<Filter> filters = new List<Filter> {
                new Filter { FieldName = "Subject", Operator = Operator.IN, ListValue = new List<string> { "a", "b'c" } },
                new Filter { FieldName = "Picture", Operator = Operator.EQUALTO } };
            // Filters are joined with AND in list order and the row window comes last. The IN list
            // doubles the embedded apostrophe, and a filter with no value becomes Is null.
            Assert.Equal("Subject  IN  ('a','b''c') AND Picture Is null AND ROWID > 0 AND ROWID <= 50", retriever.prepareFilter(0, 50, filters, null));

            filters.Add(new Filter { Operator = Operator.EQUALTO, Value = 1 });
            // A filter with no FieldName throws while its clause is written.
            Assert.Throws<NullReferenceException>(() => retriever.prepareFilter(0, 50, filters, null));
        }

        static string MessageOf(Form box)
        {
            // Reads the private msgbox_text field by reflection, since the message box form offers
            // no public way to get its text.
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        [Fact]
        public void ADateRangeMustNotEndBeforeItStartsNorLieInTheFutureAndOneDayCoversThatDay()
        {
            using (GridHost host = new GridHost().Bind())
            {
                var received = host.Grid.PrimaryGrid.Columns["Received"];
                foreach (DateTime[] invalid in new[] {
                    new[] { new DateTime(2020, 2, 10), new DateTime(2020, 2, 1) },
                    new[] { DateTime.Today, DateTime.Today.AddDays(2) } })
                {
                    List<string> alerts = new List<string>();
                    JobTests.PickDates(invalid[0], invalid[1]);
                    // The handler is registered before the click so that it can record and close
                    // the message box the click raises.
                    GridHost.Answer<Form>(box => { alerts.Add(MessageOf(box)); box.Close(); }, box => box.GetType().Name == "MessageBoxForm");
                    host.HeaderClick(GridHost.Received, onFilterGlyph: true);

                    Assert.Equal(new[] { "Please select valid dates" }, alerts);
                    Assert.Equal("", received.FilterValue);
                    Assert.Empty(host.Filters);
                }

                JobTests.PickDates(new DateTime(2020, 2, 5), new DateTime(2020, 2, 5));
                host.HeaderClick(GridHost.Received, onFilterGlyph: true);
                // A single-day range is widened from midnight to 23:59:59 on that day.
                Assert.Equal("2020-02-05 00:00:00,2020-02-05 23:59:59", received.FilterValue);

                // With filter set to false, today's range adds no filter.
                JobTests.PickDates(DateTime.Today, DateTime.Today, filter: false);
                host.HeaderClick(GridHost.Received, onFilterGlyph: true);
                Assert.Empty(host.Filters);
            }
        }

        [Fact]
        public void OnlyTheStrictVisibilityMethodHidesAColumnMissingFromTheFile()
        {
            string path = Path.GetTempFileName();
            // Attribute names are spelled as the grid reads them. Amount has column_checked false,
            // and Id has dispaly_column false but column_checked true.
            File.WriteAllText(path, "<columns><column Name=\"Amount\" dispaly_column=\"true\" column_checked=\"false\"/>"
                + "<column Name=\"Id\" dispaly_column=\"false\" column_checked=\"true\"/></columns>");
            using (GridHost host = new GridHost().Bind())
            {
                var columns = host.Grid.PrimaryGrid.Columns;
                host.Grid._string_CustomizedColumnxmlpath = path;

                // This method hides only Amount. It leaves Subject, which is absent from the file,
                // and Id visible.
                host.Grid.method_setColumnVisibility_();
                Assert.False(columns["Amount"].Visible);
                Assert.True(columns["Subject"].Visible);
                Assert.True(columns["Id"].Visible);

                // The strict method hides all three, including Subject and Id.
                host.Grid.method_setColumnVisibility();
                Assert.False(columns["Amount"].Visible);
                Assert.False(columns["Subject"].Visible);
                Assert.False(columns["Id"].Visible);
            }
        }
    }
}
