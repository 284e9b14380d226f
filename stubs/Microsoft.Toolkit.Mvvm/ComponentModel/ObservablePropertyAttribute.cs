// Stand-in of Microsoft.Toolkit.Mvvm for this project, written from its callers: marks a field of a
// partial ObservableObject; Microsoft.Toolkit.Mvvm.SourceGenerators writes its notifying property.
namespace Microsoft.Toolkit.Mvvm.ComponentModel;

[AttributeUsage(AttributeTargets.Field)]
public sealed class ObservablePropertyAttribute : Attribute
{
}
