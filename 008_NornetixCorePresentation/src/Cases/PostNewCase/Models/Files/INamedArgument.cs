/*
 * Name-value pair with an untyped value, used as a named argument.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public interface INamedArgument
{
    string Name { get; }
    object Value { get; }
}
