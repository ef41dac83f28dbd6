/*
 * Entry point that opens the main window. Given "--vista", it passes the following argument to the
 * window, or an empty string when nothing follows.
 */
using System;

namespace SydaVel;

internal static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		System.Windows.Forms.Application.EnableVisualStyles();
		System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
		int v = Array.IndexOf(args, "--vista");
		System.Windows.Forms.Application.Run(v < 0 ? new VentanaPrincipal() : new VentanaPrincipal(v + 1 < args.Length ? args[v + 1] : ""));
	}
}
