/*
 * Deletes files from the app's local cache folder that are empty or were last accessed more than
 * the time-to-live ago. Run takes a deferral first so its awaited work can finish, and completes
 * it on both exit paths. If the folder is empty, the task unregisters itself by name and stops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Windows.ApplicationModel.Background;
using Windows.Storage;

namespace MelroLor
{
    public sealed class CacheCleanupTask : IBackgroundTask
    {
        private BackgroundTaskDeferral _deferral;

        /// <summary>
        /// Age limit in days, compared with the time since each file's last access.
        /// </summary>
        private double cacheTimeToLiveInDays = 1;

        public async void Run(IBackgroundTaskInstance taskInstance)
        {
            _deferral = taskInstance.GetDeferral();
            IReadOnlyList<StorageFile> files = await ApplicationData.Current.LocalCacheFolder.GetFilesAsync();
            if (files.Count == 0)
            {
                // 缓存文件夹中至少有一个文件才允许执行此任务。
                foreach (var task in BackgroundTaskRegistration.AllTasks)
                {
                    if (task.Value.Name == taskInstance.Task.Name)
                    {
                        // Passing false lets an instance that is already running finish; the break
                        // removes only the first matching registration.
                        task.Value.Unregister(false);
                        break;
                    }
                }
                _deferral.Complete();
                return;
            }
            foreach (StorageFile file in files)
            {
                // Each file gets its own try, so a failure on one file still lets the rest be
                // processed.
                try
                {
                    DateTime lastAccessTime = File.GetLastAccessTime(file.Path);
                    TimeSpan cacheTimeSpan = DateTime.Now - lastAccessTime;
                    var props = await file.GetBasicPropertiesAsync();
                    // Strictly over the limit: a file last opened 1.5 days ago is deleted, one opened
                    // exactly 1 day ago is kept. Empty files go regardless of age. A file in use stays.
                    if (props.Size == 0 || cacheTimeSpan.TotalDays.CompareTo(cacheTimeToLiveInDays) > 0)
                    {
                        await file.DeleteAsync();
                    }
                }
                catch (Exception)
                {
                }
            }
            // Reached only after every file has been attempted.
            _deferral.Complete();
        }
    }
}
