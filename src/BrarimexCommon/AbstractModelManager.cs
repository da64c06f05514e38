// Stand-in for the download of the game server's remote config: the "download" reads the
// settings from a JSON resource (settingsResource, under Resources/, without extension). A
// missing or unreadable resource is the download error.
using System;
using Common.Managers;
using UnityEngine;

namespace BrarimexCommon
{
    /// <summary>
    /// Downloads the remote config (the model) and reports download errors.
    /// </summary>
    public abstract class AbstractModelManager : Manager
    {
        /// <summary>
        /// The resource the settings are read from.
        /// </summary>
        public string settingsResource = "Settings/ModelSettings";

        /// <summary>
        /// Why the last download failed; null when it did not.
        /// </summary>
        private string downloadError;

        /// <summary>
        /// How many downloads have been made.
        /// </summary>
        private int downloads;

        /// <summary>
        /// True once the settings have been read.
        /// </summary>
        public bool modelDownloaded { get; private set; }

        public override void Init()
        {
            StopCoroutinesAndDownload();
        }

        /// <summary>
        /// Downloads the settings again. The stand-in reads them at once, so there is no running
        /// download to stop.
        /// </summary>
        public void StopCoroutinesAndDownload()
        {
            downloads++;
            modelDownloaded = false;
            downloadError = null;

            TextAsset file = Resources.Load<TextAsset>(settingsResource);
            if (file == null)
            {
                downloadError = "Settings not found: " + settingsResource;
                Debug.Log(downloadError);
                return;
            }

            try
            {
                ApplySettings(file.text);
            }
            catch (Exception exception)
            {
                downloadError = "Settings unreadable: " + exception.Message;
                Debug.Log(downloadError);
                return;
            }

            modelDownloaded = true;
        }

        /// <summary>
        /// False when the last download had no error. Otherwise calls onError with a retry action,
        /// which downloads again unless that has been done since, and returns true.
        /// </summary>
        public bool CheckModelDownloadError(Action<Action> onError)
        {
            if (downloadError == null)
            {
                return false;
            }

            int failedDownload = downloads;
            onError(() =>
            {
                if (!modelDownloaded && downloads == failedDownload)
                {
                    StopCoroutinesAndDownload();
                }
            });
            return true;
        }

        /// <summary>
        /// Takes the settings from the downloaded JSON text.
        /// </summary>
        protected abstract void ApplySettings(string json);
    }
}
