/*
 * Date range dialog with a From picker, a To picker and a Filter check box. OK copies the Filter
 * tick and both dates into the public fields and clears Canceled. Cancel closes with Canceled
 * still true and the fields unset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SysFramework.Tools.SysGridView2;

namespace SysDataGridView2
{
    /// <summary>
    /// Asks for the date range that a DateTime column is filtered on.
    /// </summary>
    public class FrmDateTimePicker : Form
    {
        /// <summary>
        /// Stays true unless OK was pressed.
        /// </summary>
        public bool Canceled = true;
        public bool m_FilterEnabled;
        public string m_FromDate;
        public string m_ToDate;

        private readonly DateTimePicker dtpFrom = new DateTimePicker();
        private readonly DateTimePicker dtpTo = new DateTimePicker();
        private readonly CheckBox chkFilter = new CheckBox();

        public FrmDateTimePicker()
        {
            SysUtil.LayoutDialog(this, "Date filter", new Size(260, 140), new EventHandler(btnOK_Click));
            FormBorderStyle = FormBorderStyle.FixedDialog;

            dtpFrom.Name = "dtpFrom";
            dtpTo.Name = "dtpTo";
            dtpFrom.Format = DateTimePickerFormat.Short;
            dtpTo.Format = DateTimePickerFormat.Short;
            dtpFrom.SetBounds(70, 12, 170, 24);
            dtpTo.SetBounds(70, 44, 170, 24);
            chkFilter.Name = "chkFilter";
            chkFilter.Text = "Filter";
            // Ticked by default; clearing it reports m_FilterEnabled false.
            chkFilter.Checked = true;
            chkFilter.SetBounds(70, 74, 170, 24);

            Controls.AddRange(new Control[] {
                new Label { Text = "From", Location = new Point(12, 16), AutoSize = true }, dtpFrom,
                new Label { Text = "To", Location = new Point(12, 48), AutoSize = true }, dtpTo,
                chkFilter });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_FilterEnabled = chkFilter.Checked;
            // Keeps the date at midnight, formatted as text in the current culture.
            m_FromDate = dtpFrom.Value.Date.ToString();
            m_ToDate = dtpTo.Value.Date.ToString();
            Canceled = false;
            Close();
        }
    }
}
