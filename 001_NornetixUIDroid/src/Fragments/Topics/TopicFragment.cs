using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Adapters.Topics;
using Nornetix.UI.Droid.Controls.PassPeak;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Widget;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    /// <summary>
    /// One topic of a bundle: its title, the load state of LoadTopic and its linked questions, one
    /// page each.
    /// </summary>
    [NavigatableFragment(typeof(TopicViewModel))]
    public class TopicFragment : BaseViewModelFragment2<TopicViewModel>, INavigationItemHost
    {
        private TextView title;
        private ViewPager2 questions;
        private QuestionPagerAdapter adapter;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public static TopicFragment New(TopicViewModel.Params parameters)
        {
            var fragment = new TopicFragment();
            fragment.SetParameters(parameters);
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_topic, container, false);
            title = view.FindViewById<TextView>(Resource.Id.title);
            questions = view.FindViewById<ViewPager2>(Resource.Id.questions);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            adapter = new QuestionPagerAdapter(this, ViewModel.Questions);
            questions.Adapter = adapter;
            // The pager follows the questions model's index and tells it the page the user swipes to.
            questions.RegisterOnPageChangeCallback(new OnPageChangeCallback
            {
                PageSelected = position => ViewModel.Questions.Index = position
            });

            ViewModel.Questions.Loaded += OnQuestionsChanged;
            ViewModel.Questions.Updated += OnQuestionsChanged;

            Bindings.Add(this.SetBinding(() => ViewModel.LoadTopic.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.LoadTopic)));
            // The load sets Topic, which tells of no change: the title shows, and the topic's
            // questions load, once the load has ended.
            Bindings.Add(this.SetBinding(() => ViewModel.LoadTopic.State)
                .WhenSourceChanges(() =>
                {
                    title.Text = ViewModel.Topic?.Title;
                    NavigationItem.Title = ViewModel.Topic?.Title;
                    if (ViewModel.Topic != null)
                        ViewModel.Questions.Load.ExecuteIfNotRunning();
                }));
            Bindings.Add(this.SetBinding(() => ViewModel.Questions.Index)
                .WhenSourceChanges(() =>
                {
                    if (ViewModel.Questions.Index >= 0 && questions.CurrentItem != ViewModel.Questions.Index)
                        questions.SetCurrentItem(ViewModel.Questions.Index, false);
                }));

            BindPassPeak(view);

            // The topic loads once its page shows.
            ViewModel.LoadTopic.ExecuteIfNotRunning();
        }

        #region PassPeak

        /// <summary>
        /// The topic's PassPeak panel (its content's mastery), as its model shows it.
        /// </summary>
        private void BindPassPeak(View view) =>
            Bindings.Add(view.FindViewById<PassPeakPanel>(Resource.Id.topic_passpeak).Bind(ViewModel.PassPeak));

        #endregion

        public override void OnDestroyView()
        {
            ViewModel.Questions.Loaded -= OnQuestionsChanged;
            ViewModel.Questions.Updated -= OnQuestionsChanged;
            base.OnDestroyView();
        }

        private void OnQuestionsChanged(object sender, System.EventArgs e) => adapter.NotifyDataSetChanged();
    }
}
