/*
 * Exposes the action to run when the host id control closes.
 */
using System;

namespace Pelrenor.Licensing.HostIdControl.Interfaces
{

    public interface IHostIdControlOnCloseActionProvider
    {
        Action OnCloseAction
        {
            get;
        }
    }
}
