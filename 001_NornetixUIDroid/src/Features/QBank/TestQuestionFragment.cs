using System;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Controls.PassPeak;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// One question page of a test run; its view model is the run's question at the page's
    /// position, taken from the parent fragment that shows the run. Beside the question
    /// (QuestionViewHolder), the page shows its toolbar's parts (the time left, the topic links and
    /// the tag, each while the toolbar shows it) and the PassPeak panel, and hosts the question's
    /// comments pop-up.
    /// </summary>
    public class TestQuestionFragment : BaseViewModelFragment<TestQuestionViewModel>, ICommentsPopupHost
    {
        private const string PositionKey = "position";

        /// <summary>
        /// The position travels in the arguments, so it survives the fragment's recreation.
        /// </summary>
        public static TestQuestionFragment Create(int position)
        {
            var fragment = new TestQuestionFragment();
            var arguments = new Bundle();
            arguments.PutInt(PositionKey, position);
            fragment.Arguments = arguments;
            return fragment;
        }

        public int Position => Arguments?.GetInt(PositionKey) ?? 0;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel = (ParentFragment as IViewModelHost<TestRunViewModel>)?.ViewModel.QuestionAt(Position);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_question, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            new QuestionViewHolder(view, this).Bind(ViewModel, ViewScope);
            BindToolbar(view);
        }

        public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;

        public void OnClose(CommentsPopupFragment fragment) => ChildFragmentManager.BeginTransaction().Remove(fragment).Commit();

        #region Toolbar and PassPeak

        /// <summary>
        /// The time left, the question's topic links and the tag show as the test question's
        /// toolbar says; the PassPeak panel follows its model.
        /// </summary>
        private void BindToolbar(View view)
        {
            var timeLeft = view.FindViewById<TextView>(Resource.Id.question_time_left);
            var topicLinks = view.FindViewById<TextView>(Resource.Id.question_topic_links);
            var tagged = view.FindViewById(Resource.Id.question_tagged);
            var question = ViewModel.Question;
            topicLinks.Text = question?.Topic == null ? null : $"{question.Speciality?.Title} \u203A {question.Topic.Title}";
            topicLinks.Click += (_, _) => ViewModel.ViewTopic.Execute(null);

            ViewModel.Toolbar.ObserveProperty(m => m.TimeLeftVisible)
                .Subscribe(visible => timeLeft.Visibility = visible && ViewModel.Timer != null ? ViewStates.Visible : ViewStates.Gone)
                .InScopeOf(ViewScope);
            ViewModel.Toolbar.ObserveProperty(m => m.TopicLinksVisible)
                .Subscribe(visible => topicLinks.Visibility = visible && question?.Topic != null ? ViewStates.Visible : ViewStates.Gone)
                .InScopeOf(ViewScope);
            ViewModel.Toolbar.ObserveProperty(m => m.TagCheckboxVisible)
                .Subscribe(visible => tagged.Visibility = visible ? ViewStates.Visible : ViewStates.Gone)
                .InScopeOf(ViewScope);
            if (ViewModel.Timer is { } timer)
            {
                Observable.FromEvent<TimeSpan>(h => timer.Tick += h, h => timer.Tick -= h)
                    .Subscribe(left => Activity?.RunOnUiThread(() => timeLeft.Text = GetString(Resource.String.question_time_left, left.ToString(@"hh\:mm\:ss"))))
                    .InScopeOf(ViewScope);
            }

            var binding = view.FindViewById<PassPeakPanel>(Resource.Id.question_passpeak).Bind(ViewModel.PassPeak);
            ViewScope.Add(System.Reactive.Disposables.Disposable.Create(binding.Detach));
        }

        #endregion
    }
}
