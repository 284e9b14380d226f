/*
 * Downloads a remote file once into the cache and returns a document that opens it in another app.
 * Prepare wraps DownloadAsync with Observable.FromAsync, so the download starts on subscribe and
 * gets a token that is cancelled when the subscription is disposed. A file already at its path is
 * reused with no request. Otherwise the body goes to a side file with a .part suffix and is moved
 * into place only after the copy completes, so a path that exists always holds a whole download.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// Downloads a remote file into the app's cache, one folder per file id, and opens it in the
    /// app the system picks for its type. Disposing the subscription cancels the download.
    /// </summary>
    public class RemoteDocuments : IRemoteDocuments
    {
        private readonly HttpClient client;

        public RemoteDocuments(IHttpMessageHandlerFactory handlers)
        {
            client = new HttpClient(handlers.Create());
        }

        public IObservable<IRemoteDocument> Prepare(RemoteFile file) => Observable.FromAsync(ct => DownloadAsync(file, ct));

        private async Task<IRemoteDocument> DownloadAsync(RemoteFile file, CancellationToken ct)
        {
            var folder = Path.Combine(Application.Context.CacheDir.AbsolutePath, "documents", file.Id);
            var path = Path.Combine(folder, file.Filename);
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(folder);
                // ResponseHeadersRead lets the body stream straight to disk instead of being
                // buffered in memory first.
                using (var response = await client.GetAsync(file.Url, HttpCompletionOption.ResponseHeadersRead, ct))
                using (var target = new FileStream(path + ".part", FileMode.Create, FileAccess.Write))
                {
                    // EnsureSuccessStatusCode throws on a non-success status before anything is
                    // copied. A failed or cancelled copy leaves only the .part file, which
                    // FileMode.Create truncates on the next attempt.
                    await response.EnsureSuccessStatusCode().Content.CopyToAsync(target, ct);
                }
                // Passing true for overwrite lets the move succeed even if another download has
                // put the file in place in the meantime.
                File.Move(path + ".part", path, true);
            }
            return new Document(file, path);
        }

        private class Document : IRemoteDocument
        {
            private readonly string path;

            public Document(RemoteFile file, string path)
            {
                File = file;
                this.path = path;
            }

            public RemoteFile File { get; }

            public void Open()
            {
                var intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(path)), string.IsNullOrEmpty(File.Type) ? "*/*" : File.Type);
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);
                Application.Context.StartActivity(intent);
            }
        }
    }
}
