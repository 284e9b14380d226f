using System.Reactive.Disposables;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Features.QBank;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    /// <summary>
    /// One question linked to a topic, paged inside TopicFragment; its model comes from the parent
    /// topic's questions by the identifier kept in the arguments. The question shows as the test's
    /// questions do (QuestionViewHolder): its options, the chosen answer and its explanation.
    /// </summary>
    public class TopicQuestionFragment : ParentControlledViewmodelFragment<TopicLinkedQuestionViewModel>, ICommentsPopupHost
    {
        private const string IdentifierKey = "question.identifier";

        private View progress;
        private TextView error;
        private View question;
        private QuestionViewHolder questionHolder;
        private CompositeDisposable questionScope = new CompositeDisposable();

        public static TopicQuestionFragment Create(int identifier)
        {
            var fragment = new TopicQuestionFragment { Arguments = new Bundle() };
            fragment.Arguments.PutInt(IdentifierKey, identifier);
            return fragment;
        }

        protected override TopicLinkedQuestionViewModel GetModelFromParent() =>
            ((TopicFragment)ParentFragment).ViewModel.Questions.QuestionById(Arguments.GetInt(IdentifierKey));

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_topic_question, container, false);
            progress = view.FindViewById(Resource.Id.progress);
            error = view.FindViewById<TextView>(Resource.Id.error);
            question = view.FindViewById(Resource.Id.question);
            questionHolder = new QuestionViewHolder(question, this);
            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
            Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded).WhenSourceChanges(Show));
        }

        public override void OnStop()
        {
            Bindings.Clear();
            questionScope.Dispose();
            base.OnStop();
        }

        public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.GetQuestion().CommentsPopup;

        public void OnClose(CommentsPopupFragment fragment) => ChildFragmentManager.BeginTransaction().Remove(fragment).Commit();

        /// <summary>
        /// Until the question is loaded only the progress shows; then either the access error or
        /// the question, bound while the fragment is started.
        /// </summary>
        private void Show()
        {
            progress.Visibility = ViewModel.IsLoaded ? ViewStates.Gone : ViewStates.Visible;
            if (!ViewModel.IsLoaded)
                return;

            var accessible = ViewModel.Accessible;
            error.Visibility = accessible ? ViewStates.Gone : ViewStates.Visible;
            error.Text = accessible ? null : ViewModel.GetAccessErrorMessage();
            question.Visibility = accessible ? ViewStates.Visible : ViewStates.Gone;
            // A question loaded again is bound afresh, the earlier one let go.
            questionScope.Dispose();
            questionScope = new CompositeDisposable();
            if (accessible && ViewModel.GetQuestion() is { } model)
                questionHolder.Bind(model, questionScope);
        }
    }
}
