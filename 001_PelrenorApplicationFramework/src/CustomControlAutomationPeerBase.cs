using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Pelrenor.ApplicationFramework
{
    /// <summary>
    /// Base of the automation peers of the programs' user controls; derived peers choose the control
    /// type and the children they expose.
    /// </summary>
    public abstract class CustomControlAutomationPeerBase<T> : UserControlAutomationPeer where T : UserControl
    {
        protected CustomControlAutomationPeerBase(T owner)
            : base(owner)
        {
            MyOwner = owner;
        }

        /// <summary>
        /// The owner, typed as the control it was made for.
        /// </summary>
        protected T MyOwner { get; private set; }
    }
}
