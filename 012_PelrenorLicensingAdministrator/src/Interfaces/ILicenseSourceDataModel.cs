/*
 * Data model for one license source: a read-only name, busy and availability flags, the settable
 * underlying source, an observable list of feature data models, and license file import.
 */
using System.Collections.ObjectModel;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ILicenseSourceDataModel : IDataModel
    {
        string Name { get; }
        bool IsBusy { get; }
        bool IsAvailable { get; }
        ISource Source { get; set; }
        ObservableCollection<IFeatureDataModel> Features { get; }

        void ImportLicenseFile(string file);
    }
}
