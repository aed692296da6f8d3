/*
 * Puts the Windows Forms folder browser behind IFolderBrowserDialog, with a new container part for
 * each import. Settings live in this object's own fields and properties. Each ShowDialog call
 * copies them into a fresh FolderBrowserDialog, shows it, copies the chosen path back on OK and
 * disposes the dialog, so one instance can be shown again and again.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using System.Windows;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    [Export(typeof(IFolderBrowserDialog))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class WindowsFormsFolderBrowserDialog : IFolderBrowserDialog
    {
        private string _description;
        private string _selectedPath;

        [ImportingConstructor]
        public WindowsFormsFolderBrowserDialog()
        {
            ShowNewFolderButton = false;
        }

        public string Description
        {
            // Null is reported as an empty string, so neither callers nor the dialog copy ever get
            // null.
            get { return _description ?? String.Empty; }
            set { _description = value; }
        }

        public Environment.SpecialFolder RootFolder { get; set; }

        public string SelectedPath
        {
            get { return _selectedPath ?? String.Empty; }
            set { _selectedPath = value; }
        }

        public bool ShowNewFolderButton { get; set; }

        public Nullable<bool> ShowDialog()
        {
            using (var dialog = CreateDialog())
            {
                var accepted = dialog.ShowDialog() == DialogResult.OK;
                // Only an OK result overwrites SelectedPath; on cancel the earlier path is kept
                // and false is returned.
                if (accepted)
                    SelectedPath = dialog.SelectedPath;
                return accepted;
            }
        }

        public Nullable<bool> ShowDialog(Window owner)
        {
            using (var dialog = CreateDialog())
            {
                // Works like the parameterless overload, but passes the WPF owner's native handle
                // so the dialog is parented to that window.
                var accepted = dialog.ShowDialog(owner.AsWin32Window()) == DialogResult.OK;
                if (accepted)
                    SelectedPath = dialog.SelectedPath;
                return accepted;
            }
        }

        private FolderBrowserDialog CreateDialog()
        {
            return new FolderBrowserDialog
                       {
                           Description = Description,
                           RootFolder = RootFolder,
                           SelectedPath = SelectedPath,
                           ShowNewFolderButton = ShowNewFolderButton
                       };
        }
    }
}
