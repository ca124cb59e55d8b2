/*
 * Plays the host program for the tests: a shown form holding one grid, two handlers that answer
 * the grid's count and page requests from a 120-row table while recording what was asked, and
 * helpers that click headers and filter cells, type filters and answer dialogs as a user would.
 * Clicks go through DataGridView's protected On methods by reflection, so the grid's own handlers
 * run with no real mouse. Answer scans every open form of the process, which is one reason the
 * assembly runs its tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid;
using SysFramework.Tools.SysGridView2.Model;
using Xunit;
using Grid = SysFramework.Tools.SysGridView2.SysDataGridView2;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SysDataGridView2.Tests
{
    /// <summary>
    /// Plays the host program: a window with one grid whose events are answered from a DataTable,
    /// and the user's clicks and typing on the grid and its dialogs.
    /// </summary>
    public sealed class GridHost : IDisposable
    {
        /// <summary>
        /// Column indexes in MakeTable's column order, so Cells[Subject] reads the Subject column.
        /// </summary>
        public const int Picture = 0, Id = 1, Flagged = 2, Subject = 3, Amount = 4, Received = 5;
        public readonly Form Form = new Form();
        public readonly Grid Grid = new Grid();
        public readonly DataTable Table = MakeTable(120);
        /// <summary>
        /// Start index of each page the grid fetched, in request order; repeats are kept, so tests
        /// compare them through Distinct.
        /// </summary>
        public readonly List<int> PageRequests = new List<int>();
        public int CountRequests;
        /// <summary>
        /// Params of the latest count request; Filters and the sort checks read them, so they show
        /// the grid's state as of its last re-count.
        /// </summary>
        public SuperGridBindingParams LastParams;

        public GridHost()
        {
            Grid.Dock = DockStyle.Fill;
            Form.ClientSize = new Size(800, 500);
            Form.Controls.Add(Grid);
            // Each count request is recorded and answered with the whole table's row count,
            // whatever filter or sort the params carry, so filtering is checked through the params
            // and not through the rows.
            Grid.event_GetRowsCountOfTable += delegate(SuperGridBindingParams p)
            {
                CountRequests++;
                LastParams = p;
                return Table.Rows.Count;
            };
            Grid.event_GetRecordsOfTable += delegate(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p)
            {
                PageRequests.Add(lowerPageBoundary);
                // Clone copies the columns without rows, so the page holds only what Skip and Take
                // pick: a start of 50 with 50 rows per page gives rows 50 to 99, and a start near
                // the end just gives fewer rows.
                DataTable page = Table.Clone();
                foreach (DataRow row in Table.Rows.Cast<DataRow>().Skip(lowerPageBoundary).Take(rowsPerPage))
                    page.ImportRow(row);
                return page;
            };
            // Shown and pumped once so the grid has a handle and a size before any test binds or
            // clicks.
            Form.Show();
            Application.DoEvents();
        }

        public static DataTable MakeTable(int rows)
        {
            DataTable table = new DataTable("Messages");
            table.Columns.Add("Picture", typeof(byte[]));
            table.Columns.Add("Id", typeof(long));
            table.Columns.Add("Flagged", typeof(bool));
            table.Columns.Add("Subject", typeof(string));
            table.Columns.Add("Amount", typeof(double));
            table.Columns.Add("Received", typeof(DateTime));
            for (int i = 0; i < rows; i++)
                table.Rows.Add(i % 3 == 0 ? Png() : null, i + 1, i % 2 == 0, "Subject " + (i + 1), i * 10.5, new DateTime(2020, 1, 1).AddDays(i));
            return table;
        }

        static byte[] Png()
        {
            // A real 4x4 PNG, so the grid can turn the bytes into an Image.
            using (Bitmap bitmap = new Bitmap(4, 4))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>Binds the table in database mode, with the filter row and glyphs shown.</summary>
        public GridHost Bind()
        {
            // Only the columns go in here; the rows come later through the page handler.
            Grid.SetColumnsOfGridView(Table.Clone());
            SuperGridBindingParams bindingParams = new SuperGridBindingParams();
            bindingParams.m_obj_Source = "Messages";
            Grid.BindDBTableToGridview(bindingParams);
            // The filter row (view row 0) and the header filter glyphs are what FilterCellClick
            // and HeaderClick with onFilterGlyph act on.
            Grid.PrimaryGrid.Filter.Visible = true;
            Grid.PrimaryGrid.ColumnHeader.FilterImageVisibility = ImageVisibility.Always;
            Application.DoEvents();
            return this;
        }

        public DataGridView View
        {
            // The grid's first child control is the DataGridView that draws it.
            get { return (DataGridView)Grid.Controls[0]; }
        }

        public List<Filter> Filters
        {
            get { return LastParams.m_objFilterParams.FilterList; }
        }

        void Raise(string method, EventArgs e)
        {
            // Finds the protected handler that takes exactly e's type and invokes it on the view,
            // raising the event as the user's action would.
            typeof(DataGridView).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(View, new object[] { e });
        }

        public void HeaderClick(int column, MouseButtons button = MouseButtons.Left, bool onFilterGlyph = false)
        {
            // x counts from the header cell's left edge; the grid draws the glyph 28 px left of
            // the right edge and 14 px wide, so width-25 lands on it for any header of at least 28
            // px (a 100 px header: glyph 72 to 85, click at 75), while 5 misses it on any header
            // wider than 33 px.
            int x = onFilterGlyph ? View.GetCellDisplayRectangle(column, -1, false).Width - 25 : 5;
            Raise("OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(column, -1, x, 5, new MouseEventArgs(button, 1, x, 5, 0)));
        }

        public void FilterCellClick(int column)
        {
            // Making the filter cell current first lets the grid begin an edit there.
            View.CurrentCell = View[column, 0];
            Raise("OnCellClick", new DataGridViewCellEventArgs(column, 0));
        }

        public void TypeFilter(int column, string text)
        {
            FilterCellClick(column);
            // Needs the click to have opened a text editor: a check box column, or a handler that
            // opened a dialog, leaves no editing control. EndEdit pushes the text to the grid,
            // which applies it as the column's filter.
            View.EditingControl.Text = text;
            View.EndEdit();
        }

        /// <summary>Answers the next dialog that matches as a user would, once it is shown.</summary>
        public static void Answer<T>(Action<T> answer, Func<T, bool> match = null) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, also inside a modal dialog's message
            // loop, so it can answer a dialog that a later call is still waiting on; it must be
            // started before the step that shows the dialog.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)));
                if (form == null)
                    return;
                // Stopped before answering, so a dialog is answered once even if answering takes
                // longer than a tick.
                timer.Stop();
                answer(form);
            };
            timer.Start();
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            // Searches all nested controls; Single throws unless exactly one control has the name.
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Press(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }

        public void Dispose()
        {
            // Disposing the form also disposes the grid it holds.
            Form.Close();
            Form.Dispose();
        }
    }
}
