/*
 * Backs a popup dialog for choosing a license server port: the user edits Port, which is checked
 * for range and for being free, and OK or Cancel records Result and calls the Close callback
 * supplied by the host. CurrentPort and IsLocalLicenseServerRunning feed the in-use check, so
 * changing either revalidates Port. OK is enabled only while the view state is valid and Validate
 * succeeds.
 */
namespace Pelrenor.Licensing.Administrator.ViewModels {
    using System;
    using System.ComponentModel.Composition;
    using System.ComponentModel.DataAnnotations;
    using System.Windows;
    using System.Windows.Input;
    using Common.Logging;
    using Pelrenor.ApplicationFramework;
    using Pelrenor.Licensing.Administrator.Interfaces;

    [Export(typeof(IConfigureLicensePortViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class ConfigureLicensePortViewModel : ApplicationFramework.ViewModelBase, IConfigureLicensePortViewModel, ApplicationFramework.Interfaces.IPopupLifetime {
        #region Private Data
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Null means no port chosen; both validators on Port accept null.
        /// </summary>
        private ushort? _port = null;
        private ushort? _currentPort;
        bool _isLocalLicenseServerRunning = false;
        #endregion Private Data

        #region Constructor
        [ImportingConstructor]
        public ConfigureLicensePortViewModel() {
            iLog.TraceFormat("** {0}()", GetType().Name);

            OkCommand = new RelayCommand(OnOk, OnOkCanExecute);
            CancelCommand = new RelayCommand(OnCancel);
        } 
        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// Both attributes apply; the second wraps the plain in-use check so that the port already
        /// held by the running local server is still accepted.
        /// </summary>
        [CustomValidation(typeof(Validation.PortRules), "ValidatePortInRange")]
        [CustomValidation(typeof(ConfigureLicensePortViewModelPortRules), "ValidateNotInUse")]
        public ushort? Port { 
            get { return _port; }
            set {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        public ushort? CurrentPort {
            get { return _currentPort; }
            set {
                _currentPort = value;
                // Port's in-use result depends on this value, so Port is revalidated each time it
                // changes.
                ValidateProperty("Port");
                OnPropertyChanged("CurrentPort");
            }
        }

        public bool IsLocalLicenseServerRunning {
            get { return _isLocalLicenseServerRunning; }
            set {
                _isLocalLicenseServerRunning = value;
                // The exemption for the current port applies only while the server is running, so
                // Port is revalidated here as well.
                ValidateProperty("Port");
                OnPropertyChanged("IsLocalLicenseServerRunning");
            }
        }

        /// <summary>
        /// Null until the dialog closes, then true for OK and false for Cancel.
        /// </summary>
        private bool? _result;
        public bool? Result { 
            get {
                return _result;
            }
            private set {
                _result = value;
                OnPropertyChanged("Result");
            }
        }
        #endregion Public Properties

        #region ICommands
        public ICommand OkCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        #endregion ICommands

        #region Private Methods
        private void OnOk() {
            iLog.Trace(">> OnOk()");
            Result = true;

            // Close stays null unless the host assigns it, so both commands check it before
            // calling.
            if (Close != null) {
                Close();
            }

            iLog.Trace("<< OnOk()");
        }

        private bool OnOkCanExecute() {
            iLog.Trace(">> OnOkCanExecute()");
            iLog.TraceFormat("-- Error = [{0}]", Error);
            iLog.Trace("<< OnOkCanExecute()");
            // Both the view-level state and property validation must pass for OK to be enabled.
            return IsViewStateValid && Validate();
        }

        private void OnCancel() {
            iLog.Trace(">> OnCancel()");
            Result = false;

            if (Close != null) {
                Close();
            }

            iLog.Trace("<< OnCancel()");
        }
        #endregion Private Methods

        #region IPopupLifetime
        public Action Close { get; set; }
        #endregion IPopupLifetime        
    }

    /// <summary>
    /// Property rule that knows about the dialog's state, as opposed to the state-free checks in
    /// PortRules.
    /// </summary>
    public static class ConfigureLicensePortViewModelPortRules {
        public static ValidationResult ValidateNotInUse(object value, ValidationContext validationContext) {
            if (validationContext == null) {
                throw new ArgumentNullException("validationContext");
            }

            if (value == null) {
                return ValidationResult.Success;
            }

            // Needs the dialog's CurrentPort and server state, so any other validated object is an
            // error rather than a silent pass.
            IConfigureLicensePortViewModel viewModel = validationContext.ObjectInstance as IConfigureLicensePortViewModel;

            if (viewModel == null) {
                throw new ArgumentException("validationContext must be of type IConfigureLicensePortViewModel");
            }

            ushort port;

            // Example: with CurrentPort 27000 and the local server running, choosing 27000
            // succeeds because that server is what holds the port; choosing 27001, or any port
            // while the server is stopped, goes to the general in-use check.
            if (viewModel.CurrentPort != null && viewModel.IsLocalLicenseServerRunning && ushort.TryParse(value.ToString(), out port)) {
                if (viewModel.CurrentPort.Value == port)
                    return ValidationResult.Success;
            }

            return Validation.PortRules.ValidateNotInUse(value, validationContext);
        }
    }
}
