using System;
using System.Windows.Forms;

namespace C2Xpress
{
	static class Program
	{
		/// <summary>
		/// Parses the start-up arguments first: the MainForm constructor reads
		/// StartupParams.ConfigFile and runs a file given with -f at once.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			if(!StartupParams.ParseStartUpParams(args))
				return;
			Application.Run(new MainForm());
		}
	}
}
