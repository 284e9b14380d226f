using Android.Views;
using Android.Views.Animations;

namespace Nornetix.UI.Droid.Controls.Notes;

/// <summary>
/// Animation that resizes current notes view.
/// </summary>
public class NotesViewResizeAnimation : Animation
{
    /// <summary>
    /// Both fields stay zero until PrepareAnimation is called, so an unprepared animation keeps
    /// writing the current base width of zero.
    /// </summary>
    private int _baseWidth; 
    private int _delta;

    /// <summary>
    /// The view that will be animated.
    /// </summary>
    public View AnimationTarget { get; }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="animationTarget">Notes view resize animation.</param>
    public NotesViewResizeAnimation(View animationTarget)
    {
        AnimationTarget = animationTarget;
    }

    /// <summary>
    /// Initializate animation.
    /// </summary>
    /// <param name="startWidth">View start width.</param>
    /// <param name="endWidth">View end width.</param>
    public void PrepareAnimation(int startWidth, int endWidth)
    {
        _baseWidth = startWidth;
        // Signed delta: a negative value shrinks the view, e.g. 400 to 250 gives -150.
        _delta = endWidth - startWidth;
    } 

    /// <summary>
    /// Reports bound changes so the parent invalidates layout around the view on every frame
    /// instead of only its old bounds.
    /// </summary>
    public override bool WillChangeBounds()
    {
        return true;
    }

    /// <summary>
    /// Updates bounds to next animation position.
    /// </summary>
    protected override void ApplyTransformation(float interpolatedTime, Transformation? t)
    {
        base.ApplyTransformation(interpolatedTime, t);
        if (interpolatedTime < 1f)
        {
            // Frame zero is skipped so the view keeps its current layout width until motion
            // starts, rather than being forced to the start width.
            if (interpolatedTime != 0f)
            {
                // Truncating cast: with base 250, delta 150 and time 0.5 the width becomes 325.
                var newWidth = _baseWidth + (int)(_delta * interpolatedTime);
                AnimationTarget.LayoutParameters!.Width = newWidth;
                AnimationTarget.RequestLayout();
            }
        }
        else
        {
            // The last frame uses the exact end width, avoiding rounding drift from the truncated
            // intermediate frames.
            var newWidth = _baseWidth + _delta;
            AnimationTarget.LayoutParameters!.Width = newWidth;
            AnimationTarget.RequestLayout();
        }
    }
}
