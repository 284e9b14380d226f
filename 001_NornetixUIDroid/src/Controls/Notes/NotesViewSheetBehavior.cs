using System;
using Android.Animation;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.CoordinatorLayout.Widget;
using Java.Lang;
using Math = System.Math;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Controls.Notes;

/// <summary>
/// A "swipe to dismiss" whose dismiss direction is set as right.
/// </summary>
public class NotesViewSheetBehavior : CoordinatorLayout.Behavior
{
    /// <summary>
    /// Weak so the behavior never keeps a detached view alive; the first laid-out child is captured
    /// and later children are ignored.
    /// </summary>
    private WeakReference<View> viewRef;

    private float initialX;
    private float initialY;
    private float initialOffset;
    private int pointerId;

    private float touchSlop;
    private int maxVelocity;
    private int minVelocity;

    /// <summary>
    /// Starts at Hidden (enum value 0), so touches are ignored until Expand or a settle to Expanded
    /// runs.
    /// </summary>
    private State state;

    /// <summary>
    /// An event when state is changed.
    /// </summary>
    public event EventHandler StateChanged;
    private VelocityTracker velocityTracker;
    private OverScroller scroller;
    private State targetState;
    private Runnable scrollingRunnable;

    /// <summary>
    /// All settle animations should be at maximum 600 Ms
    /// </summary>
    private static class SettleDurationCalculator
    {
        /// <summary>
        /// App-bound magic number. We should control animation duration restricted to this constant.
        /// </summary>
        public const int BaseSettleDuration = 256;

        /// <summary>
        /// App-bound magic number. We should control animation duration restricted to this constant.
        /// </summary>
        public const int MaxSettleDuration = 600;

        /// <summary>
        /// Gets interpolator for the animation.
        /// </summary>
        /// <returns>A time interpolator for animation.</returns>
        public static IInterpolator GetInterpolator()
        {
            return new Interpolator();
        }

        /// <summary>
        /// Compute duration of the animation.
        /// </summary>
        /// <param name="request">Animation parameters.</param>
        /// <returns>Duration in milliscenonds.</returns>
        public static int ComputeSettleDuration(SettleDurationRequest request)
        {
            // Repack values to not to corrupt initial values.
            var xVel = request.XVel;
            var yVel = request.YVel;
            var deltaX = request.DeltaX;
            var deltaY = request.DeltaY;
            // Velocities below the fling minimum become zero, which switches the axis to
            // distance-based timing and distance-based weighting.
            xVel = ClampMag(xVel, request.MinVelocity, request.MaxVelocity);
            yVel = ClampMag(yVel, request.MinVelocity, request.MaxVelocity);
            var absDeltaX = Math.Abs(deltaX);
            var absDeltaY = Math.Abs(deltaY);
            var absXVel = Math.Abs(xVel);
            var absYVel = Math.Abs(yVel);
            var xyVelSum = absXVel + absYVel;
            var xyDeltaSum = absDeltaX + absDeltaY;
            // When velocity is zero the weight falls back to distance; if both deltas are zero too
            // this divides 0 by 0 and yields NaN.
            var xWeight = xVel != 0 ? absXVel / (float)xyVelSum : absDeltaX / (float)xyDeltaSum;
            var yWeight = yVel != 0 ? absYVel / (float)xyVelSum : absDeltaY / (float)xyDeltaSum;
            var xDuration = ComputeAxisDuration(
                deltaX,
                xVel,
                request.HorizontalMotionRange,
                request.FieldWidth);
            var yDuration = ComputeAxisDuration(
                deltaY,
                yVel,
                request.VerticalMotionRange,
                request.FieldWidth);

            // Weighted blend of both axes; with YVel and DeltaY zero the result equals the x
            // duration.
            return (int)(xDuration * xWeight + yDuration * yWeight);
        }

