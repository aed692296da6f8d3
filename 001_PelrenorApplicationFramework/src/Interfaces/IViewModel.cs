using System.Linq.Expressions;
using Pelrenor.ApplicationFramework.Support;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Base view model contract: data model plus validation messages.
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// Gets or sets the Data Model associated with this ViewModel.
        /// </summary>
        IDataModel DataModel { get; set; }

        /// <summary>
        /// Adds a <see cref="ValidationErrorMessage"/> to the validation error messages collection.
        /// </summary>
        /// <param name="message">The <see cref="ValidationErrorMessage"/> to add.</param>
        void AddValidationErrorMessage(ValidationErrorMessage message);

        /// <summary>
        /// Removes a <see cref="ValidationErrorMessage"/> from the validation error messages collection.
        /// </summary>
        /// <param name="message">The <see cref="ValidationErrorMessage"/> to remove.</param>
        void RemoveValidationErrorMessage(ValidationErrorMessage message);

        /// <summary>
        /// Clears the validation error messages collection.
        /// </summary>
        void ClearValidationErrorMessages();
    }
}
