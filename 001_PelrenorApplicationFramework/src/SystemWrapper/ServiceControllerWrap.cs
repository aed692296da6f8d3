/*
 * Wraps System.ServiceProcess.ServiceController behind IServiceController. The container builds an
 * empty instance that acts as a factory. Its Create methods and GetServices return new wrappers
 * that each hold a real controller, and only those wrappers can run the members that go through
 * ServiceControllerInstance. Dispose releases the held controller and clears it, after which those
 * members throw again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.ServiceProcess;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    [Export(typeof(IServiceController))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
   public class ServiceControllerWrap : IServiceController, IDisposable
    {
        private ServiceController _sc;

       /// <summary>
       /// Leaves the controller null; this instance serves Create and GetServices, not direct
       /// service calls.
       /// </summary>
       [ImportingConstructor]
       public ServiceControllerWrap() 
       {
       }

       private ServiceControllerWrap(ServiceController sc)
       {
           _sc = sc;
       }

       public IServiceController Create()
       {
           return new ServiceControllerWrap(new ServiceController());
       }

       public IServiceController Create(string name)
       {
           return new ServiceControllerWrap(new ServiceController(name));
       }

       public IServiceController Create(string name, string machine)
       {
           return new ServiceControllerWrap(new ServiceController(name, machine));
       }

       public ServiceController ServiceControllerInstance 
       {
           get
           {
               // Guards every forwarding member. For example, reading Status on the
               // container-built instance, or after Dispose, throws InvalidOperationException
               // rather than a null reference error.
               if (_sc == null) throw new InvalidOperationException("The service controller instance must be created before it can be used");
              return _sc; 
           }
       
       } 

       public void Close()
       {
           ServiceControllerInstance.Close();
       }

       public string DisplayName
       {
           get
           {
               return ServiceControllerInstance.DisplayName;
           }
           set
           {
               ServiceControllerInstance.DisplayName = value;
           }
       }

       public IEnumerable<IServiceController> GetServices()
       {
           // The controller array is fetched at once, but Select is lazy, so each enumeration of
           // the result builds new wrappers around the same controllers.
           return ServiceController.GetServices().Select(s => new ServiceControllerWrap(s)); 
       }

       public ServiceControllerStatus Status
       {
           get
           {
               return ServiceControllerInstance.Status;
           }
       }

       public void Start()
       {
           ServiceControllerInstance.Start();
       }

       public void Start(string[] args)
       {
           ServiceControllerInstance.Start(args);
       }

       public void Stop() 
       {
           ServiceControllerInstance.Stop();
       }

       public void WaitForStatus(ServiceControllerStatus desiredStatus)
       {
           ServiceControllerInstance.WaitForStatus(desiredStatus);
       }

       public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout) 
       {
           ServiceControllerInstance.WaitForStatus(desiredStatus, timeout);
       }

       public void Dispose()
       {
           // The null check makes a second Dispose do nothing.
           if (_sc != null)
           {
               _sc.Dispose();
               _sc = null;
           }
       }
   }
}
