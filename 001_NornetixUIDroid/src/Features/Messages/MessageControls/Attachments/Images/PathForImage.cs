using System;
using System.IO;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using SkiaSharp;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Images;

/// <summary>
/// The file path of an image: an image that is a file gives its own path; any other (an edited
/// bitmap) is written once as a JPEG into the temp folder and gives that file's path.
/// </summary>
public class PathForImage : IFilePath
{
    private readonly IImage image;
    private string value;

    public PathForImage(IImage image)
    {
        this.image = image;
    }

    public string Value => value ??= image is IFilePath path ? path.Value : Save();

    private string Save()
    {
        var file = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.jpg");
        using var data = image.ToSKBitmap().Encode(SKEncodedImageFormat.Jpeg, 90);
        using var stream = File.Create(file);
        data.SaveTo(stream);
        return file;
    }
}
