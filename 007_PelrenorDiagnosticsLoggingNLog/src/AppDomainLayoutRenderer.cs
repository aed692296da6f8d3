/*
 * Renders the current AppDomain's friendly name with a trailing .vshost.exe or .exe suffix
 * removed, matched case-insensitively.
 */
using System;
using System.Text;
using NLog;
using NLog.LayoutRenderers;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    [LayoutRenderer("AppDomain")]
    internal class AppDomainLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            string friendlyName = AppDomain.CurrentDomain.FriendlyName;
            int extensionStart = 0;

            // The longer .vshost.exe suffix is tested first because it also ends with .exe; for
            // example "App.vshost.exe" (14 chars) cuts at 3, giving "App".
            if (friendlyName.EndsWith(".vshost.exe", StringComparison.OrdinalIgnoreCase))
            {
                extensionStart = friendlyName.Length - 11;
            }
            else if (friendlyName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                extensionStart = friendlyName.Length - 4;
            }

            // A start of 0, as for a bare ".exe", leaves the name whole.
            builder.Append(extensionStart > 0 ? friendlyName.Substring(0, extensionStart) : friendlyName);
        }
    }
}
