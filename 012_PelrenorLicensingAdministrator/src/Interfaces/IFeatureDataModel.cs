/*
 * Data model for a license feature, holding its name and a separate user-friendly name.
 */
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IFeatureDataModel : IDataModel
    {
        string Name { get; set; }
        string UserFriendlyName { get; set; }
    }
}
