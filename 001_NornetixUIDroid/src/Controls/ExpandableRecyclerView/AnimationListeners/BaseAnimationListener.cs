using System;
using Android.Views;
using RecyclerViewAnimators.Animators;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView.AnimationListeners;

/// <summary>
/// Listener of one holder's add or remove animation: keeps the holder, the animator reporting it
/// and what to run after it.
/// </summary>
public abstract class BaseAnimationListener : Java.Lang.Object
{
    private readonly RecyclerView.ViewHolder viewHolder;

    protected BaseAnimationListener(
        RecyclerView.ViewHolder viewHolder,
        BaseItemAnimator animator,
        Action<RecyclerView.ViewHolder> afterAnimationAction)
    {
        this.viewHolder = viewHolder;
        Animator = animator;
        AfterAnimationAction = afterAnimationAction;
    }

    protected BaseItemAnimator Animator { get; }

    protected Action<RecyclerView.ViewHolder> AfterAnimationAction { get; }

    protected RecyclerView.ViewHolder GetViewHolder() => viewHolder;

    public virtual void OnAnimationStart(View view)
    {
    }

    public virtual void OnAnimationEnd(View view)
    {
    }

    public virtual void OnAnimationCancel(View view)
    {
    }

    /// <summary>
    /// Puts the view back as it stands unanimated, so a reused holder keeps nothing of the run.
    /// </summary>
    protected static void ClearView(View view)
    {
        view.Alpha = 1;
        view.TranslationX = 0;
        view.TranslationY = 0;
        view.ScaleX = 1;
        view.ScaleY = 1;
        view.Rotation = 0;
    }
}
