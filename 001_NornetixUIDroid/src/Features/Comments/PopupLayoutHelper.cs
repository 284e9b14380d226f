/*
 * Finds a popup's header, title, close button and content container once from an already inflated
 * view, so callers can set the title, handle closing and swap content.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Extensions;
using View = Android.Views.View;

namespace Nornetix.UI.Droid.Features.Comments;

public class PopupLayoutHelper
{
    public PopupLayoutHelper(View view)
    {
        View        = view;
        Header      = view.FindViewById<ConstraintLayout>(Resource.Id.container_header);
        Content     = view.FindViewById<FrameLayout>(Resource.Id.container_details);
        // The title and close button are searched inside the header only, so they must be children
        // of the header container.
        TitleLabel  = Header.FindViewById<TextView>(Resource.Id.label_title);
        CloseButton = Header.FindViewById<LinearLayout>(Resource.Id.button_close);
    }

    public View View { get; }

    public ConstraintLayout Header { get; }

    public TextView TitleLabel { get; }

    public LinearLayout CloseButton { get; }

    public FrameLayout Content { get; }

    public void SetContent(View view)
    {
        // Clearing first makes each call replace the earlier content rather than stack views, and
        // the new view fills the container.
        Content.RemoveAllViews();
        Content.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
    }
}
