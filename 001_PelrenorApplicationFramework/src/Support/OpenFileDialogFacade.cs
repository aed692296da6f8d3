/*
 * Puts the Win32 OpenFileDialog behind IOpenFileDialog, so callers can be given a substitute
 * dialog. Every property reads or writes the one dialog created in the constructor, and ShowDialog
 * shows it.
 */
namespace Pelrenor.ApplicationFramework.Support
{
    using System.ComponentModel.Composition;

    using Common.Logging;
    using Pelrenor.ApplicationFramework.Interfaces;
    using Microsoft.Win32;


    [Export(typeof(IOpenFileDialog))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class OpenFileDialogFacade : IOpenFileDialog
    {
        #region Fields
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        private OpenFileDialog _dialog;
        #endregion


        #region Construction
        public OpenFileDialogFacade()
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            _dialog = new OpenFileDialog();
        }
        #endregion


        #region IOpenFileDialog

        public string Title
        {
            get { return _dialog.Title; }
            set { _dialog.Title = value; }
        }

        public string DefaultExt
        {
            get { return _dialog.DefaultExt; }
            set { _dialog.DefaultExt = value; }
        }

        public string Filter
        {
            get { return _dialog.Filter; }
            set { _dialog.Filter = value; }
        }

        public string FileName
        {
            get { return _dialog.FileName; }
            set { _dialog.FileName = value; }
        }

        /// <summary>
        /// Returns the dialog's nullable result; after a true result, FileName holds the chosen
        /// path, and the same instance keeps its settings for its next ShowDialog.
        /// </summary>
        public bool? ShowDialog()
        {
            return _dialog.ShowDialog();
        }
        #endregion
    }
}
