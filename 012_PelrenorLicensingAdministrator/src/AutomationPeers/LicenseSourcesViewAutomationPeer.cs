/*
 * Exposes LicenseSourcesView to UI Automation as a list whose items are the LicenseSourceView
 * elements found beneath it. The children are rebuilt on every request by walking the owner's
 * visual children and creating a peer for each LicenseSourceView found. If there are none, the
 * list has no items.
 */
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class LicenseSourcesViewAutomationPeer : CustomControlAutomationPeerBase<LicenseSourcesView>
    {
        public LicenseSourcesViewAutomationPeer(LicenseSourcesView owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Reported as a List so that automation clients treat the individual license source views
        /// as its items.
        /// </summary>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.List;
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            List<AutomationPeer> retVal = new List<AutomationPeer>();
            
            foreach (LicenseSourceView licenseSourceView in VisualHelper.GetChildren<LicenseSourceView>(MyOwner))
            {
                retVal.Add(UIElementAutomationPeer.CreatePeerForElement(licenseSourceView));
            }

            return retVal;
        }
    }
}
