/*
 * Wraps System.Reflection.Assembly behind an interface so it can be substituted. Initialize
 * receives the Assembly, and the Get methods return further IAssembly wrappers rather than raw
 * Assembly objects.
 */
using System.Reflection;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Abstracts access to the Assembly resource.
    /// </summary>
    public interface IAssembly
    {
        void Initialize(Assembly assembly);

        Assembly AssemblyInstance { get; }

        string CodeBase { get; }

        string FullName { get; }

        Pelrenor.ApplicationFramework.Interfaces.IAssembly GetCallingAssembly();

        Pelrenor.ApplicationFramework.Interfaces.IAssembly GetExecutingAssembly();

        string Location { get; }
    }
}
