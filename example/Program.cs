// Example host program for SysDataGridView2: one window with one grid over an SQLite table that it
// creates in the temp folder. Database mode by default; --memory shows the whole table in memory.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid;
using Mono.Data.Sqlite;
using SysFramework.Tools.SysGridView2;
using SysFramework.Tools.SysGridView2.Enumerators;
using SysFramework.Tools.SysGridView2.Model;

namespace SysGridExample
{
    /// <summary>
    /// Builds a fresh SQLite table and shows it in one grid, either loaded whole in memory or
    /// through two handlers that the grid calls for a row count and for each page of rows.
    /// </summary>
    static class Program
    {
        const string TableName = "Messages";
        static SqliteConnection s_Connection;
        /// <summary>
        /// An empty table that holds only the column names and types; BuildCommand checks filter
        /// and sort column names against it before it puts them into SQL text.
        /// </summary>
        static DataTable s_Schema;

        [STAThread]
        static void Main(string[] args)
        {
            // CreateDatabase deletes any earlier file, so each run starts with the same 200
            // freshly inserted rows.
            s_Connection = CreateDatabase(Path.Combine(Path.GetTempPath(), "SysGridExample.db"));
            // LIMIT 0 returns no rows, but the adapter still creates the typed columns.
            s_Schema = Fill(new SqliteCommand("SELECT * FROM " + TableName + " LIMIT 0", s_Connection));

            SysFramework.Tools.SysGridView2.SysDataGridView2 grid = new SysFramework.Tools.SysGridView2.SysDataGridView2();
            grid.Dock = DockStyle.Fill;
            Form form = new Form();
            form.Text = "SysDataGridView2 example";
            form.ClientSize = new Size(900, 600);
            form.Controls.Add(grid);

            if (Array.IndexOf(args, "--memory") >= 0)
            {
                grid.GridMode = Mode.IN_MEMORY;
                grid.SetVirtualDataSource(Fill(new SqliteCommand("SELECT * FROM " + TableName, s_Connection)));
            }
            else
            {
                // Passes false so the count query gets no ORDER BY. The filters are the same as
                // for the pages, so the count matches the filtered rows.
                grid.event_GetRowsCountOfTable += delegate(SuperGridBindingParams p)
                {
                    // ExecuteScalar returns the count as a boxed object, which Convert.ToInt32
                    // turns into an int.
                    return Convert.ToInt32(Log(BuildCommand("SELECT COUNT(*) FROM " + TableName, p, false)).ExecuteScalar());
                };
                grid.event_GetRecordsOfTable += delegate(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p)
                {
                    SqliteCommand command = BuildCommand("SELECT * FROM " + TableName, p, true);
                    // Appended after BuildCommand, so LIMIT follows any WHERE and ORDER BY. For
                    // example, with lowerPageBoundary 100 and rowsPerPage 50, the query returns
                    // the 101st to 150th matching rows.
                    command.CommandText += " LIMIT @limit OFFSET @offset";
                    command.Parameters.AddWithValue("@limit", rowsPerPage);
                    command.Parameters.AddWithValue("@offset", lowerPageBoundary);
                    return Fill(command);
                };
                grid._bool_CUSTOMIZED_COLUMNS = true;
                grid._string_CustomizedColumnxmlpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "columns.xml");
                grid.SetColumnsOfGridView(s_Schema);
                grid.method_setColumnVisibility();
                // m_objFilterParams is left null here; BuildCommand then treats the query as
                // having no filters and no sort.
                SuperGridBindingParams bindingParams = new SuperGridBindingParams();
                bindingParams.m_obj_Source = TableName;
                grid.BindDBTableToGridview(bindingParams);
                grid.PrimaryGrid.Filter.Visible = true;
                grid.PrimaryGrid.ColumnHeader.FilterImageVisibility = ImageVisibility.Always;
            }
            Application.Run(form);
        }

