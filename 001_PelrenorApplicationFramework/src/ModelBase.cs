using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Threading;

namespace Pelrenor.ApplicationFramework
{
    /// <summary> Defines a base class for application models that contain business data. </summary>
	public abstract class ModelBase : Interfaces.IModel, INotifyPropertyChanged, IDataErrorInfo
	{
        private readonly Support.ValidationManager _validationManager;

        private PropertyChangedEventHandler _propertyChanged;

        /// <summary> Initializes a new instance of the <see cref="ModelBase" /> class. </summary>
        public ModelBase()
        {
            // On by default, so every OnPropertyChanged call revalidates its property.
            ValidateOnPropertyChange = true;
            _validationManager = new Support.ValidationManager();

            // Captures the dispatcher of the constructing thread. A model built on a background
            // thread gets that thread's dispatcher, not the UI one.
            Dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary> Gets or sets a value indicating whether properties are validated when their values change. </summary>
        public bool ValidateOnPropertyChange { get; set; }

        /// <summary> Validates the model. </summary>
        /// <returns><b>true</b> if the model is valid; otherwise, <b>false</b>.</returns>
        public virtual bool Validate()
        {
            _validationManager.Validate(this);
            return !_validationManager.HasErrors;
        }

        /// <summary> Validates a property. </summary>
        /// <param name="propertyName">Name of the property being validated.</param>
        /// <returns><b>true</b> if the property is valid; otherwise, <b>false</b>.</returns>
        public virtual bool ValidateProperty(string propertyName)
        {
            _validationManager.Validate(this, propertyName);
            // Only this property's errors decide the result. Errors on other properties do not.
            return _validationManager.GetErrors(propertyName).Count == 0;
        }

        /// <summary> Adds an error to a property. </summary>
        /// <param name="propertyName">Name of the property to add the error to.</param>
        /// <param name="error">The error description.</param>
        public virtual void AddError(string propertyName, string error)
        {
            _validationManager.AddError(propertyName, error);
        }

        /// <summary> Clears the errors for a property. </summary>
        /// <param name="propertyName">Name of the property to clear the errors from.</param>
        public virtual void ClearErrors(string propertyName)
        {
            _validationManager.ClearErrors(propertyName);
        }

        #region INotifyPropertyChanged Members

        /// <summary> Occurs when a property value changes. </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                var initialValue = _propertyChanged;
                PropertyChangedEventHandler location1;
                do
                {
                    location1 = initialValue;
                    PropertyChangedEventHandler value2 = location1 + value;
                    // Delegates are immutable, so the combined handler is swapped in only if the
                    // field still holds the value read. If another thread changed it meanwhile,
                    // the loop retries with the newer value and no subscription is lost.
                    initialValue = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, value2, location1);
                }
                while (initialValue != location1);

            }
            remove
            {
                var initialValue = _propertyChanged;
                PropertyChangedEventHandler location1;
                do
                {
                    location1 = initialValue;
                    PropertyChangedEventHandler value2 = location1 - value;
                    // Same compare-and-swap retry as add, so concurrent removes and adds cannot
                    // overwrite each other.
                    initialValue = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, value2, location1);
                }
                while (initialValue != location1);

            }
        }

        /// <summary> Raises the PropertyChanged event. </summary>
        /// <param name="propertyName">Name of the property whose value changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Validation runs before handlers are raised, so listeners that read the indexer
            // during the event see errors for the new value.
            if (ValidateOnPropertyChange)
            {
                ValidateProperty(propertyName);
            }

            // The local copy keeps a concurrent unsubscribe from nulling the field between the
            // null check and the call.
            PropertyChangedEventHandler handler = _propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members

        #region IDataErrorInfo Members

        /// <summary> Gets a message that describes any validation errors. </summary>
        public string Error
        {
            get 
            {
                List<string> errors = _validationManager.GetErrors(null);
                // An empty error list joins to an empty string, which IDataErrorInfo treats as no
                // error.
                return string.Join(System.Environment.NewLine, errors.ToArray());
            }
        }

        /// <summary> Returns the message that describes the validation error for the specified property. </summary>
        /// <param name="columnName">The name of the property with validation errors.</param>
        /// <returns>A message that describes the validation error for the specified property.</returns>
        public string this[string columnName]
        {
            get 
            {
                List<string> errors = _validationManager.GetErrors(columnName);
                return string.Join(System.Environment.NewLine, errors.ToArray());
            }
        }

        #endregion IDataErrorInfo Members

        /// <summary> Gets a dispatcher on which a model can execute dispatched work. </summary>
        protected Dispatcher Dispatcher { get; private set; }
    }
}
