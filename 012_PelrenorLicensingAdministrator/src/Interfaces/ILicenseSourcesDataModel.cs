/*
 * Data model owning the ordered, observable list of license sources and the operations on it:
 * adding, removing, promoting, demoting or moving a source to a given index. It also imports
 * license files, sets the port, and starts, stops or removes the license server.
 */
using System.Collections.ObjectModel;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ILicenseSourcesDataModel : IDataModel
    {
        ObservableCollection<ILicenseSourceDataModel> Sources { get; }

        void ConfigureLicensePort(ushort? port);
        void ImportLicenseFile(string file);
        void StartLicenseServer();
        void StopLicenseServer();
        void RemoveLicenseServer();
        void AddLicenseSource(ISource source);
        void RemoveLicenseSource(ILicenseSourceDataModel source);
        void PromoteLicenseSource(ILicenseSourceDataModel source);
        void DemoteLicenseSource(ILicenseSourceDataModel source);
        void MoveLicenseSource(ILicenseSourceDataModel source, int newIndex);
    }
}
