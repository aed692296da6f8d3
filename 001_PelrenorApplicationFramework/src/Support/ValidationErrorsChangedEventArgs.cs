using System;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Event data of <see cref="ValidationErrorsChangedEventHandler"/>.
    /// </summary>
    public class ValidationErrorsChangedEventArgs : EventArgs
    {
    }
}
