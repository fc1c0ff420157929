using System;
using System.Windows.Forms;

namespace BattlefieldCleaner
{
	internal class Program
	{
		[STAThread]
		public static int Main()
		{
			// Blocks until the form closes, then exits with code 0.
			Application.Run(new Form1());
			return 0;
		}
	}
}
