/*
 * Holds a label's visibility and title as two observable values, visible and empty at first. Each
 * Current property reads the latest value, and each write pushes the new value to all subscribers
 * of the matching observable.
 */
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class LabelViewModel : ILabelViewModel
{
    /// <summary>
    /// A BehaviorSubject always holds a value, so a new subscriber gets the current state right
    /// away and the Current getters never block.
    /// </summary>
    private readonly BehaviorSubject<bool>   isVisible = new(true);
    private readonly BehaviorSubject<string> title     = new(string.Empty);

    public IObservable<bool> IsVisible => isVisible;

    public IObservable<string> Title => title;

    public bool CurrentIsVisible
    {
        get => isVisible.Value;
        set => isVisible.OnNext(value);
    }

    public string CurrentTitle
    {
        get => title.Value;
        set => title.OnNext(value);
    }
}
