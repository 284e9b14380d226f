/*
 * Helpers for Java files: turn the last-modified time into a UTC DateTime, and copy the content
 * behind a URI into a file.
 */
using Android.App;
using System;
using System.IO;

namespace Nornetix.UI.Droid.Extensions
{
    public static class FileExtensions
    {
        public static DateTime GetLastModified(this Java.IO.File file)
        {
            var dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);

            // LastModified gives milliseconds since the Unix epoch, so a value of 0 maps to
            // 1970-01-01 UTC.
            dtDateTime = dtDateTime.AddMilliseconds(file.LastModified());

            return dtDateTime;
        }

        public static void ReadDataFrom(this Java.IO.File file, Android.Net.Uri uri, Activity activity)
        {
            // The URI is opened read-only through the activity's content resolver.
            var parcelFileDescriptor = activity.ContentResolver.OpenFileDescriptor(uri, "r");
            using (var inputStream = new Java.IO.FileInputStream(parcelFileDescriptor.FileDescriptor))
            using (var outputStream = new Java.IO.FileOutputStream(file))
            {
                var buf = new byte[1024];
                int bytesRead;
                // Data is copied in 1024-byte chunks until Read reports no more bytes.
                while ((bytesRead = inputStream.Read(buf)) > 0)
                {
                    // Only bytesRead bytes are written, so a short final chunk leaves no stale
                    // data from the previous read.
                    outputStream.Write(buf, 0, bytesRead);
                }
            }
        }
    }
}
