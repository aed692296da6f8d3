/*
 * Shows help from a named file, with an overload that also takes a keyword.
 */
namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IHelpProvider
    {
        void ShowHelp(string fileName);

        void ShowHelp(string fileName, string keyword);
    }
}
