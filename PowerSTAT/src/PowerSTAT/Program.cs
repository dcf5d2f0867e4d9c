using System;
using System.Threading;
using System.Windows.Forms;

namespace PowerSTAT
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// A second start of the program is refused while the first one runs.
			Mutex oInstance = frmMain.TakeInstanceMutex();
			if (oInstance == null)
			{
				MessageBox.Show(PowerSTAT.Languages.Strings.AnotherInstance, PowerSTAT.Languages.Strings.VersaStudio);
				return;
			}
			try
			{
				Application.Run(new frmMain());
			}
			finally
			{
				oInstance.ReleaseMutex();
				oInstance.Close();
			}
		}
	}
}
