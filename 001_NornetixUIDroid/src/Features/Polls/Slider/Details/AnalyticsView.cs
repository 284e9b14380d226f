/*
 * Stacks a countries view above an experts view, with 16 dp between them, and binds both from one
 * poll option. BehaviorFor returns a set that, when applied, applies each child's behavior to the
 * same scope. As a result, the children's subscriptions end together with the parent's.
 */
using Android.Content;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Polls.Slider.Details
{
    /// <summary>
    /// The analytics of one poll option: the map of its voters' countries, then its experts.
    /// </summary>
    public class AnalyticsView : VerticalStackView, IBindable<AnalyticsView, PollOptionViewModel>
    {
        private readonly CountriesView countries;
        private readonly ExpertsView experts;

        public AnalyticsView(Context? context = null) : base(CurrentContext.SelfOrCurrent(context))
        {
            Spacing = 16.Dp();
            countries = new CountriesView(Context);
            experts = new ExpertsView(Context);
            Items = new View[] { countries, experts };
        }

        public BehaviorSet<PollOptionViewModel, AnalyticsView> BehaviorFor(PollOptionViewModel viewModel)
        {
            return new BehaviorSet<PollOptionViewModel, AnalyticsView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // Each child receives its own part of the option's view model.
                    v.countries.BehaviorFor(vm.Countries).Apply(s);
                    v.experts.BehaviorFor(vm.Experts).Apply(s);
                });
        }
    }
}
