/*
 * Defines a plain title and action pair, and a button view model whose visibility and enabled
 * state start true and are exposed as observables. The action constructor wraps the action in an
 * async operation and sets HasAction. The parameterless constructor keeps a no-op operation and
 * leaves HasAction false.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class Button
{
    public string Title { get; set; } = string.Empty;
    public Action Action { get; set; } = () => { };

    public Button(string title, Action action)
    {
        Title = title;
        Action = action;
    }

    public Button()
    {
    }
}

public class ButtonViewModel : IButtonViewModel
{
    public IAsyncOperation Operation { get; set; } = new AsyncOperation(_ => Task.CompletedTask);

    public BehaviorSubject<bool> IsVisible { get; } = new(true);
    public BehaviorSubject<bool> IsEnabled { get; } = new(true);

    public ButtonViewModel()
    {
        HasAction = false;
    }

    public ButtonViewModel(Action action)
    {
        // The lambda has no await, so the action runs synchronously when the operation is invoked,
        // and any exception it throws ends up in the returned task.
        Operation = new AsyncOperation(async _ => action());
        HasAction = true;
    }
    
    public bool HasAction { get; }

    IObservable<bool> IVisible.IsVisible => IsVisible;
    IObservable<bool> IButtonViewModel.IsEnabled => IsEnabled;
}
