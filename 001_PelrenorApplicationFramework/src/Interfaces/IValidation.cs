using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Wraps the static WPF Validation members, so tests can run without live elements.
    /// </summary>
    public interface IValidation
    {
        /// <summary>
        /// Gets Validation Errors for a dependency object.
        /// </summary>
        /// <returns>Validation Errors for a dependency object</returns>
        ReadOnlyObservableCollection<ValidationError> GetErrors(DependencyObject element);

        /// <summary>
        /// Gets HasError property from dependency object.
        /// </summary>
        /// <param name="element">Dependency Object</param>
        /// <returns>true if Has Errors otherwise false</returns>
        bool GetHasError(DependencyObject element);
    }
}
