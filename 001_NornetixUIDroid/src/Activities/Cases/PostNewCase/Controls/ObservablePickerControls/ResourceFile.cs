/*
 * Wraps a picked file path so one object can act as an image, a video and a file path; the path is
 * stored unchanged and is not validated.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using SkiaSharp;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls
{
    public class ResourceFile : IImage, IVideo, IFilePath
    {
        public ResourceFile(string image)
        {
            Value = image;
        }

        public string Value { get; }

        /// <summary>
        /// Decodes the image file at the path.
        /// </summary>
        public SKBitmap ToSKBitmap() => SKBitmap.Decode(Value);
    }
}
