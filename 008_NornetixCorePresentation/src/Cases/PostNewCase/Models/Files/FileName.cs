/*
 * Wraps a file name string, exposed unchanged through Value.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class FileName : IFileName
{
    public FileName(string name)
    {
        Value = name;
    }
        
    public string Value { get; }
}
