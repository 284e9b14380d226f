using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Comments;

/// <summary>
/// The popup's content: an optional header above the thread's comments, and the input box unless
/// the thread is read-only. Popups of a case or a poll give their own header or input box.
/// </summary>
public partial class CommentsPopupFragment
{
    /// <summary>
    /// No header by default.
    /// </summary>
    public virtual (View header, Func<RelativeLayoutParameters.IRelativeLayoutWidth, RelativeLayoutParameters> parameters) CreateHeader() => (null, null);

    protected virtual MessageInputWithAttachmentsView CreateInputView(Context context)
    {
        return new MessageInputWithAttachmentsView(context, null);
    }

    partial void CreateContent(PopupLayoutHelper layout)
    {
        var content = new RelativeLayout(Context);

        var recycler = new RecyclerView(Context);
        recycler.SetLayoutManager(new LinearLayoutManager(Context));

        // The header scrolls with the comments, as the first row of the list.
        var (header, parameters) = CreateHeader();
        recycler.SetAdapter(new ConcatAdapter(
            new SimpleViewAdapter(Resource.Id.container_header, header?.WithRelativeFrame(parameters)),
            new CommentThreadAdapter(ViewLifecycleOwner.Lifecycle, ViewModel.Thread)));
        content.AddView(recycler, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        if (!ViewModel.Thread.Readonly)
        {
            var inputView = CreateInputView(Context);
            inputView.AttachTo(content);

            // The input box lies over the list, so the padding keeps the last comment above it.
            recycler.SetPaddingBottom(inputView.MinHeight.Dp().Px);

            inputView.BehaviorFor(ViewModel.InputForm).Apply(Subscriptions);
        }

        layout.SetContent(content);
    }
}
