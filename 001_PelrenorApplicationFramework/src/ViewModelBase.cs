using System.Collections.Generic;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;

namespace Pelrenor.ApplicationFramework
{
    /// <summary>
    /// Base of the view models: a validating model that holds a data model and the validation error
    /// messages its view reports.
    /// </summary>
    public abstract class ViewModelBase : ModelBase, IViewModel
    {
        private IDataModel _dataModel;

        /// <summary>
        /// Messages keyed by item and property, so a later message for the same pair replaces the
        /// earlier one and a removal needs only the same pair.
        /// </summary>
        private readonly Dictionary<string, ValidationErrorMessage> _validationErrorMessages = new Dictionary<string, ValidationErrorMessage>();

        public virtual IDataModel DataModel
        {
            get { return _dataModel; }
            set
            {
                if (_dataModel != value)
                {
                    _dataModel = value;
                    OnPropertyChanged("DataModel");
                }
            }
        }

        /// <summary>
        /// True while the view reports no validation error, such as text that does not convert.
        /// </summary>
        public bool IsViewStateValid
        {
            get { return _validationErrorMessages.Count == 0; }
        }

        public void AddValidationErrorMessage(ValidationErrorMessage message)
        {
            _validationErrorMessages[message.Key] = message;
            OnPropertyChanged("IsViewStateValid");
        }

        public void RemoveValidationErrorMessage(ValidationErrorMessage message)
        {
            if (_validationErrorMessages.Remove(message.Key))
                OnPropertyChanged("IsViewStateValid");
        }

        public void ClearValidationErrorMessages()
        {
            _validationErrorMessages.Clear();
            OnPropertyChanged("IsViewStateValid");
        }
    }
}
