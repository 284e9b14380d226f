/*
 * Displays one case brief by inflating the case cell layout and letting a view holder fill it. One
 * constructor fills the card at once; the other leaves it blank until Update is called.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using JetBrains.Annotations;
using Nornetix.Core.Data.Cases;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Adapters.Cases;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Cases;

public class CaseCardView : FrameLayout
{
    /// <summary>
    /// Holds references into the inflated layout. Initialize must run before UpdateData or
    /// HideHeader, and both constructors call it first.
    /// </summary>
    private readonly CaseViewHolder vh = new CaseViewHolder();
    private readonly View view;

    public CaseCardView(
        [NotNull] Context context,
        CaseBrief item,
        CompositeDisposable subscriptions) : base(context)
    {
        var layoutId = Resource.Layout.cell_case_item;
        
        // Inflated with attachToRoot false, so this parent supplies the layout params but does not
        // add the view. AddInto then adds it explicitly at full width and its own height.
        view = LayoutInflater.From(context)!.Inflate(layoutId, this, false)!;
        vh.Initialize(view);

        vh.UpdateData(item);

        view.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
    }

    public CaseCardView(
        [NotNull] Context context) : base(context)
    {
        var layoutId = Resource.Layout.cell_case_item;
        
        view = LayoutInflater.From(context)!.Inflate(layoutId, this, false)!;
        vh.Initialize(view);

        view.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
    }

    public void Update(CaseBrief data)
    {
        vh.UpdateData(data);
    }

    public void HideHeader()
    {
        view.FindViewById(Resource.Id.itemHeader)!.Visibility = ViewStates.Gone;
    }
}
