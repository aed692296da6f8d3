using System.ComponentModel.Composition;
using Microsoft.Win32;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// Instance wrapper over the static Registry roots, shared as one instance in the container.
    /// </summary>
    [Export(typeof(IRegistry))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RegistryWrap : IRegistry
    {
        public IRegistryKey LocalMachine
        {
            get { return new RegistryKeyWrap(Registry.LocalMachine); }
        }
    }
}
