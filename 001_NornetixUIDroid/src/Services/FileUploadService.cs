using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using SkiaSharp;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// The device's media uploads: an image or video is written into the folder as a file, whose
    /// bytes are then sent to the resource's URI (one file part of a multipart form) and the file
    /// deleted once the upload is answered.
    /// </summary>
    public class FileUploadService : IFileUploadService
    {
        private readonly IAuthenticator authenticator;
        private readonly HttpClient client;

        public FileUploadService(IAuthenticator authenticator, IHttpMessageHandlerFactory handlers)
        {
            this.authenticator = authenticator;
            client = new HttpClient(handlers.Create());
        }

        public IAsyncMethod UploadAndDeleteFile(Uri resourceUri, string filePath)
        {
            return IAsyncMethod.Create(async ct =>
            {
                using (var content = new MultipartFormDataContent())
                using (var file = new StreamContent(File.OpenRead(filePath)))
                {
                    // The part carries the picture's type, as its codec reads the file (a video goes without one).
                    using (var codec = SKCodec.Create(filePath))
                    {
                        if (codec != null)
                        {
                            file.Headers.ContentType = new MediaTypeHeaderValue("image/" + codec.EncodedFormat.ToString().ToLowerInvariant());
                        }
                    }
                    content.Add(file, "file", Path.GetFileName(filePath));
                    var request = new HttpRequestMessage(HttpMethod.Post, resourceUri) { Content = content };
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await authenticator.GetToken());
                    (await client.SendAsync(request, ct)).EnsureSuccessStatusCode();
                }
                File.Delete(filePath);
            });
        }

        public IFile PrepareForUploading(IImage image, IFolderPath folder)
        {
            folder.EnsureExists();
            var path = folder.GetFilePath(new FileName(new TempFileName().Value + ".jpg"));
            using (var data = image.ToSKBitmap().Encode(SKEncodedImageFormat.Jpeg, 90))
            using (var target = File.Create(path.Value))
            {
                data.SaveTo(target);
            }
            return new ReadyToUploadFile(path, this);
        }

        public IFile PrepareForUploading(IVideo video, IFolderPath folder)
        {
            // Only a video kept in a file can be uploaded; the empty video prepares nothing.
            if (video is not IFilePath source)
            {
                return IFile.Empty;
            }

            folder.EnsureExists();
            var path = folder.GetFilePath(new FileName(new TempFileName().Value + Path.GetExtension(source.Value)));
            File.Copy(source.Value, path.Value, true);
            return new ReadyToUploadFile(path, this);
        }
    }
}
