/*
 * Runs a command line with its arguments and hands back text results through an out parameter.
 */
namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface ICommandLineProcessor
    {
        void ExecuteCommand(string cmdLine, string args, out string results);
    }
}
