/*
 * Every download runs through DownloadAsync. The full and update entry points differ only in how
 * they obtain the pack metadata. The pack body is then streamed to a .part file, the metadata head
 * and size trailer are appended, and the file is moved into place. Each stage is published through
 * StateChanged and mirrored in CurrentDownloadState, and PrepareTopicsHtmlResponse later reads the
 * head back from the saved file.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Misc;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// Downloads a topics pack into a file of the app's storage. The file holds the pack's data
    /// first (the topics' files back to back), then the pack's head as JSON, then the data's size
    /// as 8 bytes, so the files processor reads the data from the file's start.
    /// States: Starting, IsInProgress while the data arrives, SaveTmpFile while the file is
    /// finished, Completed, then Unpack; an update with no changes ends in CompletedWithNoData,
    /// a cancelled or failed download in Inactive.
    /// </summary>
    public class OfflineContentDownloadManager : IOfflineContentDownloadManager
    {
        private readonly IOfflineContentHttpService httpService;
        private readonly IAuthenticator authenticator;
        private readonly HttpClient client;
        /// <summary>
        /// A plain subject does not replay, so a late subscriber should read CurrentDownloadState
        /// for the current stage.
        /// </summary>
        private readonly Subject<DownloadState> stateChanged = new Subject<DownloadState>();
        /// <summary>
        /// Replaced at the start of each download, so CancelDownloading reaches the latest one.
        /// </summary>
        private CancellationTokenSource cancellation = new CancellationTokenSource();

        public OfflineContentDownloadManager(IOfflineContentHttpService httpService, IAuthenticator authenticator, IHttpMessageHandlerFactory handlers)
        {
            this.httpService = httpService;
            this.authenticator = authenticator;
            client = new HttpClient(handlers.Create());
            CurrentDownloadState = DownloadState.Inactive;
        }

        public string TopicsPackTmpFilePath => Path.Combine(Application.Context.FilesDir.AbsolutePath, IOfflineContentDownloadManager.TopicsPackTmpFileName);

        public IObservable<DownloadState> StateChanged => stateChanged;

        public DownloadState CurrentDownloadState { get; set; }

        public Task DownloadTopicsAsync(Tenant tenant, string packFileName)
        {
            return DownloadAsync(async ct =>
            {
                var metadata = await httpService.GetTopicsPackInfo(tenant, ct);
                // The caller's pack file name is the one the download will request.
                metadata.PackFileName = packFileName;
                return metadata;
            }, tenant);
        }

        public Task UpdateTopicsAsync(Tenant tenant, long latestTopicRowVersion)
        {
            return DownloadAsync(async ct =>
            {
                // The changes after the given row version, as a pack of their own.
                using var response = await SendAsync(tenant.Url($"api/datatoofflineusage/topicspackupdate?latestTopicRowVersion={latestTopicRowVersion}"), ct);
                // Here the pack file name comes from the server's metadata.
                return JsonConvert.DeserializeObject<TopicsPackMetadata>(await response.Content.ReadAsStringAsync(ct));
            }, tenant);
        }

        public void CancelDownloading() => cancellation.Cancel();

        public TopicsContent PrepareTopicsHtmlResponse(Stream stream)
        {
            var reader = new BinaryReader(stream, Encoding.UTF8, true);
            // Example: 1000 data bytes, a 200-byte head and the 8-byte size make 1208 bytes; the
            // size is read at 1200, and the head is bytes 1000 to 1199.
            stream.Seek(-sizeof(long), SeekOrigin.End);
            var dataSize = reader.ReadInt64();
            stream.Seek(dataSize, SeekOrigin.Begin);
            var head = reader.ReadBytes((int)(stream.Length - sizeof(long) - dataSize));
            // Left at the start, ready for the data; the reader was opened with leaveOpen, so the
            // stream stays usable.
            stream.Seek(0, SeekOrigin.Begin);
            return JsonConvert.DeserializeObject<TopicsContent>(Encoding.UTF8.GetString(head));
        }

        private async Task DownloadAsync(Func<CancellationToken, Task<TopicsPackMetadata>> getMetadata, Tenant tenant)
        {
            cancellation = new CancellationTokenSource();
            var ct = cancellation.Token;
            // The finished path is written only by the move below, so it never holds a partial
            // pack.
            var partPath = TopicsPackTmpFilePath + ".part";
            try
            {
                ChangeState(DownloadState.Starting);
                var metadata = await getMetadata(ct);
                // No metadata or no files means there is nothing to fetch, and no file is created.
                if (metadata?.FilesInfo == null || metadata.FilesInfo.Count == 0)
                {
                    ChangeState(DownloadState.CompletedWithNoData);
                    return;
                }

                ChangeState(DownloadState.IsInProgress);
                // The body is streamed straight to disk, since SendAsync returns as soon as the
                // headers arrive.
                using (var response = await SendAsync(tenant.Url("api/datatoofflineusage/topicspack?packFileName=" + Uri.EscapeDataString(metadata.PackFileName)), ct))
                using (var file = new FileStream(partPath, FileMode.Create, FileAccess.Write))
                {
                    await response.Content.CopyToAsync(file, ct);

                    ChangeState(DownloadState.SaveTmpFile);
                    // FileMode.Create truncated the file, so its length at this point is exactly
                    // the data's size.
                    var dataSize = file.Length;
                    var head = JsonConvert.SerializeObject(new TopicsContent { Metadata = metadata, DataSize = dataSize });
                    var writer = new BinaryWriter(file);
                    // The byte array is written raw, without the length prefix BinaryWriter would
                    // add to a string.
                    writer.Write(Encoding.UTF8.GetBytes(head));
                    // Eight little-endian bytes, the layout ReadInt64 expects.
                    writer.Write(dataSize);
                    writer.Flush();
                }
                File.Move(partPath, TopicsPackTmpFilePath, true);

                ChangeState(DownloadState.Completed);
                ChangeState(DownloadState.Unpack);
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                // Reached only for cancellation by this download's own token; other cancellations,
                // such as an HttpClient timeout, fall to the next catch and are rethrown.
                File.Delete(partPath);
                ChangeState(DownloadState.Inactive);
            }
            catch
            {
                File.Delete(partPath);
                ChangeState(DownloadState.Inactive);
                throw;
            }
        }

        private async Task<HttpResponseMessage> SendAsync(string url, CancellationToken ct)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            // A fresh bearer token is fetched for every request.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await authenticator.GetToken());
            var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct);
            // A non-success status throws, which ends the download in Inactive and rethrows to the
            // caller.
            return response.EnsureSuccessStatusCode();
        }

        private void ChangeState(DownloadState state)
        {
            // The property is set before subscribers are told, so a subscriber that reads it sees
            // the new state.
            CurrentDownloadState = state;
            stateChanged.OnNext(state);
        }
    }
}
