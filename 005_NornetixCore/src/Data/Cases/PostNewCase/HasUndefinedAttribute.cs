namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// Marks an enum whose zero value, Undefined, stands for a value not set yet.
/// </summary>
[AttributeUsage(AttributeTargets.Enum)]
public class HasUndefinedAttribute : Attribute
{
}
