/*
 * Builds the editable list of custom polls with an add button below it, stacked vertically 16 dp
 * apart. The first item is a stack bound to viewModel.CustomPolls. Each poll in it is drawn as a
 * separator line, a PollFormView and 8 dp of space. The button calls AddPoll on each click. All
 * subscriptions go into the caller's CompositeDisposable, so disposing it ends both the list
 * binding and the click handling.
 */
using System;
using System.Reactive.Disposables;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using static Nornetix.UI.Droid.Helpers.DevicePointExtensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
public class EditablePollCollectionView : VerticalStackView
{
    public EditablePollCollectionView(Android.Content.Context context, PollsViewModel viewModel,
        CompositeDisposable subscriptions) : base(context)
    {
        this.Spacing = 16.Dp();
        this.Items = [

            LinearLayoutExtensions.BindWith(new VerticalStackView(context),
            (poll, s) => new VerticalStackView(context)
            {
                Spacing = 8.Dp(),
                Items =
                [
                    new View(context)
                    .ApplyStyle(ViewStyle.Separator)
                    .WithHeight(1.Dp()),
                    new PollFormView(context, poll, s),
                    8.Dp().OfSpace(context)
                ]
            }, viewModel.CustomPolls, subscriptions),

            new AppCompatButton(context).Make(x =>
            {
                x.ApplyStyle(ButtonStyle.Link);
                x.Text = Localizer.Localize("+ Add custom poll");
                // The click subscription lives as long as the shared subscriptions, not as long as
                // this view.
                x.ObserveClick()
                .Subscribe(_ => viewModel.AddPoll())
                .InScopeOf(subscriptions);
            }),
            64.Dp().OfSpace(context)
        ];
    }
}
