namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Represents the method that will handle the <a href="http://msdn.microsoft.com/en-us/library/microsoft.windows.controls.validation.errorschanged.aspx">Validation.ErrorsChanged</a> event.
    /// </summary>
    /// <param name="sender">Element on which the attached event originates</param>
    /// <param name="e">Event Data that is reported when error changes</param>
    public delegate void ValidationErrorsChangedEventHandler(object sender, ValidationErrorsChangedEventArgs e);
}
