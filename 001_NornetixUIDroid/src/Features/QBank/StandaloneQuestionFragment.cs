using Android.OS;
using Android.Views;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// A question opened by itself, from its link or a listing: loaded when the screen shows, then
    /// shown as the test's questions are (QuestionViewHolder); opening the explanation sends the
    /// chosen answer.
    /// </summary>
    [NavigatableFragment(typeof(StandaloneQuestionViewModel))]
    public class StandaloneQuestionFragment : BaseViewModelFragment2<StandaloneQuestionViewModel>, INavigationItemHost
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
            new QuestionViewHolder(view).Bind(ViewModel, ViewScope);

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
            ViewModel.Load.ExecuteIfNotRunning();
        }
    }
}
