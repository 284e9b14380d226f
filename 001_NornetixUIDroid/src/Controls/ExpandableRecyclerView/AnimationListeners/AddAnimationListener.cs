/*
 * Reports the progress of an item-add animation to the RecyclerView item animator. On start it
 * signals add-starting; on end it clears the view, signals add-finished, runs the caller's
 * after-animation action and then signals animation-finished. On cancel it runs only the
 * after-animation action.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using RecyclerViewAnimators.Animators;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.AnimationListeners;

public class AddAnimationListener : BaseAnimationListener
{
    public AddAnimationListener(
        RecyclerView.ViewHolder viewHolder,
        BaseItemAnimator animator,
        Action<RecyclerView.ViewHolder> afterAnimationAction)
        : base(viewHolder, animator, afterAnimationAction)
    {
    }

    public override void OnAnimationCancel(View view)
    {
        base.OnAnimationCancel(view);

        // A cancel dispatches no add-finished; only the after-action runs for the holder.
        AfterAnimationAction?.Invoke(GetViewHolder());
    }

    public override void OnAnimationEnd(View view)
    {
        base.OnAnimationEnd(view);

        // Animator is cast to SimpleItemAnimator to reach the add-specific dispatch methods, and
        // the cast throws InvalidCastException if it is not one.
        ClearView(view);
        ((SimpleItemAnimator)Animator).DispatchAddFinished(GetViewHolder());
        AfterAnimationAction?.Invoke(GetViewHolder());
        Animator.DispatchAnimationFinished(GetViewHolder());
    }

    public override void OnAnimationStart(View view)
    {
        base.OnAnimationStart(view);

        ((SimpleItemAnimator)Animator).DispatchAddStarting(GetViewHolder());
    }
}
