/*
 * Dialog that asks for a comparison operator and one or two number values. The operator list
 * starts at "=", and the second text box is enabled only while BETWEEN is chosen. OK stores the
 * operator text, the trimmed text of both boxes and the Filter tick, and clears Canceled. Cancel
 * closes with Canceled still true. The values stay strings and are not checked as numbers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SysFramework.Tools.SysGridView2;

namespace SysDataGridView2
{
    /// <summary>
    /// Asks for the operator and the value (two values for BETWEEN) that a number column is
    /// filtered on.
    /// </summary>
    public class NumericFilter : Form
    {
        public bool Canceled = true;
        public bool m_FilterEnabled;
        public string m_Operator;
        public string m_FirstNumberValue;
        public string m_SecondNumberValue;

        private readonly ComboBox cboOperator = new ComboBox();
        private readonly TextBox txtFirstValue = new TextBox();
        private readonly TextBox txtSecondValue = new TextBox();
        private readonly CheckBox chkFilter = new CheckBox();

        public NumericFilter()
        {
            SysUtil.LayoutDialog(this, "Number filter", new Size(260, 170), new EventHandler(btnOK_Click));
            FormBorderStyle = FormBorderStyle.FixedDialog;

            cboOperator.Name = "cboOperator";
            cboOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            cboOperator.Items.AddRange(new object[] { "=", "<", ">", "<=", ">=", "BETWEEN" });
            cboOperator.SelectedIndex = 0;
            // The second box is enabled only for BETWEEN.
            cboOperator.SelectedIndexChanged += delegate { txtSecondValue.Enabled = (string)cboOperator.SelectedItem == "BETWEEN"; };
            cboOperator.SetBounds(70, 12, 170, 24);
            txtFirstValue.Name = "txtFirstValue";
            txtFirstValue.SetBounds(70, 44, 170, 24);
            txtSecondValue.Name = "txtSecondValue";
            txtSecondValue.Enabled = false;
            txtSecondValue.SetBounds(70, 76, 170, 24);
            chkFilter.Name = "chkFilter";
            chkFilter.Text = "Filter";
            chkFilter.Checked = true;
            chkFilter.SetBounds(70, 104, 170, 24);

            Controls.AddRange(new Control[] {
                new Label { Text = "Operator", Location = new Point(12, 16), AutoSize = true }, cboOperator,
                new Label { Text = "Value", Location = new Point(12, 48), AutoSize = true }, txtFirstValue,
                new Label { Text = "And", Location = new Point(12, 80), AutoSize = true }, txtSecondValue,
                chkFilter });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_FilterEnabled = chkFilter.Checked;
            // The operator text exactly as listed, for example "<=".
            m_Operator = (string)cboOperator.SelectedItem;
            // Kept as trimmed text and not parsed; an empty box gives "".
            m_FirstNumberValue = txtFirstValue.Text.Trim();
            // Read whether or not the box is enabled, so it may hold text left over from an
            // earlier BETWEEN choice.
            m_SecondNumberValue = txtSecondValue.Text.Trim();
            Canceled = false;
            Close();
        }
    }
}
