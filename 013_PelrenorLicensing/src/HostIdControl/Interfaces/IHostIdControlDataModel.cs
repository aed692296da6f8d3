using System;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.HostIdControl.Interfaces
{
    /// <summary>
    /// Each Has flag is raised as its own property-change event, separate from its value, so
    /// presence and value can arrive at different times.
    /// </summary>
    public interface IHostIdControlDataModel : IDataModel
    {
        /// <summary>
        /// Returns True if the Composite Id exists, False otherwise.
        /// </summary>
        Boolean HasCompositeId
        {
            // The view model ends the detecting state when this property changes.
            get;
        }

        /// <summary>
        /// Returns the Composite Id.
        /// </summary>
        String CompositeId
        {
            get;
        }

        /// <summary>
        /// Returns True if the Hardware Key Id exists, False otherwise.
        /// </summary>
        Boolean HasHardwareKeyId
        {
            // Drives the view model's HardwareKeyEnabled, which shows or hides the driver page.
            get;
        }

        /// <summary>
        /// Returns the Hardware Key Id.
        /// </summary>
        String HardwareKeyId
        {
            get;
        }

        /// <summary>
        /// Returns True if the Amazon EC2 EIP Id exists, False otherwise.
        /// </summary>
        Boolean HasAmazonEC2EIPId
        {
            get;
        }

        /// <summary>
        /// Returns the Amazon EC2 EIP Id.
        /// </summary>
        String AmazonEC2EIPId
        {
            get;
        }

        /// <summary>
        /// Returns True if the Amazon EC2 IID Id exists, False otherwise.
        /// </summary>
        Boolean HasAmazonEC2IIDId
        {
            get;
        }

        /// <summary>
        /// Returns the Amazon EC2 IID Id.
        /// </summary>
        String AmazonEC2IIDId
        {
            get;
        }
        
        /// <summary>
        /// Returns the most recent hardware key driver version detected.
        /// </summary>
        String HardwareKeyDriverVersion
        {
            // May equal the not-installed status text, which turns off the update check; otherwise
            // it is compared as a version against the delivered one.
            get;
        }

    }
}
