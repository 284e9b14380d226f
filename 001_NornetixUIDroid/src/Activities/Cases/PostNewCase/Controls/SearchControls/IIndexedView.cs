using System.Reactive.Subjects;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

/// <summary>
/// A list's item view that knows its place in the list.
/// </summary>
public interface IIndexedView
{
    ReplaySubject<int> CurrentIndex { get; }
}
