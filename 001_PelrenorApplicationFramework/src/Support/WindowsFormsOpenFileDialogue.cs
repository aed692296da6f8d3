/*
 * Adapts a Windows Forms OpenFileDialog to IOpenFileDialog. The instance creates one dialog and
 * keeps it for its whole lifetime. The properties read and write that dialog directly, so a
 * FileName set before showing, and the selection made in it, carry over across ShowDialog calls.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using System.Windows;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Not exported: OpenFileDialogFacade is the one export of IOpenFileDialog, since the container
    /// refuses a single import of a contract that two parts export.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class WindowsFormsOpenFileDialogue : IOpenFileDialog
    {
        private readonly OpenFileDialog _articulatedDialog;

        [ImportingConstructor]
        public WindowsFormsOpenFileDialogue()
        {
            _articulatedDialog = new OpenFileDialog();
        }

        public Nullable<bool> ShowDialog()
        {
           // Any result other than OK, such as Cancel, maps to false; null is never returned.
           if(_articulatedDialog.ShowDialog() == DialogResult.OK)
               return true;

           return false;
        }

        public Nullable<bool> ShowDialog(Window owner)
        {
            // The owner window's native handle is wrapped so the Windows Forms dialog opens as its
            // child.
            var result = _articulatedDialog.ShowDialog(owner.AsWin32Window());
            return result == DialogResult.OK;
        }

        public string Title
        {
            get { return _articulatedDialog.Title; }
            set { _articulatedDialog.Title = value; }
        }

        public string DefaultExt
        {
            get { return _articulatedDialog.DefaultExt; }
            set { _articulatedDialog.DefaultExt = value; }
        }

        public string Filter
        {
            get {return _articulatedDialog.Filter;}
            set {_articulatedDialog.Filter = value; }
        }

        public string FileName
        {
            get { return _articulatedDialog.FileName; }
            set {_articulatedDialog.FileName = value; }
        }

        /// <summary>
        /// Read-only, taken straight from the dialog after it closes.
        /// </summary>
        public string[] FileNames { get { return _articulatedDialog.FileNames; } }
    }
}
