/*
 * A button view model made of four parts: text, visibility, enabled state and execution. Two
 * constructors build them from a title and an async or sync action, using an ExecuteWhenEnabled
 * wrapper that also serves as the enabled state. The third takes ready-made parts, and every part
 * can be replaced later through its setter.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class TextButtonViewModelV2 : ITextButtonViewModelV2
{
    /// <summary>
    ///     Asynchronous delegate.
    /// </summary>
    public TextButtonViewModelV2(string               title,
                                 IAsyncMethod? action     = null,
                                 bool              isEnabled  = true,
                                 bool              isVisible  = true)
    {
        // The async-method constructor. A null action gives a button that runs nothing, yet it can
        // still be enabled and disabled.
        Title = new MutableText { Text = title };

        Visibility = new Visibility { IsVisible = isVisible };

        // The cancellation token is passed on to the action, so cancelling it can stop the work.
        Execution = new ExecuteWhenEnabled(async ct =>
                                           {
                                               if(action is not null)
                                                   await action.InvokeAsync(ct);
                                           })
                       { IsEnabled = isEnabled }.As(out ExecuteWhenEnabled  enabled);

        // Enability gets the ExecuteWhenEnabled value that As writes to its out variable, the same
        // wrapper whose IsEnabled was just set.
        Enability = enabled;
    }

    /// <summary>
    ///     Synchronous delegate.
    /// </summary>
    public TextButtonViewModelV2(string title,
                                 Action action,
                                 bool  isEnabled  = true,
                                 bool  isVisible  = true)
    {
        Title = new MutableText { Text = title };

        Visibility = new Visibility { IsVisible = isVisible };

        // The sync action runs inside an async lambda that ignores the token, so cancelling does
        // not stop it. A null action is skipped.
        Execution = new ExecuteWhenEnabled(async ct => action?.Invoke())
                       { IsEnabled = isEnabled }.As(out ExecuteWhenEnabled  enabled);

        Enability = enabled;
    }

    /// <summary>
    /// The parts are used as passed in. Nothing links the given enability to the given execution
    /// unless the caller does.
    /// </summary>
    public TextButtonViewModelV2(IText        title,
                                 IEnability   enability,
                                 IVisibility  visibility,
                                 IExecution   execution)
    {
        Title = title;

        Enability = enability;

        Visibility = visibility;

        Execution = execution;
    }

    public IText       Title      { get; set; }
    public IEnability  Enability  { get; set; }
    public IVisibility Visibility { get; set; }
    public IExecution  Execution  { get; set; }
}
