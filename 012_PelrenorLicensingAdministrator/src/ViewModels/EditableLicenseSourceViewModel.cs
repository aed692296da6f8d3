/*
 * Collects a name and an optional port for a new server license source and, on OK, adds a Source
 * built from them to the injected license sources model. Name and Port live in cached fields,
 * which are reloaded from the model and announced in one change notification whenever DataModel is
 * assigned. OK is enabled only while the view state is valid and validation passes. ValidateName
 * rejects a blank name or one that any existing source already uses, ignoring case. OK and Cancel
 * both call the Close action if the view has set it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;
using Pelrenor.Licensing.Administrator.Validation;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
    /// <summary>
    /// NonShared means each import of the interface receives a separate instance, so every edit
    /// dialog starts with its own name and port.
    /// </summary>
    [Export(typeof(IEditableLicenseSourceViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EditableLicenseSourceViewModel : ViewModelBase, IEditableLicenseSourceViewModel
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        #region Constructors

        [ImportingConstructor]
        public EditableLicenseSourceViewModel(ILicenseSourcesDataModel licenseSources)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            if (licenseSources == null) { throw new ArgumentNullException("licenseSources"); }

            _licenseSources = licenseSources;

            // The OK command asks OkCanExecute whether it may run; Cancel is given no can-execute
            // predicate.
            OkCommand = new RelayCommand(OnOk, OkCanExecute);
            CancelCommand = new RelayCommand(OnCancel);
        }

        #endregion Constructors
        #region Public Properties

        /// <summary>
        /// The validator reads Name from the validated instance itself, through ValidateName below,
        /// rather than relying only on the value passed in.
        /// </summary>
        [CustomValidation(typeof(EditableLicenseSourceViewModel), "ValidateName")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Input is stored trimmed, so "  Main " becomes "Main" and null stays null.
                // Setting " Main" while the field already holds "Main" raises no change.
                string trimmedValue = value == null ? value : value.Trim();
                if (_name != trimmedValue)
                {
                    _name = trimmedValue;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// A null port means the source has no port; the range check belongs to
        /// PortRules.ValidatePortInRange.
        /// </summary>
        [CustomValidation(typeof(PortRules), "ValidatePortInRange")]
        public Nullable<UInt16> Port
        {
            get { return _port; }
            set
            {
                // Two nulls compare equal here, so clearing an already empty port raises no
                // change.
                if (_port != value)
                {
                    _port = value;
                    OnPropertyChanged("Port");
                }
            }
        }

        public ILicenseSourcesDataModel LicenseSources
        {
            get { return _licenseSources; }
        }

        #endregion Public Properties
        #region Public Commands

        public ICommand OkCommand { get; protected set; }

        public ICommand CancelCommand { get; protected set; }

        #endregion Public Commands
        #region Public Actions

        /// <summary>
        /// The view supplies this delegate; it may be left null, and both commands check for that.
        /// </summary>
        public Action Close { get; set; }

        #endregion Public Actions
        #region Public Overridden Properties

        public override IDataModel DataModel
        {
            get { return base.DataModel; }
            set
            {
                if (base.DataModel != value)
                {
                    // The type is checked before the base is changed, so a rejected model leaves
                    // the previous one in place. Assigning null while a model is set also throws
                    // here.
                    if (!(value is IServerLicenseSourceDataModel))
                    {
                        throw new InvalidCastException();
                    }

                    base.DataModel = value;

                    UpdateCachedDataModelProperties();
                }
            }
        }

        #endregion Public Overridden Properties
        #region Private Methods

        private void UpdateCachedDataModelProperties()
        {
            UpdateCachedDataModelProperties(true);
        }

        /// <summary>
        /// Fields are written directly, bypassing the setters, so the model's name is not trimmed.
        /// Passing false skips the notification.
        /// </summary>
        private void UpdateCachedDataModelProperties(bool raiseOnPropertyChangedEvent)
        {
            var serverSource = DataModel as IServerLicenseSourceDataModel;

            _name = serverSource.Name;

            // When the source has no port, _port is cleared, so no earlier port is shown or saved.
            if (serverSource.HasPort)
            {
                _port = serverSource.Port;
            }
            else
            {
                _port = null;
            }

            if (raiseOnPropertyChangedEvent)
            {
                // An empty property name tells bindings that every property may have changed,
                // which refreshes Name and Port together.
                OnPropertyChanged(string.Empty);
            }
        }

        private void OnOk()
        {
            iLog.Trace("+ OnOk()");

            // A port of 8080 gives HasPort true and Port 8080; no port gives HasPort false and
            // Port 0.
            Source source = new Source
            {
                Name = _name,
                HasPort = _port != null,
                Port = _port ?? 0,
                IsFolder = false
            };

            // The source is added before the dialog closes, so the new entry is already in Sources
            // when Close runs.
            _licenseSources.AddLicenseSource(source);

            if (Close != null)
            {
                Close();
            }

            iLog.Trace("- OnOk()");
        }

        private bool OkCanExecute()
        {
            iLog.Trace(">> OkCanExecute()");
            iLog.Trace("<< OkCanExecute()");

            // Because && short-circuits, Validate is not called at all while the view state is
            // invalid.
            return IsViewStateValid && Validate();
        }

        private void OnCancel()
        {
            iLog.Trace(">> OnCancel()");

            if (Close != null)
            {
                Close();
            }

            iLog.Trace("<< OnCancel()");
        }

        #endregion Private Methods
        #region Public Static Methods

        public static ValidationResult ValidateName(object value, ValidationContext validationContext)
        {
            if (validationContext == null) { throw new ArgumentNullException("validationContext"); }

            // If the instance does not implement the interface, the cast yields null and the name
            // is reported valid.
            var currentViewModel = validationContext.ObjectInstance as IEditableLicenseSourceViewModel;

            return ValidateNameInternal(value, currentViewModel);
        }

        #endregion Public Static Methods
        #region Internal Static Methods

        /// <summary>
        /// Name is read from the view model, not from value, so the result reflects the instance's
        /// trimmed Name.
        /// </summary>
        internal static ValidationResult ValidateNameInternal(object value, IEditableLicenseSourceViewModel editableLicenseSourceViewModel)
        {
            if (editableLicenseSourceViewModel != null)
            {
                if (string.IsNullOrWhiteSpace(editableLicenseSourceViewModel.Name))
                {
                    // Whitespace-only names fail too; trimming in the setter turns "   " into an
                    // empty string.
                    return new ValidationResult(ModuleResources.LicenseSourceNameCannotBeNull, new[] { "Name" });
                }

                if (editableLicenseSourceViewModel.LicenseSources != null)
                {
                    ObservableCollection<ILicenseSourceDataModel> sources = editableLicenseSourceViewModel.LicenseSources.Sources;
                    // With an existing source "Main", the names "MAIN" and "main" both count as
                    // duplicates.
                    if ((from s in sources where String.Compare(editableLicenseSourceViewModel.Name, s.Name, StringComparison.OrdinalIgnoreCase) == 0 select s).Any())
                    {
                        return new ValidationResult(ModuleResources.LicenseSourceNameIsNotUnique, new[] { "Name" });
                    }
                }
            }
            
            return ValidationResult.Success;
        }

        #endregion
        #region Private Fields

        private readonly ILicenseSourcesDataModel _licenseSources;

        private string _name;
        private UInt16? _port;

        #endregion Private Fields
    }
}