        /// <summary>
        /// Compute the duration of the axis.
        /// </summary>
        /// <param name="delta">Number of pixels to move.</param>
        /// <param name="velocity">The initial velocity in pixels-per-second.</param>
        /// <param name="motionRange">View's horizontal motion range. Positive number.</param>
        /// <param name="fieldWidth">View's width determines scroller's field width.</param>
        /// <returns>The duration of the animation in milliseconds.</returns>
        private static int ComputeAxisDuration(
            int delta,
            int velocity,
            // ReSharper disable once SuggestBaseTypeForParameter
            int motionRange,
            int fieldWidth)
        {
            if (delta == 0)
            {
                return 0;
            }

            // Distance is between half a field width and a full field width, shaped by a sine
            // curve of the move ratio.
            var halfWidth = fieldWidth / 2;
            var distanceRatio = Math.Min(1f, Math.Abs(delta) / (float)fieldWidth);
            var distance = halfWidth + halfWidth * DistanceInfluenceForSnapDuration(distanceRatio);
            int duration;
            velocity = Math.Abs(velocity);
            if (velocity > 0)
            {
                // E.g. a 1080 px field and 2000 px/s: distance ranges from 540 to 1080, giving
                // roughly 1080 to 2160 ms before the 600 ms cap.
                duration = 4 * (int)Math.Round(1000 * Math.Abs(distance / velocity));
            }
            else
            {
                // Without velocity, a move of the full motion range gives 2 * 256 = 512 ms; half
                // the range gives 384 ms.
                var range = Math.Abs(delta) / (float)motionRange + 1;
                duration = (int)(range * BaseSettleDuration);
            }

            // Caps every settle at 600 ms regardless of velocity or distance.
            return Math.Min(duration, MaxSettleDuration);
        }

        /// <summary>
        /// Bring signed integer value to the specified range.
        /// </summary>
        /// <param name="value">Value to fit.</param>
        /// <param name="absMin">Absolute minimum to fit the value.</param>
        /// <param name="absMax">Absolute maximum to fit the value.</param>
        /// <returns>Bounded value.</returns>
        private static int ClampMag(int value, int absMin, int absMax)
        {
            var absValue = Math.Abs(value);
            if (absValue < absMin)
            {
                // Below the minimum fling speed a velocity is treated as no fling at all, not
                // rounded up to the minimum.
                return 0;
            }

            if (absValue > absMax)
            {
                return value > 0 ? absMax : -absMax;
            }

            return value;
        }

        /// <summary>
        /// Corrects the time for scroller move duration. Moves it toward specified float value.
        /// </summary>
        /// <param name="f">Duration multiplier.</param>
        /// <returns>Corrected duration multiplier.</returns>
        private static float DistanceInfluenceForSnapDuration(float f)
        {
            f -= 0.5f;
            // Maps the ratio range [-0.5, 0.5] to about ±0.236 radians, so the sine stays small
            // and near-linear.
            f *= 0.47123894f;
            return (float)Math.Sin(f);
        }

        /// <summary>
        /// A structure for parameterizing computation settle duration.
        /// </summary>
        public struct SettleDurationRequest
        {
            /// <summary>
            /// Gets or sets device's minimum velocity in pixels-per-second.
            /// </summary>
            public int MinVelocity { get; set; }

            /// <summary>
            /// Gets or sets device's maximum velocity in pixels-per-second.
            /// </summary>
            public int MaxVelocity { get; set; }

            /// <summary>
            /// Gets or sets range of movement for horizontal axis.
            /// </summary>
            public int HorizontalMotionRange { get; set; }

            /// <summary>
            /// Gets or sets range of movement for vertical axis.
            /// </summary>
            public int VerticalMotionRange { get; set; }

            /// <summary>
            /// Gets or sets width of the view.
            /// </summary>
            public int FieldWidth { get; set; }

            /// <summary>
            /// Gets or sets horizontal velocity in pixels-per-second.
            /// </summary>
            public int XVel { get; set; }

            /// <summary>
            /// Gets or sets vertical velocity in pixels-per-second.
            /// </summary>
            public int YVel { get; set; }

            /// <summary>
            /// Gets or sets horizontal delta in pixels.
            /// </summary>
            public int DeltaX { get; set; }

            /// <summary>
            /// Gets or sets vertical delta in pixels.
            /// </summary>
            public int DeltaY { get; set; }
        }

        /// <summary>
        /// The time interpolator.
        /// </summary>
        private class Interpolator : Object, IInterpolator
        {
            /// <summary>
            /// Gets the value of interpolated time.
            /// </summary>
            /// <param name="t">Current time in the animation in range [0;1].</param>
            /// <returns>Interpolated time.</returns>
            public float GetInterpolation(float t)
            {
                --t;
                // Quintic ease-out: (t-1)^5 + 1, fast at the start and flattening at 1; t=0.5
                // gives about 0.97.
                return t * t * t * t * t + 1.0f;
            }
        }
    }

