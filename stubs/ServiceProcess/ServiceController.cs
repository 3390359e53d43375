// Stand-in for System.ServiceProcess (ServiceController), whose Mono version throws
// NotImplementedException on Linux. The one service here is the server stand-in
// (stubs/server): it runs while the process in /tmp/pbcsrv/server.pid lives, and Start()
// runs stubs/server/start.sh.
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		Running = 4
	}

	public class ServiceController
	{
		const string PidFile = "/tmp/pbcsrv/server.pid";

		public string ServiceName { get; set; }

		public ServiceControllerStatus Status
		{
			get
			{
				int pid;
				return File.Exists(PidFile) && int.TryParse(File.ReadAllText(PidFile).Trim(), out pid) && Directory.Exists("/proc/" + pid)
					? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
			}
		}

		public void Start()
		{
			string script = Path.Combine(Path.GetDirectoryName(typeof(ServiceController).Assembly.Location), "../stubs/server/start.sh");
			using (Process p = Process.Start(new ProcessStartInfo("/bin/sh", "\"" + script + "\"") { UseShellExecute = false }))
			{
				p.WaitForExit();
				if (p.ExitCode != 0)
					throw new InvalidOperationException("Cannot start service " + ServiceName);
			}
		}

		public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
		{
			DateTime end = DateTime.Now + timeout;
			while (Status != desiredStatus)
			{
				if (DateTime.Now > end)
					throw new TimeoutException();
				Thread.Sleep(250);
			}
		}
	}
}
