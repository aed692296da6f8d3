/*
 * Holds whether the license service exists and whether it is running. The shared creation policy
 * gives every import the same instance.
 */
using System.ComponentModel.Composition;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Events
{
    [Export(typeof(ILicenseServiceStatusChanged))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class LicenseServiceStatusChanged : ILicenseServiceStatusChanged
    {
        public bool Exists { get; set; }
        public bool IsRunning { get; set; }
    }
}
