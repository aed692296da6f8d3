using System.ComponentModel;
using System.ComponentModel.Composition;

using Common.Logging;

using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Support
{
    /// <summary>
    /// Simple support class.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IExceptionHelper))]
    internal class ExceptionHelper : IExceptionHelper
    {
        #region Logging
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// Indicates whether this exception is an access denied exception...
        /// </summary>
        public bool IsAccessDeniedException(System.Exception ex)
        {
            // Only an InvalidOperationException that wraps a Win32Exception counts here; a bare
            // Win32Exception returns false.
            if (ex is System.InvalidOperationException)
            {
                Win32Exception win32 = ex.InnerException as Win32Exception;
                // Native error 5 is the Win32 access-denied code; a null inner exception falls
                // through to false.
                if (win32 != null && win32.NativeErrorCode == 5)  // access denied
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This method handles error cases by logging the error and showing a user friendly error message box.
        /// </summary>
        public void HandleError(System.Exception ex, string exceptionSiteName, string message)
        {
            iLog.Trace(">> HandleError()");
            // The exception is passed ahead of the format arguments, so it is logged with the
            // entry and the site name fills {0}.
            iLog.ErrorFormat("-- {0}() >", ex, exceptionSiteName);

            if (IsAccessDeniedException(ex))
            {
                // Access-denied errors get an extra resource text alongside the caller's message.
                NotificationPresenter.AddNotification(NotificationType.Error, ModuleResources.AccessDenied, message);
            }
            else
            {
                NotificationPresenter.AddNotification(NotificationType.Error, message);
            }

            iLog.Trace("<< HandleError()");
        }
    }
}
