using System;
using System.Windows.Forms;

namespace DalveRio.Utilities.Executables.PrintServerConfiguration
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new PrintServerConfigForm());
		}
	}
}
