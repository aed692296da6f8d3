/*
 * Starts a process from a path, with an overload that passes an argument string.
 */
namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IProcess
    {
        void Start(string path);

        void Start(string path, string args);
    }
}
