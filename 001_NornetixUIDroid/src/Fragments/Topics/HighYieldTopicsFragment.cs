/*
 * Shows a specialty's high-yield topics as a list that pages as it scrolls. The host fragment
 * builds a full-screen frame itself, places a collection fragment in it, and hands that fragment
 * the view model's topics collection and a tap action. The host's navigation title comes from the
 * view model. One row layout is inflated per topic, and the view holder fills its title and
 * subtitle.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    /// <summary>
    /// A specialty's high-yield topics, numbered, with their question counts, paged as the list
    /// scrolls; a row opens its topic.
    /// </summary>
    [NavigatableFragment(typeof(HighYieldTopicsViewModel))]
    public class HighYieldTopicsFragment : BaseViewModelFragment2<HighYieldTopicsViewModel>, INavigationItemHost
    {
        /// <summary>
        /// The child list fragment, made once per host instance in OnCreate.
        /// </summary>
        private HighYieldTopicsCollectionFragment content;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The child is set against the content id, which only the frame returned by
            // OnCreateView carries.
            content = ChildFragmentManager.SetFragment<HighYieldTopicsCollectionFragment>(Resource.Id.content);
            // The collection goes in first and then the tap action, both once per host instance.
            content.SetCollection(ViewModel.TopicsCollection);
            content.SetViewModel(ViewModel);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // There is no layout file here: this plain frame fills its parent and carries the id
            // the child was set against.
            return new FrameLayout(Context)
            {
                Id = Resource.Id.content,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            NavigationItem.Title = ViewModel.Title;
        }
    }

    /// <summary>
    /// The high-yield topics' list; a tapped row goes to the view model's ShowTopic.
    /// </summary>
    public class HighYieldTopicsCollectionFragment : InfiniteCollectionFragment<HighYieldTopicItem, HighYieldTopicViewHolder>
    {
        protected override int ItemLayoutId => Resource.Layout.item_qbank_list_row;

        public void SetViewModel(HighYieldTopicsViewModel viewModel)
        {
            // Each tap runs ShowTopic with the tapped item. A later call replaces the action, so
            // only the last view model given receives taps.
            ItemClickAction = item => viewModel.ShowTopic.Execute(item);
        }
    }

    public class HighYieldTopicViewHolder : Java.Lang.Object, IViewHolder<HighYieldTopicItem>
    {
        private TextView title;
        private TextView questions;

        public void Initialize(View view)
        {
            title = view.FindViewById<TextView>(Resource.Id.row_title);
            questions = view.FindViewById<TextView>(Resource.Id.row_subtitle);
        }

        public void UpdateData(HighYieldTopicItem model)
        {
            // The index is shown as stored, with nothing added: Index 3 and Title "Sepsis" read
            // "3. Sepsis".
            title.Text = $"{model.Index}. {model.Title}";
            // The count comes first, then the localized word, so 12 questions read "12 Questions"
            // where the word localizes to itself.
            questions.Text = $"{model.Questions} {Core.Infrastructure.Localization.Localizer.Localize("Questions")}";
        }
    }
}
