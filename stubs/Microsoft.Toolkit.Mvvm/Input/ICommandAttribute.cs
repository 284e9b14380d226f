// Stand-in of Microsoft.Toolkit.Mvvm for this project, written from its callers: marks a method of a
// partial class; Microsoft.Toolkit.Mvvm.SourceGenerators writes its <Name>Command property.
namespace Microsoft.Toolkit.Mvvm.Input;

[AttributeUsage(AttributeTargets.Method)]
public sealed class ICommandAttribute : Attribute
{
}
