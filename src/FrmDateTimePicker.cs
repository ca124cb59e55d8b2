using System;
using System.Drawing;
using System.Windows.Forms;

namespace SysDataGridView2
{
    /// <summary>
    /// Asks for the date range that a DateTime column is filtered on.
    /// </summary>
    public class FrmDateTimePicker : Form
    {
        public bool Canceled = true;
        public bool m_FilterEnabled;
        public string m_FromDate;
        public string m_ToDate;

        private readonly DateTimePicker dtpFrom = new DateTimePicker();
        private readonly DateTimePicker dtpTo = new DateTimePicker();
        private readonly CheckBox chkFilter = new CheckBox();

        public FrmDateTimePicker()
        {
            Text = "Date filter";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(260, 140);

            dtpFrom.Name = "dtpFrom";
            dtpTo.Name = "dtpTo";
            dtpFrom.Format = DateTimePickerFormat.Short;
            dtpTo.Format = DateTimePickerFormat.Short;
            dtpFrom.SetBounds(70, 12, 170, 24);
            dtpTo.SetBounds(70, 44, 170, 24);
            chkFilter.Name = "chkFilter";
            chkFilter.Text = "Filter";
            chkFilter.Checked = true;
            chkFilter.SetBounds(70, 74, 170, 24);

            Button btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.SetBounds(84, 104, 75, 26);
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.SetBounds(165, 104, 75, 26);
            btnCancel.Click += delegate { Close(); };
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] {
                new Label { Text = "From", Location = new Point(12, 16), AutoSize = true }, dtpFrom,
                new Label { Text = "To", Location = new Point(12, 48), AutoSize = true }, dtpTo,
                chkFilter, btnOK, btnCancel });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_FilterEnabled = chkFilter.Checked;
            m_FromDate = dtpFrom.Value.Date.ToString();
            m_ToDate = dtpTo.Value.Date.ToString();
            Canceled = false;
            Close();
        }
    }
}
