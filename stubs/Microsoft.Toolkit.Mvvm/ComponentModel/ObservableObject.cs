// Stand-in of Microsoft.Toolkit.Mvvm for this project, written from its callers: the old name of
// CommunityToolkit.Mvvm's ObservableObject, which does the work.
namespace Microsoft.Toolkit.Mvvm.ComponentModel;

public abstract class ObservableObject : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
{
}
