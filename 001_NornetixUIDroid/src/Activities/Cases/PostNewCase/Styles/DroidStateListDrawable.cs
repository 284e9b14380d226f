/*
 * Combines two existing drawables into a StateListDrawable that shows the first while pressed and
 * the second otherwise.
 */
using Android.Graphics.Drawables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

public class DroidStateListDrawable
{
    private readonly Drawable pressedState;
    private readonly Drawable normalState;

    public DroidStateListDrawable(Drawable pressedState, Drawable normalState)
    {
        this.pressedState = pressedState;
        this.normalState = normalState;
    }
    
    public StateListDrawable ToListDrawable()
    {
        var stateList = new StateListDrawable();
        stateList.AddState(new[] {Android.Resource.Attribute.StatePressed},
            pressedState);
        // This is added after the pressed entry because the first matching state set wins, and the
        // empty set matches every state.
        stateList.AddState(new int[] { }, normalState);
        return stateList;
    }
}
