/*
 * Opens help content at a URL, with an overload that also takes a keyword.
 */
namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IHelp
    {
        void ShowHelp(string url, string keyword);

        void ShowHelp(string url);
    }
}
