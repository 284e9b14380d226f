// Stand-in of Android for this project: java.io.File, a path on the machine's file system.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname) => Path = pathname;

        public File(string parent, string child) => Path = System.IO.Path.Combine(parent ?? string.Empty, child);

        public File(File parent, string child) : this(parent?.Path, child)
        {
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public string Name => System.IO.Path.GetFileName(Path);

        public string Parent => System.IO.Path.GetDirectoryName(Path);

        public File ParentFile => Parent == null ? null : new File(Parent);

        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

        public bool IsDirectory => System.IO.Directory.Exists(Path);

        public bool IsFile => System.IO.File.Exists(Path);

        public long Length() => IsFile ? new FileInfo(Path).Length : 0;

        public long LastModified() => Exists() ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(Path)).ToUnixTimeMilliseconds() : 0;

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        /// <summary>
        /// A non-empty directory makes Directory.Delete throw, whereas java.io.File.delete returns
        /// false.
        /// </summary>
        public bool Delete()
        {
            if (IsFile)
                System.IO.File.Delete(Path);
            else if (IsDirectory)
                System.IO.Directory.Delete(Path);
            else
                return false;
            return true;
        }

        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            System.IO.File.Create(Path).Dispose();
            return true;
        }

        public File[] ListFiles() => IsDirectory ? System.IO.Directory.GetFileSystemEntries(Path).Select(p => new File(p)).ToArray() : null;

        /// <summary>
        /// The prefix is not checked. java.io.File.createTempFile throws for a prefix shorter than
        /// three characters.
        /// </summary>
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            var path = System.IO.Path.Combine(directory?.Path ?? System.IO.Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N") + (suffix ?? ".tmp"));
            System.IO.File.Create(path).Dispose();
            return new File(path);
        }

        public override string ToString() => Path;
    }
}
