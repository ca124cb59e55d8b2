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
    }
}
