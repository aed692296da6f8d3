/*
 * Exports a shared MEF part that gives the host id control an action for closing the application
 * shell. The shell arrives through the importing constructor, and its Close method is captured
 * once as the delegate that OnCloseAction returns.
 */
namespace Pelrenor.Licensing.ShowHostId.Commands
{
    using System;
    using System.ComponentModel.Composition;

    using Pelrenor.Licensing.HostIdControl.Interfaces;
    using Pelrenor.ApplicationFramework.Interfaces;

    using Common.Logging;

    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("HostIdControlOnCloseAction", typeof(IHostIdControlOnCloseActionProvider))]
    public sealed class HostIdControlOnCloseAction : IHostIdControlOnCloseActionProvider
    {
        private readonly ILog iLog;
        private Action _action;

        [ImportingConstructor]
        public HostIdControlOnCloseAction([Import(typeof(IShell))]IShell shell)
        {
            iLog = LogManager.GetCurrentClassLogger();
            // Method group binding fixes the target to this shell instance, and a null shell
            // throws here during composition.
            _action = shell.Close;

            iLog.TraceFormat("** {0}()", GetType().Name);
        }

        /// <summary>
        /// Gets a handler for when a <see cref="IHostIdControlViewModel"/> instance is closing.
        /// </summary>
        public Action OnCloseAction
        {
            get
            {
                return _action;
            }
        }
    }
}
