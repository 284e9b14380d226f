using Android.OS;
using Android.Views;
using System;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// A standalone question, opened by its link; the page loads the question when it starts, and
    /// hosts its comments pop-up.
    /// </summary>
    [NavigatableFragment(typeof(QuestionPage))]
    public class QuestionPageFragment : BaseViewModelFragment2<QuestionPage>, ICommentsPopupHost
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_question, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var holder = new QuestionViewHolder(view, this);
            holder.Bind(ViewModel, ViewScope);
            // A forbidden question leaves Question unset and reports the reason in Error.
            ViewModel.ObserveProperty(m => m.Error, false).Subscribe(holder.ShowError).InScopeOf(ViewScope);
        }

        public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;

        public void OnClose(CommentsPopupFragment fragment) => ChildFragmentManager.BeginTransaction().Remove(fragment).Commit();
    }
}
