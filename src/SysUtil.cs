using System;
using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysGridView2
{
    internal static class SysUtil
    {
        /// <summary>Shows the message in a message box with the given title.</summary>
        internal static void ShowAlert(string p_Title, string p_Message)
        {
            MessageBox.Show(p_Message, p_Title);
        }

        /// <summary>
        /// Gives a dialog its title and size, and OK and Cancel buttons at its bottom right;
        /// Cancel closes it.
        /// </summary>
        internal static void LayoutDialog(Form p_Form, string p_Title, Size p_ClientSize, EventHandler p_OK)
        {
            p_Form.Text = p_Title;
            p_Form.StartPosition = FormStartPosition.CenterParent;
            p_Form.MinimizeBox = false;
            p_Form.MaximizeBox = false;
            p_Form.ClientSize = p_ClientSize;

            Button btnOK = new Button { Name = "btnOK", Text = "OK", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnOK.SetBounds(p_ClientSize.Width - 176, p_ClientSize.Height - 36, 75, 26);
            btnCancel.SetBounds(p_ClientSize.Width - 95, p_ClientSize.Height - 36, 75, 26);
            btnOK.Click += p_OK;
            btnCancel.Click += delegate { p_Form.Close(); };
            p_Form.AcceptButton = btnOK;
            p_Form.CancelButton = btnCancel;
            p_Form.Controls.AddRange(new Control[] { btnOK, btnCancel });
        }
    }
}
