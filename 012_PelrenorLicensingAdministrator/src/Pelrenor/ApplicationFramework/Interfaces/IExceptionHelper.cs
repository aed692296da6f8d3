/*
 * Tells whether an exception means access was denied, and handles an error given the exception, a
 * site name and a message.
 */
using System;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IExceptionHelper
    {
        bool IsAccessDeniedException(Exception ex);
        void HandleError(Exception ex, string exceptionSiteName, string message);
    }
}
