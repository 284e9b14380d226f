/*
 * Holds a path string, given whole or formed with Path.Combine from a folder and an IFileName.
 */
using System.IO;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class FilePath : IFilePath
{
    public FilePath(string folderPath, IFileName fileName)
    {
        Value = Path.Combine(folderPath, fileName.Value);
    }

    public FilePath(string fullPath)
    {
        Value = fullPath;
    }
        
    public string Value { get; }
}
