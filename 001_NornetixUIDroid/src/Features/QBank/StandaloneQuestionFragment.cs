using Android.OS;
using Android.Views;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.UI.Droid.Controls.PassPeak;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// A question opened by itself, from its link or a listing: loaded when the screen shows, then
    /// shown as the test's questions are (QuestionViewHolder), with its PassPeak panel and comments
    /// pop-up; opening the explanation sends the chosen answer.
    /// </summary>
    [NavigatableFragment(typeof(StandaloneQuestionViewModel))]
    public class StandaloneQuestionFragment : BaseViewModelFragment2<StandaloneQuestionViewModel>, INavigationItemHost, ICommentsPopupHost
    {
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The question scrolls inside a frame that the load's state can cover.
            var frame = new Android.Widget.FrameLayout(Context);
            frame.AddView(inflater.Inflate(Resource.Layout.fragment_question, frame, false));
            return frame;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            new QuestionViewHolder(view, this).Bind(ViewModel, ViewScope);
            Bindings.Add(view.FindViewById<PassPeakPanel>(Resource.Id.question_passpeak).Bind(ViewModel.PassPeak));

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
            ViewModel.Load.ExecuteIfNotRunning();
        }

        public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;

        public void OnClose(CommentsPopupFragment fragment) => ChildFragmentManager.BeginTransaction().Remove(fragment).Commit();
    }
}
