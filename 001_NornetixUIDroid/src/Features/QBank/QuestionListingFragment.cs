/*
 * Shows the view model's Questions in a child QuestionsCollectionFragment, hosted in a full-size
 * FrameLayout. OnCreate places the child in the container with id content and hands it both the
 * collection and the view model. The view model's ShowQuestion becomes the row tap action.
 * QuestionListItemViewHolder fills each row's title and subtitle from a QuestionListItem.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.QBank;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// A paged list of questions (daily or scheduled ones): code, specialty and topic, and the last
    /// repetition; a row opens its question by itself.
    /// </summary>
    [NavigatableFragment(typeof(QuestionListingViewModel))]
    public class QuestionListingFragment : BaseViewModelFragment2<QuestionListingViewModel>, INavigationItemHost
    {
        private QuestionsCollectionFragment content;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The FrameLayout returned by OnCreateView carries this same id, and that is the
            // container the child is placed into.
            content = ChildFragmentManager.SetFragment<QuestionsCollectionFragment>(Resource.Id.content);
            content.SetCollection(ViewModel.Questions);
            content.SetViewModel(ViewModel);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The container is built in code rather than inflated, and matches its parent in both
            // dimensions.
            return new FrameLayout(Context)
            {
                Id = Resource.Id.content,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
        }
    }

    /// <summary>
    /// The questions' list; a tapped row goes to the view model's ShowQuestion.
    /// </summary>
    public class QuestionsCollectionFragment : InfiniteCollectionFragment<QuestionListItem, QuestionListItemViewHolder>
    {
        protected override int ItemLayoutId => Resource.Layout.item_qbank_list_row;

        public void SetViewModel(QuestionListingViewModel viewModel)
        {
            // Only the tap action comes from the view model; the rows themselves come from
            // SetCollection.
            ItemClickAction = viewModel.ShowQuestion;
        }
    }

    public class QuestionListItemViewHolder : Java.Lang.Object, IViewHolder<QuestionListItem>
    {
        private TextView title;
        private TextView details;

        /// <summary>
        /// Looks up the row's two text views once, so UpdateData can fill them for each item.
        /// </summary>
        public void Initialize(View view)
        {
            title = view.FindViewById<TextView>(Resource.Id.row_title);
            details = view.FindViewById<TextView>(Resource.Id.row_subtitle);
        }

        public void UpdateData(QuestionListItem model)
        {
            // A null topic or specialty leaves an empty part, and Trim drops the spare space. For
            // example, code "Q12" with no topic shows just "Q12".
            title.Text = $"{model.Code} {model.Topic?.Title}".Trim();
            details.Text = $"{model.Specialty?.Title} {model.LastRepetitionDate}".Trim();
        }
    }
}
