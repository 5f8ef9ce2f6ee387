using System;
using System.ServiceProcess;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace com.lorvatra.aft.startup.AFTStartupManager
{
	/// <summary>
	/// Summary description for ApplicationModeAnalyzer.
	/// </summary>
	public class ApplicationModeAnalyzer
	{
		private static Mutex mutex;
		public ApplicationModeAnalyzer()
		{
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			bool createdNew = false;
			// The named mutex is system-wide, so a second launcher gets createdNew false and exits
			// silently; the static field keeps it referenced while Main runs.
			mutex = new Mutex(true, "AFTStartUpMutex", out  createdNew);

			if (createdNew) 
			{
				new ApplicationModeAnalyzer();
				// The service check comes before the start-file check, so a running service is
				// reported even if a start file also exists.
				if (IsServiceStarted()) 
				{
					MessageBox.Show("AFT is currently running in Windows Service mode.\nTo restart please stop the service from 'Control Panel->Administrative Tools->Services' and try again.", "Automatic File Transfer Service", MessageBoxButtons.OK);
				} 
				else if (IsAppProcessStarted()) 
				{
					MessageBox.Show("AFT is currently running in Windows Application mode.\nTo restart please exit the Application from System Tray and try again.", "Automatic File Transfer Service", MessageBoxButtons.OK);
				} 
				else 
				{
					MainDialogForm mainDialog= new MainDialogForm();
					mainDialog.ShowDialog();
				}
				Application.Exit();
			}
		}

		/// <summary>
		/// This method tries to find if the Automatic File Transfer Service was started
		/// </summary>
		public static bool IsServiceStarted() 
		{
			ServiceController serController = 
				new ServiceController("AutomaticFileTransferService");

			try 
			{
				// Any state other than Stopped, including StartPending or Paused, counts as started.
				if (serController.Status != ServiceControllerStatus.Stopped) {
					return true;
				} 
				else
					return false;
			}
			catch (Exception) 
			{
				// A service that is missing or whose state can't be read is not started; the
				// service button then shows the error.
				return false;
			}
			finally 
			{
				serController.Close();
			}
		}

		/// <summary>
		/// Checks if the Automatic File transfer service application is started or not, by checking 
		/// the state file for the AFT app. The app generates this file at the startup and then verifies 
		/// it during the shutdown. 
		/// </summary>
		public static bool IsAppProcessStarted() 
		{
			string assLocation = 
				typeof(ApplicationModeAnalyzer).Assembly.Location;

			// Cuts at the last backslash, so "C:\AFT\x.exe" gives "C:\AFT" without a trailing
			// separator.
			string dirPath = 
				assLocation.Substring(0, assLocation.LastIndexOf("\\"));

			string startFile = dirPath 
				+ "\\" 
				+ "AFTApp.start";

			// A start file left behind by an app that never shut down normally still reads as
			// running.
			return File.Exists(startFile);
		}

	}
}
