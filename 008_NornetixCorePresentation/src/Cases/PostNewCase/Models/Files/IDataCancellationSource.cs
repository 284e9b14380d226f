/*
 * Wraps a file name and a file path, each as a string Value.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public interface IFileName
{
    string Value { get; }
}

public interface IFilePath
{
    string Value { get; }
}
