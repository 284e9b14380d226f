/*
 * Lays out one complete poll option row. The index badge sits at the left, centred vertically. The
 * content view sits to its right, 32dp tall, with an 8dp gap before it and an 8dp right margin.
 * Both children get the same view model and subscription container, so one disposal by the caller
 * ends updates for the whole row.
 */
using AndroidX.AppCompat.Widget;
using Microsoft.Toolkit.Mvvm.Messaging;
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data.RangeModels;
using Nornetix.CrossCutting.Logging;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;

public class OptionView : RelativeLayout
{
    /// <summary>
    /// Resolved from ObjectFactory each time an OptionView is created.
    /// </summary>
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public OptionView(Context context, OptionDetailsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
    {
        var index = new OptionIndexView(context, viewModel, subscriptions);
        index.AddInto(this, x => x.WidthOfSelf().HeightOfSelf()
            .AtLeftOfParent().CenterVertical());

        // Built after the index view because its layout anchors to the index's right edge.
        var content = new OptionContentView(context, viewModel, subscriptions);
        content.AddInto(this, x => x.WidthOfSelf().Height(32.Dp()).LeftToRightOf(index, 8.Dp())
            .AtTopOfParent().AtRightOfParent(8.Dp()));
    }

}
