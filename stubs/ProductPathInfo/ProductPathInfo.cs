// Stand-in for the platform's product information (ProductPathInfo): the product name that
// settings keys and window titles are built with, and its message box.
using System.Windows.Forms;

namespace ProductPathInfo
{
    public static class ProductPathInfo
    {
        public const string ProductName = "Back end";

        public static DialogResult MessageBox(string text)
        {
            return MessageBox(text, MessageBoxButtons.OK);
        }

        public static DialogResult MessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            return System.Windows.Forms.MessageBox.Show(text, ProductName, buttons, icon);
        }
    }
}
