using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using System.Windows;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    [Export(typeof(IOpenFileDialog))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class WindowsFormsOpenFileDialogue : IOpenFileDialog
    {
        /// <summary>
        /// A single dialog lives as long as this instance, so Filter and FileName carry over from
        /// one show to the next.
        /// </summary>
        private readonly OpenFileDialog _articulatedDialog;

        [ImportingConstructor]
        public WindowsFormsOpenFileDialogue()
        {
            _articulatedDialog = new OpenFileDialog();
        }

        public Nullable<bool> ShowDialog()
        {
           if(_articulatedDialog.ShowDialog() == DialogResult.OK)
               return true;

           return false;
        }

        public Nullable<bool> ShowDialog(Window owner)
        {
            // The owner window's handle is wrapped so the dialog becomes modal to that window.
            var result = _articulatedDialog.ShowDialog(owner.AsWin32Window());
            return result == DialogResult.OK;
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

        public string[] FileNames { get { return _articulatedDialog.FileNames; } }
    }
}
