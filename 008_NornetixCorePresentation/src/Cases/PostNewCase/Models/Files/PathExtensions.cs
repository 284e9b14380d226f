using System.IO;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

/// <summary>
/// An extension class for <see cref="IFilePath"/>.
/// </summary>
public static class PathExtensions
{
    /// <summary>
    /// Gets a file name.
    /// </summary>
    /// <param name="self"><see cref="IFilePath"/>.</param>
    /// <returns>An <see cref="IFileName"/>.</returns>
    public static IFileName GetFileName(this IFilePath self)
    {
        var path = self.Value;
        // Directory and extension are both dropped, so "a/b/photo.jpg" yields "photo"; names
        // differing only by extension collide.
        var name = Path.GetFileNameWithoutExtension(path);

        return new FileName(name);
    }
}
