using System;
using Android.Views.Animations;
using Java.Lang;

namespace Nornetix.UI.Droid.Controls.Notes;

/// <summary>
/// Animation listener used for basic note animations.
/// </summary>
public class NotesViewAnimationListener : Java.Lang.Object, Animation.IAnimationListener
{
    /// <summary>
    /// Runs once per completed animation; repeat and start callbacks are ignored, so a repeating
    /// animation fires this only at its final end.
    /// </summary>
    private readonly Action animationEnd;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="animationEnd">The action to run when animation is complete</param>
    public NotesViewAnimationListener(Action animationEnd)
    {
        this.animationEnd = animationEnd;
    }

    /// <summary>
    /// Executed when animation is complete. 
    /// </summary>
    public void OnAnimationEnd(Animation? animation)
    {
        // Invoked on the UI thread by the animation framework; exceptions thrown here propagate
        // into the view's animation pass.
        animationEnd();
    }

    /// <summary>
    /// Executes only with repeated animation.
    /// </summary>
    public void OnAnimationRepeat(Animation? animation)
    {
    }

    /// <summary>
    /// Executed when animation begins.
    /// </summary>
    public void OnAnimationStart(Animation? animation)
    {
    }
}
