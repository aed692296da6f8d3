/*
 * Validatable model contract: IDataErrorInfo and change notification, plus whole-model or
 * per-property checks that return bool, and errors added or cleared by property name.
 */
using System.ComponentModel;
using System.Linq.Expressions;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IModel : INotifyPropertyChanged, IDataErrorInfo
    {
        bool ValidateOnPropertyChange { get; set; }

        bool Validate();

        bool ValidateProperty(string propertyName);

        void AddError(string propertyName, string error);

        void ClearErrors(string propertyName);
    }
}
