// Stand-in of AndroidX for this project: androidx.core.content.FileProvider. A file's content URI is
// content://<authority>/files/<file name>, served by the content resolver; with no provider
// declared, any authority is accepted.
using Android.Content;
using Uri = Android.Net.Uri;

namespace AndroidX.Core.Content
{
    public class FileProvider
    {
        public static Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var uri = Uri.Parse($"content://{authority}/files/{Android.Net.Uri.Encode(file.Name)}");
            ContentResolver.Served[uri.ToString()] = file.AbsolutePath;
            return uri;
        }
    }
}
