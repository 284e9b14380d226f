// Stand-in of Microsoft.Toolkit.Mvvm for this project, written from its callers: the old names of
// CommunityToolkit.Mvvm's command interfaces.
namespace Microsoft.Toolkit.Mvvm.Input;

public interface IRelayCommand : CommunityToolkit.Mvvm.Input.IRelayCommand
{
}

public interface IRelayCommand<in T> : IRelayCommand, CommunityToolkit.Mvvm.Input.IRelayCommand<T>
{
}

public interface IAsyncRelayCommand : IRelayCommand, CommunityToolkit.Mvvm.Input.IAsyncRelayCommand
{
}
