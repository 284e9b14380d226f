/*
 * Deletes every file directly inside a directory and leaves subdirectories and their contents. A
 * path that does not exist is skipped without error.
 */
using System.IO;

namespace Nornetix.Core.Infrastructure.Helpers
{
    public static class DirectoryHelper
    {
        public static void ClearDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                var directoryInfo = new DirectoryInfo(path);

                foreach (var fileInfo in directoryInfo.GetFiles())
                    fileInfo.Delete();
            }
        }
    }
}
