using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Privenex.Common.Abstractions;

namespace Taxi.Mobile.Droid.Implementation
{
    /// <summary>
    /// The device as the shared code sees it: the app's files folder and the network state.
    /// </summary>
    public class EnvironmentProvider : IEnvironmentProvider
    {
        private const string DataFolderVariable = "TAXI_DATA_DIR";

        /// <summary>
        /// The package's version code, set by Setup from the manifest.
        /// </summary>
        public int VersionCode { get; set; }

        public bool IsFileExists(string path)
        {
            return File.Exists(path);
        }

        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public string CombinePath(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        /// <summary>
        /// The app's files folder: TAXI_DATA_DIR when set, else a folder under the user's local
        /// application data; created on first use.
        /// </summary>
        public string GetDatabaseFolder()
        {
            var folder = Environment.GetEnvironmentVariable(DataFolderVariable);
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Taxi.Mobile.Droid");
            }
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Connected when any network interface is not down (the loopback counts, as the local
        /// servers are reached through it).
        /// </summary>
        public bool CheckInternetConnection()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus != OperationalStatus.Down);
        }
    }
}
