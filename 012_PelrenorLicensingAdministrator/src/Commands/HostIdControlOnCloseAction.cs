/*
 * Exports an Action to host-ID control consumers through composition. Under the Shared policy one
 * instance serves every import from a container, and OnCloseAction returns the Lazy<Action> Value,
 * which is created on the first read and then cached.
 */
namespace Pelrenor.Licensing.Administrator.Commands
{
    using System;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using Pelrenor.ApplicationFramework;
    using Pelrenor.Licensing.HostIdControl.Interfaces;
    using System.ComponentModel.Composition.Primitives;

    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("HostIdControlOnCloseAction", typeof(IHostIdControlOnCloseActionProvider))]
    public sealed class HostIdControlOnCloseAction : Lazy<Action>, IHostIdControlOnCloseActionProvider
    {
        private readonly Common.Logging.ILog iLog;

        public Action OnCloseAction
        {
            get
            {
                return this.Value;
            }
        }
    }
}
