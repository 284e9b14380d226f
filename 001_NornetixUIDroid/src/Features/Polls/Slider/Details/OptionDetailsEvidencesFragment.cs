using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Articles.ArticleSetControls;

namespace Nornetix.UI.Droid.Features.Polls.Slider.Details
{
    /// <summary>
    /// The evidence articles of one poll option, under the option's text; a tap on an article opens
    /// it. The articles and the option must be given through SetOption before the view is created.
    /// </summary>
    public class OptionDetailsEvidencesFragment : ReactiveFragment<ArticleSetViewModel>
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

        public override Android.Views.View CreateView()
        {
            list = new ArticleSetView(Context)
            {
                Header = new AppCompatTextView(Context).Set(option?.Option?.Text)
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
