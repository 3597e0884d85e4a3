using System;
using System.IO;
using System.Windows.Forms;

using Artech.Architecture.Common.Packages;
using Elderen.Win.GUI;
using Elderen.Win.Resources;

namespace Elderen.Win
{
	/// <summary>
	/// The start: shows the splash, hands the window layer's loader to the core, lets the core
	/// load the packages, and runs the main window on the KB folder given as first argument.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.Run(Start(args));
		}

		public static MainWindow Start(string[] args)
		{
			SplashScreen.ShowSplash();
			SplashScreen.SetStatus(Messages.LoadingCore);
			PackageManager manager = PackageManager.Manager;
			manager.LayerLoader = new PackageDeclarationLoader();
			manager.PackageInitializing += (s, e) => SplashScreen.SetStatus(Messages.FormatInitializingPackage(e.Name));
			manager.PackageLoaded += (s, e) => SplashScreen.SetStatus(Messages.FormatPackageLoaded(e.Name));

			MainWindow window = MainWindow.Environment;
			manager.LoadPackages(AppDomain.CurrentDomain.BaseDirectory, window.Menu);

			SplashScreen.SetStatus(Messages.LoadingWorkspace);
			if (args.Length > 0)
				window.LastKB = Path.GetFullPath(args[0]);
			window.OnBeforeStart();
			return window;
		}
	}
}
