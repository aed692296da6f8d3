/*
 * Gives IHelp access to Windows Forms help display as a shared container part, so callers avoid
 * the static Help class.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    [Export(typeof(IHelp))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class HelpWrap : IHelp
    {

        public void ShowHelp(string url, string keyword)
        {
            // Neither overload passes a parent control.
            System.Windows.Forms.Help.ShowHelp(null, url, keyword);
        }

        public void ShowHelp(string url)
        {
            System.Windows.Forms.Help.ShowHelp(null, url);
        }
    }
}
