namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

/// <inheritdoc />
public record NamedArgument(string Name, object Value) : INamedArgument;
