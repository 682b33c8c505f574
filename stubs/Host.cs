// Stand-in for Windows' background task host; the start.
using MelroLor;
using Windows.ApplicationModel.Background;
using Windows.Storage;

// LocalCacheFolder is read-only on Windows, settable here.
ApplicationData.Current.LocalCacheFolder = new StorageFolder(args[0]);
var registration = new BackgroundTaskRegistration("CacheCleanupTask");
var deferral = new BackgroundTaskDeferral();
new CacheCleanupTask().Run(new BackgroundTaskInstance(registration, deferral));
await deferral.Task;
Console.WriteLine(BackgroundTaskRegistration.AllTasks.ContainsValue(registration) ? "registered" : "unregistered");
