/*
 * Base for view holders that bind a view model to their view through reactive subscriptions. Each
 * holder keeps its bindings in its own composite, which is registered inside the shared composite
 * passed in, so disposing the shared one ends them all. Set(TVm) and OnRecycle empty that
 * composite before rebinding or reuse, and subclasses do the binding in the abstract Set overload.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Framework.Recycling;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;

public abstract class ReactiveTableViewCell<TVm, TView> : RecyclerView.ViewHolder, ITableViewCellWithViewModel<TVm>, IRecycledObserver
    where TView : View
{
    protected CompositeDisposable Subscriptions;
    private readonly CompositeDisposable dataSubscriptions;

    protected ReactiveTableViewCell(TView view, CompositeDisposable globalSubscriptions) : base(view)
    {
        NumberOfSubscriptions++;
        Subscriptions = globalSubscriptions;
        dataSubscriptions = new CompositeDisposable();
        Subscriptions.Add(dataSubscriptions);
        
        CurrentLogger.Instance.DebugOnly(() => $"Number of existing subscriptions is {NumberOfSubscriptions}");
    }

    /// <summary>
    /// The property is static in a generic class, so each TVm/TView pair keeps its own count,
    /// raised by every construction.
    /// </summary>
    public static int NumberOfSubscriptions { get; private set; }

    public RecyclerView.ViewHolder Self => this;

    protected abstract void Set(TView view, TVm vm, CompositeDisposable subscriptions);

    public void Set(TVm vm)
    {
        dataSubscriptions.Clear();
        Set(ItemView.CastTo<TView>(), vm, dataSubscriptions);
    }

    public virtual void OnRecycle()
    {
        dataSubscriptions.Clear();
    }
}
