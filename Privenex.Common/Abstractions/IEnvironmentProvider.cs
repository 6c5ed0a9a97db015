namespace Privenex.Common.Abstractions
{
    /// <summary>
    /// What the shared code needs from the device: files, folders and the network state.
    /// </summary>
    public interface IEnvironmentProvider
    {
        bool IsFileExists(string path);
        void DeleteFile(string path);
        string CombinePath(string path1, string path2);
        string GetDatabaseFolder();
        bool CheckInternetConnection();
    }
}
