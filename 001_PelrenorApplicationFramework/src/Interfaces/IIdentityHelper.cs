using System.Security.Principal;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Abstracts access to the System.Security.Principal.WindowsPrincipal CodeAccessPermission resource.
    /// </summary>
    public interface IIdentityHelper
    {
        /// <summary>
        /// Whether the current identity runs with elevated rights.
        /// </summary>
        bool HasElevatedPrivileges { get; }
    }
}
