using System;
using System.Windows.Forms;

namespace LicenseManagerProgram
{
    static class Program
    {
        /// <summary>
        /// With a terminal id, gets the licence for that terminal; the exit code is 0 once it is got.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            GetLicense form = new GetLicense(args[0]);
            Application.Run(form);
            return form.Flag ? 0 : 1;
        }
    }
}
