/*
 * Shows one evidence item as a list row by wrapping the evidence_card layout in a frame. The
 * constructor inflates the card once and hands it to a view holder, and each Update call passes
 * the new model through that same holder.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Adapters.Evidence;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters.FrameLayoutParameters;
using static Nornetix.UI.Droid.Helpers.DevicePointExtensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
public class ArticleListItemView : FrameLayout
{
    private readonly EvidenceViewHolder holder;

    public ArticleListItemView(Context context) : base(context)
    {
        // Inflating with attachToRoot false leaves the card detached, so AddInto below can attach
        // it with parent width and its own height.
        var view = LayoutInflater.From(context).Inflate(Resource.Layout.evidence_card, this, false);
        holder = new EvidenceViewHolder();

        holder.Initialize(view);
        view.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
    }

    public void Update(EvidenceItem model)
    {
        holder.UpdateData(model);
    }
}
