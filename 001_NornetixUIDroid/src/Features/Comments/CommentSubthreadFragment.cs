/*
 * Builds a comment subthread screen in code: a vertical list shows the view model's thread, and an
 * input bar for new messages is added only when the thread is not read-only. The list and optional
 * input share one RelativeLayout, which becomes the fragment's view.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.Comments;

[NavigatableFragment(typeof(CommentSubthreadViewModel), HostInActivity = true)]
[KeepModelAlive]
public class CommentSubthreadFragment : BaseViewModelFragment2<CommentSubthreadViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var recycler = new RecyclerView(Context!);
        recycler.SetLayoutManager(new LinearLayoutManager(Context));

        // The adapter gets the view's lifecycle rather than the fragment's, so its work follows
        // the view's creation and destruction.
        recycler.SetAdapter(new CommentThreadAdapter(ViewLifecycleOwner.Lifecycle, ViewModel!.Thread));

        var layout = new RelativeLayout(Context!);
        layout.AddView(recycler, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        if (!ViewModel.Thread.Readonly)
        {
            var inputView = new MessageInputWithAttachmentsView(Context, null);
            inputView.AttachTo(layout);

            // Reserves bottom space equal to the input's minimum height so the end of the list can
            // scroll out from under the input.
            recycler.SetPaddingBottom(inputView.MinHeight);

            // Binds the input to the view model's form, with the binding kept in the fragment's
            // subscriptions.
            inputView.BehaviorFor(ViewModel.InputForm).Apply(Subscriptions);
        }
        return layout;
    }
}
