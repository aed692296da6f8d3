using System;
using System.Collections.Generic;
using System.ServiceProcess;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    //
    // Summary:
    // Abstracts the ServiceController resource.
    //
    public interface IServiceController : IDisposable
    {
        /// <summary>
        /// Factories return new wrappers, so a test can give back fake services.
        /// </summary>
        IServiceController Create();
        IServiceController Create(string name);
        /// <summary>
        /// Name and machine pick which service the wrapper controls.
        /// </summary>
        IServiceController Create(string name, string machine);

        /// <summary>
        /// Gives direct access to the wrapped controller.
        /// </summary>
        ServiceController ServiceControllerInstance { get; }

        void Close();

        //
        // Summary:
        // Gets or sets a description of the service.
        //
        
        string DisplayName { get; set; }

        //
        // Summary:
        // Gets the set of services activated for the computer the instance of System.ServiceProcess.ServiceController
        // is associated with.

        IEnumerable<IServiceController> GetServices();

        //
        // Summary:
        // Gets the status of the service.
        //
        // Returns:
        // One of the System.ServiceProcess.ServiceControllerStatus.
        ServiceControllerStatus Status { get; }
        //
        // Summary:
        // Starts the service, passing no arguments
        void Start();
        //
        // Summary:
        // Starts a service, passing the specified set of arguments to the service
        void Start(string[] args);
        //
        // Summary:
        // Stops the service and any services that are dependent on this service.
        //
        void Stop();
        //
        // Summary:
        // Waits for the service to reach the specified status
        void WaitForStatus(ServiceControllerStatus desiredStatus);
        /// <summary>
        /// The timeout bounds how long the wait can take.
        /// </summary>
        void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout);
    }
}
