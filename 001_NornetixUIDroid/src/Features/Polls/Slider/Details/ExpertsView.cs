/*
 * Builds the experts card: a header box, then a loadable container that shows either a full-screen
 * block loader or the stack of expert rows. BehaviorFor drives the container's loading from the
 * view model and keeps the rows bound to its Authors. It creates one ExpertRowView per author and
 * gives each the same subscription scope. Each row subscribes to its own clicks inside that scope,
 * so click handling ends when the scope is disposed.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Polls.Controls;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Features.Polls.Slider.Details
{
    /// <summary>
    /// Vertical card with an "Experts" header, a loader while the experts load, and one row per
    /// expert: number, flag, name and location; a tap on a row opens the expert's profile.
    /// </summary>
    public class ExpertsView : VerticalStackView, IBindable<ExpertsView, ExpertsViewModel>
    {
        private readonly LoadableContentView loadingContainer;
        private readonly VerticalStackView rows;

        public ExpertsView(Context? context = null) : base(CurrentContext.SelfOrCurrent(context))
        {
            Items = new View[]
            {
                new HeaderBoxView(Context)
                {
                    Item = new AppCompatTextView(Context).Set("Experts").ApplyStyle(HeaderStyle.Default.Title)
                }.ApplyStyle(HeaderStyle.Default.Background),
                new LoadableContentView(Context, new FullScreenBlockLoadingView(Context), new VerticalStackView(Context).As(out rows))
                    .As(out loadingContainer)
            };
        }

        public BehaviorSet<ExpertsViewModel, ExpertsView> BehaviorFor(ExpertsViewModel viewModel)
        {
            return new BehaviorSet<ExpertsViewModel, ExpertsView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // The view model itself is the source of the container's loading state.
                    v.loadingContainer.BehaviorFor(vm).Apply(s);
                    // Rows are built per author by the factory passed in here. Each row gets the
                    // scope, so its subscriptions are released together with the binding.
                    v.rows.BindWith<VerticalStackView, ExpertsViewModel.ExpertViewModel>((expert, scope) => new ExpertRowView(v.Context, expert, scope), vm.Authors, s);
                });
        }

        /// <summary>
        /// One expert: number, flag, name and location in a row.
        /// </summary>
        public class ExpertRowView : HorizontalStackView
        {
            public ExpertRowView(Context context, ExpertsViewModel.ExpertViewModel expert, System.Reactive.Disposables.CompositeDisposable subscriptions) : base(context)
            {
                Spacing = 8.Dp();
                Items = new View[]
                {
                    new AppCompatTextView(Context).Set(expert.Index.ToString()),
                    new CountryFlagView(Context) { CountryCode = expert.CountryCode },
                    new VerticalStackView(Context)
                    {
                        Items = new View[]
                        {
                            new AppCompatTextView(Context).Set(expert.Name),
                            new AppCompatTextView(Context).Set(expert.Location)
                        }
                    }
                };

                // The tap subscription lives in the scope passed in, not in the row, so disposing
                // that scope stops navigation from this row.
                this.ObserveClick().Subscribe(_ => expert.NavigateToUserProfile()).InScopeOf(subscriptions);
            }
        }
    }
}
