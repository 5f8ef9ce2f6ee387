// Stand-in for the Windows service control manager, which this machine lacks: it holds only what
// the launcher calls. A service's state is the text of the file "<service name>.status" in the
// folder named by SERVICE_STATE_DIR (the temp folder when it is unset); no file means Stopped.
using System.IO;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1, StartPending, StopPending, Running, ContinuePending, PausePending, Paused
	}

	public class ServiceController
	{
		private string statusFile;

		public ServiceController(string name)
		{
			string dir = Environment.GetEnvironmentVariable("SERVICE_STATE_DIR");
			statusFile = Path.Combine(String.IsNullOrEmpty(dir) ? Path.GetTempPath() : dir, name + ".status");
		}

		public ServiceControllerStatus Status
		{
			get
			{
				if (!File.Exists(statusFile))
					return ServiceControllerStatus.Stopped;
				return (ServiceControllerStatus) Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(statusFile).Trim());
			}
		}

		public void Start()
		{
			File.WriteAllText(statusFile, "Running");
		}

		public void Close()
		{
		}
	}
}
