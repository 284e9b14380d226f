/*
 * Layers the full poll details list, ListOfAll, under a loading block that appears while the view
 * model is in progress.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls
{
    public partial class PollQuestionWithAllInfoView : LayeredLayout
    {
        /// <summary>
        /// Both layers get the same view model and the caller's subscriptions, so they follow one
        /// poll under one disposal scope.
        /// </summary>
        public PollQuestionWithAllInfoView(
            Context context,
            PollDetailsViewModel viewModel,
            CompositeDisposable subscriptions) : base(context)
        {
            this.Main = new ListOfAll(context, viewModel, subscriptions);

            this.Additional = new FullScreenBlockWithTitleLoadingView(context)
                .ShowIfInProgress(viewModel, subscriptions);
        }
    }
}
