// Stand-in for the AFT application, a separate program: while its message box is open it keeps
// AFTApp.start in its own folder, the file the launcher looks for; closing the box deletes it.
using System;
using System.IO;
using System.Windows.Forms;

public class AutomaticFileTransferApplication
{
	[STAThread]
	public static void Main()
	{
		string startFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AFTApp.start");
		File.WriteAllText(startFile, "");
		MessageBox.Show("The AFT application (stand-in) is running.\nClose this box to exit it.", "Automatic File Transfer Application", MessageBoxButtons.OK);
		File.Delete(startFile);
	}
}
