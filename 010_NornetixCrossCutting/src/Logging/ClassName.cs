/*
 * Turns a path into its file name without directory or extension, first converting backslashes to
 * the platform separator; a blank path gives an empty string.
 */
namespace Nornetix.CrossCutting.Logging;

public class ClassName
{
    public const char IncorrectDirectorySeparatorChar = '\\';

    public ClassName(string filePath)
    {
        if(string.IsNullOrWhiteSpace(filePath))
        {
            Value = string.Empty;
            return;
        }
        
        Value = Path.GetFileNameWithoutExtension(filePath.Replace(IncorrectDirectorySeparatorChar, Path.DirectorySeparatorChar));
    }

    public string Value {get;}
}
