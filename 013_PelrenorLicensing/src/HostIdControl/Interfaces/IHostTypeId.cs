using System;
using System.Windows.Input;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.HostIdControl.Interfaces
{
    /// <summary>
    /// HostTypeId entity data structure.
    /// </summary>
    public interface IHostTypeId
    {
        /// <summary>
        /// Gets and sets the name of this entity.
        /// </summary>
        String Name { get; set; }

        /// <summary>
        /// Gets and sets the value of this entity.
        /// </summary>
        String Value { get; set; }

        /// <summary>
        /// Gets and sets the flag indicating whether or not this identity is still being detected.
        /// </summary>
        Boolean IsDetecting { get; set; }

        /// <summary>
        /// Gets and sets the flag indicating whether or not this identity exists and is valid.
        /// </summary>
        Boolean IsPresent { get; set; }

        /// <summary>
        /// Command to Copy the Id to the System Clipboard.
        /// </summary>
        ICommand CopyToClipboardCommand { get; }
    }
}
