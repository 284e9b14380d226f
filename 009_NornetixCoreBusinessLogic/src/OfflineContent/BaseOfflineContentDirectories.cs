using System.IO;

namespace Nornetix.Core.BusinessLogic.OfflineContent
{
    /// <summary>
    /// Where downloaded offline content is kept; the platform names the app's own folder.
    /// </summary>
    public abstract class BaseOfflineContentDirectories : IAppDirectory
    {
        public abstract string AppDirectory { get; }

        public virtual string TopicsStorageDirectory => Path.Combine(AppDirectory, "OfflineTopics");

        public virtual string ResourcesDirectory => Path.Combine(TopicsStorageDirectory, "Resources");

        /// <summary>
        /// Relative to a topic's own folder.
        /// </summary>
        public virtual string ImagesDirectory => "images";

        public virtual string ImagesInfoJson => "images.json";

        /// <summary>
        /// Keeps the folder out of the platform's online backup; nothing to do where there is none.
        /// </summary>
        public virtual void DisableOnlineCacheFor(string path)
        {
        }
    }
}
