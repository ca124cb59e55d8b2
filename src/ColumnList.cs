/*
 * Dialog that lists columns read from an XML columns file and writes the user's ticks back to it.
 * After constructing it, the caller runs method_initColumnList to fill the list from every column
 * element whose dispaly_column attribute is "true". Each row's Tag keeps the column name, so OK
 * can find the element again when the row shows a display name. OK reloads the file, sets
 * column_checked on matching elements, saves it, clears _bool_cancel and closes. Cancel closes
 * with _bool_cancel still true and the file unchanged.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using SysFramework.Tools.SysGridView2;

namespace SysDataGridView2
{
    /// <summary>
    /// Lets the user tick the columns to show; the ticks are saved to the columns file.
    /// </summary>
    public class ColumnList : Form
    {
        /// <summary>
        /// The handler returns the text to show for a column; a null or empty result shows the
        /// column name itself.
        /// </summary>
        public delegate string delegate_getDisplayname(string column);
        public event delegate_getDisplayname event_getdisplayname;

        public DataGridView DGV_COLUMN_LIST = new DataGridView();
        /// <summary>
        /// Stays true unless OK was pressed.
        /// </summary>
        public bool _bool_cancel = true;
        private readonly string _string_xmlpath;

        public ColumnList(string pString_xmlpath)
        {
            _string_xmlpath = pString_xmlpath;
            SysUtil.LayoutDialog(this, "Column visibility", new Size(280, 320), new EventHandler(btnOK_Click));

            DGV_COLUMN_LIST.Name = "DGV_COLUMN_LIST";
            DGV_COLUMN_LIST.SetBounds(12, 12, 256, 262);
            DGV_COLUMN_LIST.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGV_COLUMN_LIST.AllowUserToAddRows = false;
            DGV_COLUMN_LIST.AllowUserToDeleteRows = false;
            DGV_COLUMN_LIST.RowHeadersVisible = false;
            DGV_COLUMN_LIST.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "", Width = 30 });
            DGV_COLUMN_LIST.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Column", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            Controls.Add(DGV_COLUMN_LIST);
        }

        /// <summary>
        /// Lists each column of the file that may be shown, ticked as the file says.
        /// </summary>
        public void method_initColumnList()
        {
            XDocument xml = XDocument.Parse(File.ReadAllText(_string_xmlpath));
            // Compared exactly with "true"; an element without this attribute throws
            // NullReferenceException.
            foreach (XElement el in xml.Descendants("columns").Descendants("column").Where(el => el.Attribute("dispaly_column").Value.Equals("true")))
            {
                string str_name = el.Attribute("Name").Value;
                string str_displayname = event_getdisplayname != null ? event_getdisplayname(str_name) : null;
                // Convert.ToBoolean accepts "true" or "false" in any case; any other text throws
                // FormatException.
                int int_rowIndex = DGV_COLUMN_LIST.Rows.Add(Convert.ToBoolean(el.Attribute("column_checked").Value), string.IsNullOrEmpty(str_displayname) ? str_name : str_displayname);
                DGV_COLUMN_LIST.Rows[int_rowIndex].Tag = new columndetails { _string_columnName = str_name };
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits a check box edit still in progress so its new value is read below.
            DGV_COLUMN_LIST.EndEdit();
            XDocument xml = XDocument.Parse(File.ReadAllText(_string_xmlpath));
            foreach (DataGridViewRow row in DGV_COLUMN_LIST.Rows)
            {
                string str_name = ((columndetails)row.Tag)._string_columnName;
                // Every element with that name is updated, including duplicates.
                foreach (XElement el in xml.Descendants("columns").Descendants("column").Where(el => el.Attribute("Name").Value == str_name))
                {
                    el.SetAttributeValue("column_checked", Convert.ToBoolean(row.Cells[0].Value) ? "true" : "false");
                }
            }
            xml.Save(_string_xmlpath);
            _bool_cancel = false;
            Close();
        }
    }
}
