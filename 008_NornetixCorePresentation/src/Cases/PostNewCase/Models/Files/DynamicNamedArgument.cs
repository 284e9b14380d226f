/*
 * A named argument whose value comes from a delegate called on every read of Value, not once at
 * construction.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class DynamicNamedArgument : INamedArgument
{
    private readonly Func<object> value;

    public DynamicNamedArgument(string name, Func<object> value)
    {
        this.value = value;
        Name = name;
    }
        
    public string Name { get; }

    public object Value => value();
}
