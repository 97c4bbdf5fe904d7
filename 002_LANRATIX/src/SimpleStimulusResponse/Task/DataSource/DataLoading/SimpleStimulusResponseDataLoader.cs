/*
 * Downloads a zip of task data, hands its entries to an entry handler, and passes the handler to a
 * callback once the handler reports ready. SetConfig must be called first, because LoadData reads
 * the version, practice flag and volume from the config. LoadData runs as a coroutine: it shows a
 * loading modal and starts a SimpleStimulusResponseDownloadExtraction. It then checks once per
 * frame until the handler is ready or the extraction has failed. The extraction's constructor
 * starts the request through DownloadCache.GetURL. The success callback reads the archive from
 * memory, and either callback sets Failed on error.
 */
using System.IO.Compression;
using System.IO;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;
using SimpleStimulusResponse.Task.DataSource.EntryHandler;
using System;
using System.Collections;
using RALNOFEN.UI.Dialogs;
using UnityEngine;
using UnityEngine.Networking;

namespace SimpleStimulusResponse.Task.DataSource.DataLoading
{
    public class SimpleStimulusResponseDataLoader : MonoBehaviour
    {
        private SimpleStimulusResponseDataLoaderConfig config;
        
        public void SetConfig(SimpleStimulusResponseDataLoaderConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// The coroutine runs on this MonoBehaviour, so it stops if the component or its GameObject
        /// is disabled or destroyed.
        /// </summary>
        public void StartLoadExtraData(DownloadCache downloadCache, string url, Action<ISimpleStimulusResponseTaskDataAccessor> onLoaded)
        {
            StartCoroutine(LoadData(downloadCache, url, onLoaded));
        }

        private IEnumerator LoadData(DownloadCache downloadCache, string url,
            Action<ISimpleStimulusResponseTaskDataAccessor> onLoaded)
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.Loading, "Loading Task...");
            
            var handler = new SimpleStimulusResponseTaskEntryHandler(new SimpleStimulusResponseTaskEntryHandlerConfig
            {
                versionToUse = config.versionToUse,
                usePractice = config.usePractice,
                normalizeVolume = config.downloadVolume
            });

            var extraction = new SimpleStimulusResponseDownloadExtraction(downloadCache, url, handler);
            
            // This loop stops on either condition. If the handler is not ready after the loop, the
            // download or the extraction failed.
            while (!handler.IsReady && !extraction.Failed)
            {
                yield return null;
            }
            
            // On failure onLoaded is never called. The modal is closed and the battery stage is
            // advanced instead.
            if (!handler.IsReady)
            {
                ModalDialog.CloseCurrentModal();
                BatteryManager.AdvanceBatteryStage();
                yield break;
            }
            
            // The handler itself is passed to onLoaded as the data accessor.
            onLoaded(handler);
            
            ModalDialog.CloseCurrentModal();
        }
    }

    public class SimpleStimulusResponseDataLoaderConfig
    {
        public string versionToUse;
        public bool usePractice;
        public float downloadVolume;
    }
    
    public class SimpleStimulusResponseDownloadExtraction
    {
        private SimpleStimulusResponseTaskEntryHandler entryHandler;
        public bool Failed { get; private set; }
        public SimpleStimulusResponseDownloadExtraction(DownloadCache downloadCache, string url, SimpleStimulusResponseTaskEntryHandler entryHandler)
        {
            this.entryHandler = entryHandler;
            downloadCache.GetURL(url, HandleData, HandleError);
        }
        
        /// <summary>
        /// Any exception while reading the archive or handling the entries is logged and sets
        /// Failed. In that case Completed is not reached if the throw happens before it.
        /// </summary>
        void HandleData(byte[] data)
        {
            try
            {
                using (var memoryStream = new MemoryStream(data))
                {
                    using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Read))
                    {
                        entryHandler.HandleEntries(archive.Entries);
                        entryHandler.Completed();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                Failed = true;
            }
        }
        
        /// <summary>
        /// Extracts every file entry under extractPath, and uses the current directory when
        /// extractPath is null or empty.
        /// </summary>
        public void ExtractZipFile(ZipArchive archive, string extractPath)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(extractPath) ? "." : extractPath);
            // The trailing separator keeps the prefix check below from accepting a sibling folder.
            // Without it, "/tmp/out2/a" would pass a check against "/tmp/out".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            foreach (var entry in archive.Entries)
            {
                // Entries with an empty Name are folder entries and have no file to write.
                if (string.IsNullOrEmpty(entry.Name))
                {
                    continue;
                }
                // GetFullPath resolves any ".." segments. For example, base "/tmp/out/" with entry
                // "../x" resolves to "/tmp/x", which fails the prefix check and throws
                // IOException.
                string entryPath = Path.GetFullPath(Path.Combine(basePath, entry.FullName));
                if (!entryPath.StartsWith(basePath, StringComparison.Ordinal))
                {
                    throw new IOException("Zip entry is outside of the target directory: " + entry.FullName);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                // The second argument lets an existing file at the target path be overwritten.
                entry.ExtractToFile(entryPath, true);
            }
        }

        void HandleError(string error)
        {
            Debug.LogError("Error downloading task data: " + error);
            Failed = true;
        }
    }
    
}
