// Stand-in of Microsoft.Toolkit.Mvvm for this project, written from its callers: CommunityToolkit's
// RelayCommand is sealed, so this one wraps it.
namespace Microsoft.Toolkit.Mvvm.Input;

/// <summary>
/// Only the non-generic command takes a canExecute, while Microsoft.Toolkit.Mvvm's
/// RelayCommand&lt;T&gt; also has a constructor with a Predicate&lt;T&gt;, which
/// RelayCommand&lt;T&gt; here lacks.
/// </summary>
public sealed class RelayCommand : IRelayCommand
{
    private readonly CommunityToolkit.Mvvm.Input.RelayCommand command;

    public RelayCommand(Action execute)
        : this(new CommunityToolkit.Mvvm.Input.RelayCommand(execute))
    {
    }

    public RelayCommand(Action execute, Func<bool> canExecute)
        : this(new CommunityToolkit.Mvvm.Input.RelayCommand(execute, canExecute))
    {
    }

    private RelayCommand(CommunityToolkit.Mvvm.Input.RelayCommand command)
    {
        this.command = command;
        command.CanExecuteChanged += (_, e) => CanExecuteChanged?.Invoke(this, e);
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter) => command.CanExecute(parameter);

    public void Execute(object parameter) => command.Execute(parameter);

    public void NotifyCanExecuteChanged() => command.NotifyCanExecuteChanged();
}

public sealed class RelayCommand<T> : IRelayCommand<T>
{
    private readonly CommunityToolkit.Mvvm.Input.RelayCommand<T> command;

    public RelayCommand(Action<T> execute)
    {
        command = new CommunityToolkit.Mvvm.Input.RelayCommand<T>(execute);
        command.CanExecuteChanged += (_, e) => CanExecuteChanged?.Invoke(this, e);
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(T parameter) => command.CanExecute(parameter);

    public bool CanExecute(object parameter) => command.CanExecute(parameter);

    public void Execute(T parameter) => command.Execute(parameter);

    public void Execute(object parameter) => command.Execute(parameter);

    public void NotifyCanExecuteChanged() => command.NotifyCanExecuteChanged();
}
