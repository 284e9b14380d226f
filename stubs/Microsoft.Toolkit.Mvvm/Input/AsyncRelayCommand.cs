// Stand-in of Microsoft.Toolkit.Mvvm for this project, written from its callers: CommunityToolkit's
// AsyncRelayCommand is sealed, so this one wraps it and passes on its events as its own.
using System.ComponentModel;

namespace Microsoft.Toolkit.Mvvm.Input;

/// <summary>
/// Takes a cancelable delegate only together with canExecute, while Microsoft.Toolkit.Mvvm's
/// AsyncRelayCommand also has a constructor that takes one alone.
/// </summary>
public sealed class AsyncRelayCommand : IAsyncRelayCommand
{
    private readonly CommunityToolkit.Mvvm.Input.AsyncRelayCommand command;

    public AsyncRelayCommand(Func<Task> execute)
        : this(new CommunityToolkit.Mvvm.Input.AsyncRelayCommand(execute))
    {
    }

    public AsyncRelayCommand(Func<Task> execute, Func<bool> canExecute)
        : this(new CommunityToolkit.Mvvm.Input.AsyncRelayCommand(execute, canExecute))
    {
    }

    public AsyncRelayCommand(Func<CancellationToken, Task> cancelableExecute, Func<bool> canExecute)
        : this(new CommunityToolkit.Mvvm.Input.AsyncRelayCommand(cancelableExecute, canExecute))
    {
    }

    private AsyncRelayCommand(CommunityToolkit.Mvvm.Input.AsyncRelayCommand command)
    {
        this.command = command;
        command.CanExecuteChanged += (_, e) => CanExecuteChanged?.Invoke(this, e);
        command.PropertyChanged += (_, e) => PropertyChanged?.Invoke(this, e);
    }

    public event EventHandler CanExecuteChanged;

    public event PropertyChangedEventHandler PropertyChanged;

    public Task ExecutionTask => command.ExecutionTask;

    public bool CanBeCanceled => command.CanBeCanceled;

    public bool IsCancellationRequested => command.IsCancellationRequested;

    public bool IsRunning => command.IsRunning;

    public bool CanExecute(object parameter) => command.CanExecute(parameter);

    public void Execute(object parameter) => command.Execute(parameter);

    public Task ExecuteAsync(object parameter) => command.ExecuteAsync(parameter);

    public void Cancel() => command.Cancel();

    public void NotifyCanExecuteChanged() => command.NotifyCanExecuteChanged();
}
