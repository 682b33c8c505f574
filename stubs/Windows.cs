// Stand-in for Windows: the types CacheCleanupTask and the start call, on a real folder.
namespace Windows.ApplicationModel.Background
{
    public interface IBackgroundTask
    {
        void Run(IBackgroundTaskInstance taskInstance);
    }

    public interface IBackgroundTaskInstance
    {
        BackgroundTaskRegistration Task { get; }
        BackgroundTaskDeferral GetDeferral();
    }

    public record BackgroundTaskInstance(BackgroundTaskRegistration Task, BackgroundTaskDeferral Deferral) : IBackgroundTaskInstance
    {
        public BackgroundTaskDeferral GetDeferral() => Deferral;
    }

    public class BackgroundTaskDeferral : TaskCompletionSource
    {
        public void Complete() => TrySetResult();
    }

    public class BackgroundTaskRegistration
    {
        private readonly Guid _taskId = Guid.NewGuid();
        /// <summary>
        /// Windows gives this class no public constructor, since registrations come from
        /// BackgroundTaskBuilder.Register; this stub registers itself on construction.
        /// </summary>
        public BackgroundTaskRegistration(string name)
        {
            Name = name;
            AllTasks.Add(_taskId, this);
        }
        public static Dictionary<Guid, BackgroundTaskRegistration> AllTasks { get; } = new();
        public string Name { get; }
        /// <summary>
        /// cancelTask is ignored here; on Windows, true also cancels running instances.
        /// </summary>
        public void Unregister(bool cancelTask) => AllTasks.Remove(_taskId);
    }
}

namespace Windows.Storage
{
    public class ApplicationData
    {
        public static ApplicationData Current { get; } = new();
        public StorageFolder LocalCacheFolder { get; set; }
    }

    public record StorageFolder(string Path)
    {
        public Task<IReadOnlyList<StorageFile>> GetFilesAsync() => Task.Run<IReadOnlyList<StorageFile>>(() => Array.ConvertAll(Directory.GetFiles(Path), path => new StorageFile(path)));
    }

    public record StorageFile(string Path)
    {
        public Task<BasicProperties> GetBasicPropertiesAsync() => Task.Run(() => new BasicProperties((ulong)new FileInfo(Path).Length));
        public Task DeleteAsync() => Task.Run(() => File.Delete(Path));
    }

    public record BasicProperties(ulong Size);
}
