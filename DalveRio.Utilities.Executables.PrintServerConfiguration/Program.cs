using System;
using System.Windows.Forms;

namespace DalveRio.Utilities.Executables.PrintServerConfiguration
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			PrintServerConfigForm form = new PrintServerConfigForm();
			// A form that could not reach the service has closed itself; Mono disposes it then.
			if (!form.IsDisposed)
				Application.Run(form);
		}
	}
}
