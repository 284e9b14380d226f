using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Articles.ArticleSetControls;
using Nornetix.UI.Droid.Fragments.Topics;

namespace Nornetix.UI.Droid.Features.Polls.Slider.Details
{
    /// <summary>
    /// The evidence articles of one poll option, under the option's text, the articles' order
    /// (RadioGroupSortModeBehavior), their filter (BreakdownFilterDialogFragment, where the set has a
    /// breakdown) and the footprint's legend (where it has one); a tap on an article opens it. The
    /// articles and the option must be given through SetOption before the view is created.
    /// </summary>
    public class OptionDetailsEvidencesFragment : ReactiveFragment<ArticleSetViewModel>, BreakdownFilterDialogFragment.IFilterHost
    {
        private ArticleSetViewModel articles;
        private PollOptionViewModel option;
        private ArticleSetView list;

        public void SetOption(ArticleSetViewModel articles, PollOptionViewModel option)
        {
            this.articles = articles;
            this.option = option;
        }

        public override ArticleSetViewModel GetModelInstance() => articles;

        public BreakdownFilter Filter => ViewModel.BreakdownFilter;

        public override Android.Views.View CreateView()
        {
            var header = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            header.AddView(new AppCompatTextView(Context).Set(option?.Option?.Text));
            header.AddView(new RadioGroup(Context) { Orientation = Orientation.Horizontal }
                .Behavior(ViewModel, Subscriptions, new RadioGroupSortModeBehavior()));
            if (ViewModel.HasBreakdown)
            {
                var filter = new AppCompatButton(Context).Set(Core.Infrastructure.Localization.Localizer.Localize("Filter"));
                filter.Click += (_, _) => new BreakdownFilterDialogFragment().Show(ChildFragmentManager, nameof(BreakdownFilterDialogFragment));
                header.AddView(filter);
            }

            if (ViewModel.HasFootrpint)
            {
                header.AddView(new FootprintLegendView(Context));
            }

            list = new ArticleSetView(Context)
            {
                Header = header
            };

            return list.BehaviorFor(ViewModel.Articles).Apply(Subscriptions);
        }

        public override void OnDestroyView()
        {
            // Unhooks the adapter from the articles' collection.
            list?.Destroy();
            base.OnDestroyView();
        }
    }
}
