using System;
using System.Windows.Forms;

namespace DormeMex
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            var form = new MainForm();
            try
            {
                Application.Run(form);
            }
            catch (Exception) when (form.IsDisposed)
            {
                // Mono disposes a form that is closed while it loads, as the main form is when the
                // licence is refused; what its Load and Shown handlers do after that then fails.
            }
        }
    }
}
