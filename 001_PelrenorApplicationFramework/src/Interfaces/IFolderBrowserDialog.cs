using System;
using System.Windows;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Simple interface that exposes just the members of the System.Windows.Forms.FolderBrowserDialog
    /// class that we need.  This is primarily to provide a wrapper which can be easily mocked.
    /// </summary>
    public interface IFolderBrowserDialog
    {
        /// <summary>
        /// Mirrors the folder browser dialog's settings; they are set before ShowDialog.
        /// </summary>
        string Description { get; set; }
        Environment.SpecialFolder RootFolder { get; set; }
        string SelectedPath { get; set; }
        bool ShowNewFolderButton { get; set;  }

        /// <summary>
        /// Null or false means nothing was chosen; SelectedPath holds the result only on true.
        /// </summary>
        bool? ShowDialog();
        /// <summary>
        /// Passing an owner keeps the dialog above that window.
        /// </summary>
        bool? ShowDialog(Window owner);
    }
}
