using System;
using Android.Runtime;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.AnimationListeners;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;
using RecyclerViewAnimators.Animators;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView;

/// <summary>
/// Children of an expanded parent slide down from under it and fade in; children of a collapsing
/// parent (from OnCollapse until the next expand animation ends) slide up under it and fade out.
/// </summary>
public class ExpandRecyclerViewAnimator<TViewHolder> : BaseItemAnimator
    where TViewHolder : class, IExpandChildViewHolder
{
    protected readonly RecyclerView RecyclerView;

    public ExpandRecyclerViewAnimator(RecyclerView recyclerView) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
    {
        RecyclerView = recyclerView;
    }

    /// <summary>
    /// The parent whose children are being removed, while its collapse runs.
    /// </summary>
    protected ExpandInfo Collapsing { get; private set; }

    public void OnCollapse(object sender, ExpandInfo expandInfo) => Collapsing = expandInfo;

    public void OnExpandAnimationEnd(object sender, ExpandInfo expandInfo) => Collapsing = null;

    protected virtual float SlideOf(RecyclerView.ViewHolder holder) => -holder.ItemView.Height;

    protected override void AnimateAddImpl(RecyclerView.ViewHolder holder)
    {
        var view = holder.ItemView;
        var listener = new AddAnimationListener(holder, this, null);
        view.Alpha = 0;
        view.TranslationY = SlideOf(holder);
        view.Animate()
            .TranslationY(0)
            .Alpha(1)
            .SetDuration(AddDuration)
            .WithStartAction(() => listener.OnAnimationStart(view))
            .WithEndAction(() => listener.OnAnimationEnd(view))
            .Start();
    }

    protected override void AnimateRemoveImpl(RecyclerView.ViewHolder holder)
    {
        var view = holder.ItemView;
        var listener = new RemoveAnimationListener(holder, this, null);
        // Only the children of a collapsing parent slide up under it; other removals just fade.
        view.Animate()
            .TranslationY(Collapsing != null ? SlideOf(holder) : 0)
            .Alpha(0)
            .SetDuration(RemoveDuration)
            .WithStartAction(() => listener.OnAnimationStart(view))
            .WithEndAction(() => listener.OnAnimationEnd(view))
            .Start();
    }
}

/// <summary>
/// The case polls' answers only fade in and out, in place.
/// </summary>
public class CasePollsExpandRecyclerViewAnimator<TViewHolder> : ExpandRecyclerViewAnimator<TViewHolder>
    where TViewHolder : class, IExpandChildViewHolder
{
    public CasePollsExpandRecyclerViewAnimator(RecyclerView recyclerView) : base(recyclerView)
    {
    }

    protected override float SlideOf(RecyclerView.ViewHolder holder) => 0;
}
