/*
 * One host identifier row for the view, holding a name, a value, detection and presence flags and
 * a copy command. Each setter raises a change notification only when the value actually changes.
 * Presence controls copying: changing IsPresent makes the command check CanExecute again, and
 * copying writes Value to the clipboard only when the id is present. Each import yields a new
 * instance, which the host id view model relies on to get four separate rows.
 */
using System;
using Common.Logging;
using System.ComponentModel.Composition;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.SystemWrapper;
using Pelrenor.Licensing.HostIdControl.Interfaces;

namespace Pelrenor.Licensing.HostIdControl.ViewModels
{
    [Export(typeof(IHostTypeId)), PartCreationPolicy(CreationPolicy.NonShared)]
    class HostTypeId : ViewModelBase, IHostTypeId
    {
        private string _name;
        private string _value;
        private bool _isPresent;

        /// <summary>
        /// Settable, so the wrapper created in the constructor can be replaced.
        /// </summary>
        public IClipboard Clipboard { get; set; }

        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Starts true, so each row shows as still detecting until the view model's handler
        /// receives that id's Has notification.
        /// </summary>
        private bool _isDetecting = true;

        [ImportingConstructor]
        public HostTypeId()
        {
            iLog.TraceFormat("** {0}()", GetType().Name);
            // Created here so the command exists before IsPresent is first set, because the
            // IsPresent setter signals it.
            CopyToClipboardCommand = new RelayCommand(ExecuteCopyToClipboard, CanExecuteCopyToClipboard);
            Clipboard = new ClipboardWrap();
        }

        /// <summary>
        /// Gets and sets the name of this entity.
        /// </summary>
        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets and sets the value of this entity.
        /// </summary>
        public String Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// True if this Id is being detected, False if it has been detected.
        /// </summary>
        public bool IsDetecting
        {
            get
            {
                return _isDetecting;
            }
            set
            {
                if (_isDetecting == value)
                {
                    return;
                }
                _isDetecting = value;
                OnPropertyChanged("IsDetecting");
            }
        }

        /// <summary>
        /// Gets and sets the flag indicating whether or not this identity exists and is valid.
        /// </summary>
        public bool IsPresent
        {
            get
            {
                return _isPresent;
            }
            set
            {
                if (_isPresent != value)
                {
                    _isPresent = value;
                    // Makes the command check CanExecute again before the change is announced, so
                    // the copy control enables or disables along with presence.
                    CopyToClipboardCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged("IsPresent");
                }
            }
        }

        #region ICopyToClipboard Implementation

        public System.Windows.Input.ICommand CopyToClipboardCommand { get; private set; }

        public bool CanExecuteCopyToClipboard()
        {
            iLog.Trace(">> CanExecuteCopyToClipboard");
            iLog.TraceFormat("-- CanExecuteCopyToClipboard - Name = [{0}], IsPresent = [{1}]", Name, IsPresent);
            iLog.Trace("<< CanExecuteCopyToClipboard");

            return IsPresent;
        }

        public void ExecuteCopyToClipboard()
        {
            iLog.Trace(">> ExecuteCopyToClipboard");

            // Cleared first, so copying an absent id leaves the clipboard empty rather than
            // holding an earlier value.
            Clipboard.Clear();

            if (IsPresent)
            {
                Clipboard.SetText(Value);
            }

            iLog.Trace("<< ExecuteCopyToClipboard");            
        }
        #endregion
    }
}