        static SqliteConnection CreateDatabase(string path)
        {
            // File.Delete does not throw when the file does not exist, so the first run works too.
            File.Delete(path);
            SqliteConnection connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            // Amount has REAL affinity; Mono.Data.Sqlite reads a column declared DOUBLE as Double (REAL as Single).
            new SqliteCommand("CREATE TABLE " + TableName + " (Picture BLOB, Id INTEGER PRIMARY KEY, Flagged BOOLEAN, Subject TEXT, Amount DOUBLE, Received DATETIME)", connection).ExecuteNonQuery();
            string[] words = { "Invoice", "Meeting", "Report", "Offer", "Reminder", "Travel", "Order", "Budget" };
            // The fixed seed gives the same flags, subjects and amounts on every run. Received
            // still moves with DateTime.Today.
            Random random = new Random(7);
            // All 200 inserts run in one transaction with a single commit. If an insert throws,
            // disposing the uncommitted transaction rolls it back.
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                for (int i = 1; i <= 200; i++)
                {
                    // VALUES is positional, so the parameter order must match the column order of
                    // the CREATE TABLE statement.
                    SqliteCommand insert = new SqliteCommand("INSERT INTO " + TableName + " VALUES (@picture, @id, @flagged, @subject, @amount, @received)", connection, transaction);
                    // Only rows 3, 6, 9 and so on get a picture (66 of 200); the others store
                    // NULL.
                    insert.Parameters.AddWithValue("@picture", i % 3 == 0 ? DrawPicture(i) : null);
                    insert.Parameters.AddWithValue("@id", i);
                    insert.Parameters.AddWithValue("@flagged", random.Next(2) == 1);
                    // The row number keeps subjects distinct, for example "Offer 17".
                    insert.Parameters.AddWithValue("@subject", words[random.Next(words.Length)] + " " + i);
                    insert.Parameters.AddWithValue("@amount", Math.Round(random.NextDouble() * 1000, 2));
                    // A time up to 364 days and 1439 minutes after midnight days ago, stored as
                    // text. The sortable format makes text comparison follow date order.
                    insert.Parameters.AddWithValue("@received", DateTime.Today.AddDays(-random.Next(365)).AddMinutes(random.Next(1440)).ToString("yyyy-MM-dd HH:mm:ss"));
                    insert.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            return connection;
        }

        static byte[] DrawPicture(int i)
        {
            using (Bitmap bitmap = new Bitmap(16, 16))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (MemoryStream stream = new MemoryStream())
            {
                // Row 3 gets an orange circle and row 6 a blue one, because the colour depends on
                // whether i is even.
                graphics.FillEllipse(i % 2 == 0 ? Brushes.SteelBlue : Brushes.Orange, 1, 1, 14, 14);
                bitmap.Save(stream, ImageFormat.Png);
                // The PNG bytes are copied out before the using blocks dispose the stream.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Builds the statement for the grid's filters and sort. Values go in as parameters; SQL
        /// text that a filter carries (a date bound, a check box comparison) stays as given.
        /// </summary>
        static SqliteCommand BuildCommand(string select, SuperGridBindingParams p, bool sorted)
        {
            SqliteCommand command = new SqliteCommand(select, s_Connection);
            StringBuilder sql = new StringBuilder(select);
            FilterParams filterParams = p.m_objFilterParams;
            // Null filter params or a null list leave the query without a WHERE clause.
            List<Filter> filters = filterParams != null && filterParams.FilterList != null ? filterParams.FilterList : new List<Filter>();
            // The first kept condition gets WHERE. Each later one is joined by the text of the
            // previous kept filter's Conjunction, so A, B, C give "WHERE A x B y C", where x and y
            // are the Conjunctions of A and B.
            string conjunction = " WHERE ";
            foreach (Filter filter in filters)
            {
                // Unknown or empty field names are skipped without changing the joiner. Only real
                // column names reach the bracketed field text.
                if (string.IsNullOrEmpty(filter.FieldName) || !s_Schema.Columns.Contains(filter.FieldName))
                    continue;
                // Named after the parameters added so far: the first is @p0. A BETWEEN filter adds
                // @p0a and @p0b, so the next one is @p2. Bool and date filters add none.
                string parameter = "@p" + command.Parameters.Count;
                sql.Append(conjunction);
                conjunction = " " + filter.Conjunction + " ";
                sql.Append("[" + filter.FieldName + "]");
                if (s_Schema.Columns[filter.FieldName].DataType == typeof(bool))
                {
                    // Value is appended right after the field name, so it must carry the
                    // comparison itself.
                    sql.Append(filter.Value);
                }
                else if (filter.Filter_Type == FilterType.DATETIME)
                {
                    sql.Append(" " + Description(filter.Operator) + " " + filter.Value);
                }
                else if (filter.Value is List<string>)
                {
                    // The two bounds come from the first two entries of ListValue.
                    sql.Append(" BETWEEN " + parameter + "a AND " + parameter + "b");
                    command.Parameters.AddWithValue(parameter + "a", filter.ListValue[0]);
                    command.Parameters.AddWithValue(parameter + "b", filter.ListValue[1]);
                }
                else
                {
                    sql.Append(" " + Description(filter.Operator) + " " + parameter);
                    // LIKE gets a contains match: "Offer" becomes "%Offer%".
                    command.Parameters.AddWithValue(parameter, filter.Operator == Operator.LIKE ? "%" + filter.Value + "%" : filter.Value);
                }
            }
            // The sort applies only to page queries and only to a schema column; sortorder is
            // appended as text.
            if (sorted && filterParams != null && s_Schema.Columns.Contains(filterParams.Sort_Column.ColumnName))
                sql.Append(" ORDER BY [" + filterParams.Sort_Column.ColumnName + "] " + filterParams.Sort_Column.sortorder);
            command.CommandText = sql.ToString();
            return command;
        }

        static string Description(Operator value)
        {
            // Reads the Description attribute of the enum member, which supplies the SQL operator
            // text. A member without that attribute makes the [0] index throw.
            return ((DescriptionAttribute)typeof(Operator).GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
        }

        static SqliteCommand Log(SqliteCommand command)
        {
            // Writes the SQL and each parameter's name and value to the console, then returns the
            // same command so calls can chain.
            StringBuilder line = new StringBuilder(command.CommandText);
            foreach (SqliteParameter parameter in command.Parameters)
                line.Append("  " + parameter.ParameterName + "=" + parameter.Value);
            Console.WriteLine(line);
            return command;
        }

        static DataTable Fill(SqliteCommand command)
        {
            DataTable table = new DataTable();
            // Runs on the connection that CreateDatabase left open; the table's columns come from
            // the result set.
            new SqliteDataAdapter(Log(command)).Fill(table);
            return table;
        }
    }
}
