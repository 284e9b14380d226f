using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// A view model for file pickers.
/// </summary>
public class FilePickerViewModel : FieldViewModel<IFile>
{
    /// <inheritdoc />
    public FilePickerViewModel()
        : base(IFile.Empty)
    {
    }

    /// <summary>
    /// A folder path (folder name) where the file will be uploaded.
    /// </summary>
    public IFolderPath FolderPath { get; set; } = IFolderPath.Personal;

    /// <summary>
    /// A note to display after loading a file.
    /// </summary>
    public string Note { get; init; }
}
