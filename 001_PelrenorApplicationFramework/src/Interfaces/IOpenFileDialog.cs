namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Open file dialog wrapper, so the dialog can be faked in tests.
    /// </summary>
    public interface IOpenFileDialog
    {
        string Title { get; set; }

        string DefaultExt { get; set; }

        string Filter { get; set; }

        string FileName { get; set; }

        /// <summary>
        /// True when the user picked a file; FileName then holds its path.
        /// </summary>
        bool? ShowDialog();
    }
}
