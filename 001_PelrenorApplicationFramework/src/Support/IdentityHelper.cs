/*
 * Reports whether the current Windows user belongs to the built-in Administrators role. A static
 * property does the check, and the explicit interface member forwards to it. The check is made
 * again on each read, nothing is cached, and callers such as the shell use it to mark the window
 * title.
 */
namespace Pelrenor.ApplicationFramework.Support
{
    using System.ComponentModel.Composition;
    using System.Security.Principal;

    using Pelrenor.ApplicationFramework.Interfaces;


    [Export(typeof(IIdentityHelper))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class IdentityHelper : IIdentityHelper
    {
        #region IIdentityHelper
        bool IIdentityHelper.HasElevatedPrivileges
        {
            get
            {
                return HasElevatedPrivileges;
            }
        }

        public static bool HasElevatedPrivileges
        {
            get
            {
                // Both the identity and the role are read from the current process's Windows
                // account through the framework's principal types.
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                // Are we in full privilege mode?
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
        #endregion
    }
}
