/*
 * Reports the progress of an item-remove animation to the RecyclerView item animator. On start it
 * signals remove-starting; on end it clears the view, signals remove-finished, runs the caller's
 * after-animation action and then notifies the animator's finished listeners. On cancel it runs
 * only the after-animation action.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using RecyclerViewAnimators.Animators;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.AnimationListeners;

public class RemoveAnimationListener : BaseAnimationListener
{
    public RemoveAnimationListener(
        RecyclerView.ViewHolder viewHolder,
        BaseItemAnimator animator,
        Action<RecyclerView.ViewHolder> afterAnimationAction)
        : base(viewHolder, animator, afterAnimationAction)
    {
    }

    public override void OnAnimationEnd(View view)
    {
        base.OnAnimationEnd(view);

        ClearView(view);
        ((SimpleItemAnimator)Animator).DispatchRemoveFinished(GetViewHolder());
        AfterAnimationAction?.Invoke(GetViewHolder());
        // This overload takes no holder and notifies the animator's registered finished listeners
        // as a whole.
        Animator.DispatchAnimationsFinished();
    }

    public override void OnAnimationStart(View view)
    {
        base.OnAnimationStart(view);

        ((SimpleItemAnimator)Animator).DispatchRemoveStarting(GetViewHolder());
    }

    public override void OnAnimationCancel(View view)
    {
        base.OnAnimationCancel(view);

        AfterAnimationAction?.Invoke(GetViewHolder());
    }
}
