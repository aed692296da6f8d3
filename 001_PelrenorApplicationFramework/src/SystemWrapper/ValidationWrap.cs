using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// Wraps the static <see cref="Validation"/> class so that we can test it.
    /// Note that depending on the application, we must be aware that these attached
    /// commands cannot be passed across AppDomain boundaries.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IValidation))]
    public class ValidationWrap : IValidation
    {
        /// <summary>
        /// This forwards to the static Validation class so that callers can substitute a fake in
        /// tests.
        /// </summary>
        public ReadOnlyObservableCollection<ValidationError> GetErrors(DependencyObject element)
        {
            return Validation.GetErrors(element);
        }

        /// <summary>
        /// Shared is used because the wrapper holds no state; this call just reports whether the
        /// element currently has validation errors.
        /// </summary>
        public bool GetHasError(DependencyObject element)
        {
            return Validation.GetHasError(element);
        }
    }
}