    /// <summary>
    /// Notes view sheet behavior states.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// View is out of the field.
        /// </summary>
        Hidden = 0,
        /// <summary>
        /// The view is moving at the moment.
        /// </summary>
        Dragging = 1,
        /// <summary>
        /// The view is moving with animation.
        /// </summary>
        Settling = 2,
        /// <summary>
        /// View is expanded and in the center of the screen.
        /// </summary>
        Expanded = 3,
    }

    /// <summary>
    /// Gets the internal state of the view.
    /// </summary>
    /// <returns>Enumerated state value.</returns>
    public int GetState()
    {
        return (int)state;
    }

    /// <summary>
    /// Collapses current view.
    /// </summary>
    /// <param name="animated">Makes transition with animation.</param>
    public void Collapse(bool animated = true)
    {
        // Velocity is zero here, so the animated duration comes from distance alone.
        MoveTo(State.Hidden, 0, animated);
    }

    /// <summary>
    /// Expands current view.
    /// </summary>
    /// <param name="animated">Makes transition with animation.</param>
    public void Expand(bool animated = true)
    {
        MoveTo(State.Expanded, 0, animated);
    }

    /// <inheritdoc />
    public override void OnAttachedToLayoutParams(CoordinatorLayout.LayoutParams lp)
    {
        // Keeps the caller's vertical gravity but forces right alignment so the panel is laid out
        // at the right edge.
        var gravity = lp.Gravity & (int)GravityFlags.VerticalGravityMask;
        lp.Gravity = gravity | (int)GravityFlags.Right;
    }

    /// <inheritdoc />
    public override bool OnLayoutChild(CoordinatorLayout parent, Object childObj, int layoutDirection)
    {
        var child = (View)childObj;
        // One-time setup on the first layout; touch slop and fling limits are density-scaled by
        // ViewConfiguration.
        if (viewRef == null)
        {
            viewRef = new WeakReference<View>(child);
            var vc = ViewConfiguration.Get(parent.Context);
            touchSlop = vc.ScaledTouchSlop;
            maxVelocity = vc.ScaledMaximumFlingVelocity;
            minVelocity = vc.ScaledMinimumFlingVelocity;
            scroller = new OverScroller(parent.Context, SettleDurationCalculator.GetInterpolator());
            scrollingRunnable = new Runnable(RunScroller);
        }

        parent.OnLayoutChild(child, layoutDirection);
        // After every layout pass the child is shifted one width right, parking it off screen;
        // visible position then comes only from TranslationX, where -Width is fully open.
        ViewCompat.OffsetLeftAndRight(child, child.Width);
        return true;
    }

    /// <inheritdoc />
    public override bool OnInterceptTouchEvent(CoordinatorLayout parent, Object? child, MotionEvent ev)
    {
        // A hidden panel never intercepts, so touches fall through to content beneath.
        if (state == State.Hidden)
        {
            return false;
        }

        if (ev.Action == MotionEventActions.Down)
        {
            // A new gesture discards any samples left from the previous one so velocity reflects
            // only this gesture.
            velocityTracker?.Recycle();
            velocityTracker = null;
        }

        if (velocityTracker == null)
        {
            velocityTracker = VelocityTracker.Obtain();
        }

        velocityTracker.AddMovement(ev);
        var x = ev.GetX();
        ev.GetY();
        switch (ev.Action)
        {
            case MotionEventActions.Down:
                initialX = ev.GetX();
                initialY = ev.GetY();
                pointerId = ev.GetPointerId(0);
                initialOffset = ((View)child).TranslationX;
                // Touching a panel mid-settle grabs it immediately; the running scroller stops
                // being applied because RunScroller exits once the state is no longer Settling.
                if (state == State.Settling)
                {
                    SetState(State.Dragging);
                    ((View)parent).Parent.RequestDisallowInterceptTouchEvent(true);
                    return true;
                }

                break;
            // Only horizontal travel beyond touch slop claims the gesture; vertical movement is
            // left to the parent.
            case MotionEventActions.Move when Math.Abs(x - initialX) > touchSlop:
                // Allow drag horizontally always since this is swipe only.
                SetState(State.Dragging);
                ((View)parent).Parent.RequestDisallowInterceptTouchEvent(true);
                return true;
            case MotionEventActions.Up:
            case MotionEventActions.Cancel:
                velocityTracker?.Recycle();
                velocityTracker = null;
                break;
        }

        return false;
    }

    /// <inheritdoc />
    public override bool OnTouchEvent(CoordinatorLayout parent, Object child, MotionEvent ev)
    {
        if (state == State.Hidden)
        {
            return false;
        }

        if (ev.Action == MotionEventActions.Down)
        {
            velocityTracker?.Recycle();
            velocityTracker = null;
        }

        if (velocityTracker == null)
        {
            velocityTracker = VelocityTracker.Obtain();
        }

        velocityTracker.AddMovement(ev);

        switch (ev.Action)
        {
            case MotionEventActions.Down:
                initialX = ev.GetX();
                initialY = ev.GetY();
                pointerId = ev.GetPointerId(0);
                // Truncated to whole pixels here, unlike the interception path, which keeps the
                // fractional offset.
                initialOffset = (int)((View)child).TranslationX;
                break;
            case MotionEventActions.Move:
                if (IsIdle(state))
                {
                    // Allow drag horizontally always since this is swipe only.
                    if (Math.Abs(initialX = ev.GetX()) > touchSlop)
                    {
                        SetState(State.Dragging);
                        ((View)parent).Parent.RequestDisallowInterceptTouchEvent(true);
                    }
                }
                else if (state == State.Dragging)
                {
                    var dx = ev.GetX() - initialX;
                    // Clamped to [-Width, 0], so dragging can never move the panel past fully open
                    // or fully closed.
                    var next = Normalize(initialOffset + dx);
                    TranslateAll(next);
                }

                break;
            case MotionEventActions.Up:
                if (state == State.Dragging)
                {
                    // Units of 1000 give pixels per second, capped at the system maximum fling
                    // speed.
                    velocityTracker.ComputeCurrentVelocity(1000, maxVelocity);
                    var xVelocity = velocityTracker.GetXVelocity(pointerId);
                    var yVelocity = velocityTracker.GetYVelocity(pointerId);
                    var targetState = CalculateTargetStateOnViewReleased((View)child, xVelocity, yVelocity);
                    // Only the x velocity drives the settle duration; y velocity affects just the
                    // target choice.
                    MoveTo(targetState, (int)xVelocity, true);
                }

                velocityTracker?.Recycle();
                velocityTracker = null;
                break;
            case MotionEventActions.Cancel:
                if (state == State.Dragging)
                {
                    // A cancelled gesture settles as if released with zero velocity, so position
                    // alone picks the target.
                    var targetState = CalculateTargetStateOnViewReleased((View)child, 0, 0);
                    MoveTo(targetState, 0, true);
                }

                velocityTracker?.Recycle();
                velocityTracker = null;
                break;
        }

        return true;
    }

    /// <summary>
    /// Check if current state is idle and we can change it.
    /// </summary>
    /// <param name="state">Current state</param>
    /// <returns>True if state is idle.</returns>
    private bool IsIdle(State state)
    {
        return state != State.Settling && state != State.Dragging;
    }

    /// <summary>
    /// Sets the internal state of current view.
    /// </summary>
    /// <param name="state">State to change.</param>
    private void SetState(State state)
    {
        // Repeated sets are dropped so StateChanged fires only on real transitions.
        if (this.state == state)
        {
            return;
        }

        this.state = state;
        StateChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Set state to move to.
    /// </summary>
    /// <param name="state">State to move to.</param>
    /// <param name="velocity">Device's velocity.</param>
    /// <param name="animated">Show animation at the moment.</param>
    private void MoveTo(State state, int velocity, bool animated)
    {
        var child = Get(viewRef);
        if (child == null)
        {
            return;
        }

        targetState = state;
        // Expanded means translated one width left, undoing the layout offset; Hidden means zero
        // translation.
        var targetX = state == State.Expanded ? -child.Width : 0;
        if (animated)
        {
            var settleDuration = SettleDurationCalculator.ComputeSettleDuration(
                new SettleDurationCalculator.SettleDurationRequest
                {
                    MinVelocity = minVelocity,
                    MaxVelocity = maxVelocity,
                    HorizontalMotionRange = child.Width,
                    VerticalMotionRange = 0,
                    FieldWidth = ((View)child.Parent)!.Width,
                    XVel = velocity,
                    YVel = 0,
                    DeltaX = targetX - (int)child.TranslationX,
                    DeltaY = 0
                });
            // The scroller animates a scalar in x only; its values are applied as TranslationX by
            // RunScroller on each frame.
            scroller.StartScroll((int)child.TranslationX, 0, targetX - (int)child.TranslationX, 0, settleDuration);
            child.PostOnAnimation(scrollingRunnable);
            // State is set after posting the runnable, but the runnable runs on a later frame, so
            // it sees Settling.
            SetState(State.Settling);
            return;
        }

        // Stops any running settle so a stale scroller offset is not applied after the jump.
        scroller.AbortAnimation();
        TranslateAll(targetX);
        SetState(targetState);
    }

    /// <summary>
    /// Update the screen according to current animation state.
    /// </summary>
    private void RunScroller()
    {
        // Exits when a drag or a non-animated move replaced the settle, ending the frame loop.
        if (state != State.Settling)
        {
            return;
        }

        var child = Get(viewRef);
        if (child == null)
        {
            return;
        }

        var more = scroller.ComputeScrollOffset();
        TranslateAll(scroller.CurrX);
        if (more)
        {
            child.PostOnAnimation(scrollingRunnable);
            return;
        }

        SetState(targetState);
    }

    /// <summary>
    /// Translate all visible views in coordinator layout.
    /// </summary>
    /// <param name="translate">Offset to translate views.</param>
    private void TranslateAll(float translate)
    {
        if (Get(viewRef)?.Parent is not ViewGroup layout)
        {
            return;
        }

        for (var i = 0; i < layout.ChildCount; i++)
        {
            // Every sibling in the parent gets the same translation, so the whole layout slides
            // together, not just the panel.
            layout.GetChildAt(i)!.TranslationX = translate;
        }
    }

    /// <summary>
    /// Checks if view's are positions correctly and fixes them if needed.
    /// </summary>
    /// <param name="offset">Amount of distance to move.</param>
    /// <returns>Normalized offset.</returns>
    private float Normalize(float offset)
    {
        // If the view is gone width is zero and every offset clamps to zero.
        var width = Get(viewRef)?.Width ?? 0;
        if (offset > 0)
        {
            return 0;
        }

        if (offset < -width)
        {
            return -width;
        }

        return offset;
    }

    /// <summary>
    /// Gets the view from weak reference.
    /// </summary>
    /// <param name="wr">A weak reference to get.</param>
    /// <returns>View or null.</returns>
    private View Get(WeakReference<View> wr)
    {
        return wr == null
            ? null
            : wr.TryGetTarget(out var target)
                ? target
                : null;
    }

    /// <summary>
    /// Analyzes on which state did view end the move.
    /// </summary>
    /// <param name="view">The view that is moved.</param>
    /// <param name="xVelocity">The X velocity of the pointer.</param>
    /// <param name="yVelocity">The Y velocity of the pointer.</param>
    /// <returns>The state to set.</returns>
    private static State CalculateTargetStateOnViewReleased(View view, float xVelocity, float yVelocity)
    {
        // Right is the layout edge in pixels, normally far above 0.5, so this is true for almost
        // any non-negative velocity.
        bool ShouldHide(View releasedChild, float velocity) => releasedChild.Right + velocity * 0.1f > 0.5f;

        bool IsSwipeSignificant(float xVel, float yVel) =>
            IsSwipeMostlyHorizontal(xVel, yVel) && Math.Abs(xVel) > 500;

        bool IsSwipeMostlyHorizontal(float xVel, float yVel) => Math.Abs(xVel) > Math.Abs(yVel);

        static bool IsReleasedCloseToInnerEdge(View releasedChild) => releasedChild.TranslationX > -releasedChild.Width / 2f;

        // The view is following a horizontal swipe left.
        if (xVelocity < 0)
        {
            return State.Expanded;
        }

        // View is following a horizontal swipe right or a very fast horizontal fling
        if (ShouldHide(view, xVelocity))
        {
            // Hides on a strong mostly-horizontal rightward fling (over 500 px/s) or when less
            // than half the panel is showing.
            return IsSwipeSignificant(xVelocity, yVelocity) || IsReleasedCloseToInnerEdge(view)
                ? State.Hidden
                : State.Expanded;
        }

        // The most common case - releasing at or near a resting position
        if (xVelocity == 0 || IsSwipeMostlyHorizontal(xVelocity, yVelocity))
        {
            // Picks whichever rest position, 0 or -Width, is closer to the current translation; a
            // tie goes to Expanded.
            return Math.Abs(0f - view.TranslationX) < Math.Abs(-view.Width - view.TranslationX)
                ? State.Hidden
                : State.Expanded;
        }

        // A fast fling mostly vertically. We already checked if fling is fast enough
        return State.Hidden;
    }
}
