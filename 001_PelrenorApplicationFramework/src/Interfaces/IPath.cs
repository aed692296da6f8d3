namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Path wrapper, so path handling can be faked in tests.
    /// </summary>
    public interface IPath
    {
        string GetDirectoryName(string path);

        string Combine(string path1, string path2);

        string Combine(string path1, string path2, string path3);

        string Combine(string path1, string path2, string path3, string path4);

        string GetTempFileName();

        string GetFileNameWithoutExtension(string path);
    }
}
