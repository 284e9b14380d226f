// Stand-in of Android for this project: android.os.ParcelFileDescriptor, an open file.
namespace Android.OS
{
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        internal ParcelFileDescriptor(string path) => FileDescriptor = new Java.IO.FileDescriptor(path);

        public Java.IO.FileDescriptor FileDescriptor { get; }

        public long StatSize => new FileInfo(FileDescriptor.Path).Length;

        public void Close()
        {
        }
    }
}
