using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Encapsulates the basic structure required to represent a data
    /// model within the Data Access layer.
    /// </summary>
    public interface IDataModel : IModel, INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Gets a value indicating whether this model is active for use.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this model has been initialized.
        /// </summary>
        bool Initialized { get; set; }

        /// <summary>
        /// Activates this instance for use.
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivates this instance.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Loads a valid model from the Data Access layer into this instance.
        /// </summary>
        /// <param name="callback">The method to call when the load is complete.</param>
        void LoadData(Action callback);
    }
}
