/*
 * Stand-in for wyDay.Controls.AutomaticUpdaterBackend, the self-update client the service core
 * drives. The update service is not rebuilt here: this keeps the members GARVETEC_Core calls, and
 * a check for updates always finds none, so no update is ever downloaded or installed.
 */
using System;

namespace wyDay.Controls
{
    public enum UpdateType { Automatic, CheckAndDownload, OnlyCheck, DoNothing }

    public enum UpdateStepOn { Nothing, Checking, DownloadingUpdate, ExtractingUpdate, UpdateReadyToInstall, UpdateAvailable, UpdateDownloaded, UpdateExtracted }

    public class SuccessArgs : EventArgs
    {
        public string Version { get; set; }
    }

    public class FailArgs : EventArgs
    {
        public string ErrorTitle { get; set; }
        public string ErrorMessage { get; set; }
    }

    public delegate void SuccessHandler(object sender, SuccessArgs e);
    public delegate void FailHandler(object sender, FailArgs e);

    public class AutomaticUpdaterBackend
    {
        public string GUID { get; set; }
        public UpdateType UpdateType { get; set; }
        public string ServiceName { get; set; }
        public DateTime LastCheckDate { get; private set; }
        public UpdateStepOn UpdateStepOn { get; private set; }
        public bool ClosingForInstall { get; private set; }
        public string Version { get; private set; }

        public event SuccessHandler UpdateSuccessful;
        public event FailHandler CheckingFailed;
        public event FailHandler DownloadingFailed;
        public event FailHandler ExtractingFailed;
        public event FailHandler UpdateFailed;

        public void Initialize()
        {
            UpdateStepOn = UpdateStepOn.Nothing;
        }

        public void AppLoaded()
        {
        }

        /// <summary>Records the check; there is no update server, so no update is found.</summary>
        public bool ForceCheckForUpdate()
        {
            LastCheckDate = DateTime.Now;
            UpdateStepOn = UpdateStepOn.Nothing;
            return true;
        }

        /// <summary>Nothing is ever ready to install, so there is nothing to do.</summary>
        public void InstallNow()
        {
        }
    }
}
