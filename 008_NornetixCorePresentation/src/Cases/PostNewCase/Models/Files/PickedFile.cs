using System.IO;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

/// <summary>
/// A file the user picked: copied into the given folder when created, uploaded from there.
/// </summary>
public class PickedFile : IFile
{
    private readonly IFilePath path;

    public PickedFile(string pickedPath, IFolderPath folder)
    {
        folder.EnsureExists();
        path = folder.GetFilePath(new FileName(Path.GetFileName(pickedPath)));
        if (path.Value != pickedPath)
        {
            File.Copy(pickedPath, path.Value, true);
        }
    }

    public Task UploadInto(IResourceReference resourceReference) =>
        new ReadyToUploadFile(path).UploadInto(resourceReference);
}
