/*
 * Interface for checking for, downloading and installing application updates, with a busy flag and
 * a status string that callers can read.
 */
using System;
using System.Threading.Tasks;

namespace AutoUpdater
{
    /// <summary>
    /// Checks for, downloads and installs application updates.
    /// </summary>
    public interface IUpdateService
    {
        bool IsBusy { get; }

        string Status { get; }

        Task InitializeAsync();

        Task<UpdateInfo> CheckForUpdateAsync(Version currentVersion);

        Task DownloadAsync(string path);

        Task InstallAsync();

        /// <summary>
        /// Unlike the download and install steps, this returns its package synchronously.
        /// </summary>
        UpdatePackage GetPackage(string path);

        void Cancel();
    }
}
