using System.ComponentModel.Composition.Hosting;

namespace Pelrenor.ApplicationFramework
{
    /// <summary>
    /// Gives parts that are not composed by the container access to it; the bootstrapper sets it.
    /// </summary>
    public static class MEFContext
    {
        public static CompositionContainer Container { get; set; }
    }
}
