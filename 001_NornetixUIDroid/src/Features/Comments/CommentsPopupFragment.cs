using System;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Comments;

/// <summary>
/// A popup over its host showing a comment thread: the title follows the comment count, the close
/// button hands back to the host. The model is the host's (ICommentsPopupHost, the parent fragment
/// or else the activity). The thread list, the header and the input box are added by
/// CreateContent (CommentsPopupFragment.Thread.cs).
/// </summary>
public partial class CommentsPopupFragment : BaseViewModelFragment2<CommentsPopupViewModel>
{
    public override CommentsPopupViewModel GetModelInstance() => GetHost().GetPopupModelFor(this);

    protected ICommentsPopupHost GetHost()
    {
        if ((ParentFragment as ICommentsPopupHost ?? Activity as ICommentsPopupHost) is not { } host)
            throw new InvalidOperationException($"Hosting fragment or activity must implement ICommentsPopupHost. Fragment: {ParentFragment?.GetType()}, activity: {Activity?.GetType()}");

        return host;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var layout = new PopupLayoutHelper(inflater.Inflate(Resource.Layout.fragment_comments_popup, container, false));

        ViewModel.ObserveProperty(m => m.Title)
            .Subscribe(title => layout.TitleLabel.Text = title)
            .InScopeOf(Subscriptions);

        Observable.FromEventPattern(h => layout.CloseButton.Click += h, h => layout.CloseButton.Click -= h)
            .Subscribe(_ => Close())
            .InScopeOf(Subscriptions);

        CreateContent(layout);

        return layout.View;
    }

    partial void CreateContent(PopupLayoutHelper layout);

    protected virtual void Close()
    {
        ViewModel.Close?.Execute(null);
        GetHost().OnClose(this);
    }
}
