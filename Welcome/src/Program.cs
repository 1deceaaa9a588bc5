using System;
using System.Windows.Forms;

namespace Welcome
{
	static class Program
	{
		/// <summary>
		/// The first argument, when given, is the documentation file that the links open.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Setup1CForm form = new Setup1CForm();
			if (args.Length > 0)
				form.DocPath = args[0];
			if (form.Initialize())
				Application.Run(form);
		}
	}
}
