// Stand-in for System.ServiceProcess.ServiceController on machines without Windows' service control
// manager. Each installed service is a file named after the service in the folder SERVICES_DIR names
// (default: services/ in the temp folder), holding the name of its status; Start and Stop rewrite it.
namespace System.ServiceProcess
{
    using System.IO;
    using System.Threading;

    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4
    }

    public class ServiceController
    {
        private ServiceControllerStatus? status;

        public string ServiceName { get; set; }

        public ServiceControllerStatus Status
        {
            get
            {
                if (status == null)
                    status = ReadStatus();
                return status.Value;
            }
        }

        public void Refresh()
        {
            status = null;
        }

        public void Start()
        {
            // Here the status jumps straight to Running, where the real class shows StartPending
            // until the service has started.
            Control(ServiceControllerStatus.Stopped, ServiceControllerStatus.Running);
        }

        public void Stop()
        {
            Control(ServiceControllerStatus.Running, ServiceControllerStatus.Stopped);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while ((status = ReadStatus()) != desiredStatus)
            {
                if (DateTime.UtcNow >= end)
                    throw new TimeoutException("Service " + ServiceName + " did not reach " + desiredStatus + ".");
                Thread.Sleep(250);
            }
        }

        private void Control(ServiceControllerStatus from, ServiceControllerStatus to)
        {
            if (ReadStatus() != from)
                throw new InvalidOperationException("Service " + ServiceName + " is not " + from + ".");
            File.WriteAllText(FilePath(), to.ToString());
        }

        private ServiceControllerStatus ReadStatus()
        {
            string path = FilePath();
            if (!File.Exists(path))
                throw new InvalidOperationException("Service " + ServiceName + " was not found on this computer.");
            return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(path).Trim());
        }

        private string FilePath()
        {
            string dir = Environment.GetEnvironmentVariable("SERVICES_DIR");
            return Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "services") : dir, ServiceName);
        }
    }
}
