using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

/// <inheritdoc />
public class TempFileName : IFileName
{
    /// <inheritdoc />
    public string Value { get; } = Guid.NewGuid().ToString().Replace("-", "");
}
