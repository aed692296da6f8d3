// Stand-in for System.ServiceProcess.ServiceController off Windows, with only the members this
// suite calls. It reads and changes the services kept by ServiceStore; starting a service only
// marks it running, no process is started.
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : IDisposable
    {
        private string _name;
        private readonly string _machineName;

        public ServiceController() : this("", ".")
        {
        }

        public ServiceController(string name) : this(name, ".")
        {
        }

        public ServiceController(string name, string machineName)
        {
            _name = name;
            _machineName = machineName;
        }

        public string ServiceName
        {
            get { return Service().Name; }
        }

        /// <summary>
        /// Setting it picks the service to control by its display name.
        /// </summary>
        public string DisplayName
        {
            get { return Service().DisplayName; }
            set { _name = value; }
        }

        public ServiceControllerStatus Status
        {
            // The status is read from the store on every get, whereas the .NET class caches it
            // until Refresh is called.
            get { return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), Service().Status); }
        }

        public static ServiceController[] GetServices()
        {
            return ServiceStore.All().Select(s => new ServiceController(s.Name)).ToArray();
        }

        public void Start()
        {
            Start(new string[0]);
        }

        public void Start(string[] args)
        {
            // The status moves straight from Stopped to Running with no StartPending, and the args
            // are ignored; the .NET class returns while the service is still starting and passes
            // the args to it.
            ChangeStatus("start", ServiceControllerStatus.Stopped, ServiceControllerStatus.Running);
        }

        public void Stop()
        {
            ChangeStatus("stop", ServiceControllerStatus.Running, ServiceControllerStatus.Stopped);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            WaitForStatus(desiredStatus, TimeSpan.MaxValue);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            var waited = TimeSpan.Zero;
            while (Status != desiredStatus)
            {
                if (waited >= timeout)
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
                waited += TimeSpan.FromMilliseconds(250);
            }
        }

        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }

        private void ChangeStatus(string action, ServiceControllerStatus from, ServiceControllerStatus to)
        {
            var service = Service();
            if (Status != from)
                throw new InvalidOperationException(string.Format("Cannot {0} service {1} on computer '{2}'.",
                                                                  action, service.Name, _machineName));
            service.Status = to.ToString();
            ServiceStore.Save(service);
        }

        /// <summary>
        /// Only this machine's services are known; any other name fails as a missing service does.
        /// </summary>
        private ServiceRecord Service()
        {
            var local = _machineName == "." || string.Equals(_machineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            var service = local ? ServiceStore.Find(_name) : null;
            if (service == null)
                throw new InvalidOperationException(string.Format("Service {0} was not found on computer '{1}'.", _name, _machineName));
            return service;
        }
    }
}
