/*
 * Turns a pressed color and a normal color into Android state-aware drawables and color lists,
 * converting each color with AndroidColor. The single-color constructor uses one color for both
 * states. The subclass derives the pressed color from the normal one with alpha 0.8.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Nornetix.CrossCutting.Colors;
using Color = Nornetix.CrossCutting.Colors.Color;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

public class DroidColorList
{
    private readonly Color pressedState;
    private readonly Color normalState;

    public DroidColorList(Color color) : this(color, color)
    {
    }

    public DroidColorList(Color pressedState, Color normalState)
    {
        this.pressedState = pressedState;
        this.normalState = normalState;
    }
    
    public StateListDrawable ToListDrawable()
    {
        var stateList = new StateListDrawable();
        stateList.AddState(new[] {Android.Resource.Attribute.StatePressed},
            new ColorDrawable(pressedState.AndroidColor()));
        // StateListDrawable takes the first entry whose state set matches. The empty set matches
        // any state, so it must come after the pressed entry to act as the fallback.
        stateList.AddState(new int[] { },
            new ColorDrawable(normalState.AndroidColor()));
        return stateList;
    }
    
    public ColorStateList ToColorList()
    {
        // A ColorStateList also takes the first match. So pressed wins, and the normal color here
        // is tied to the enabled state rather than to an empty fallback set.
        var states = new[]
        {
            new[] {Android.Resource.Attribute.StatePressed},
            new[] {Android.Resource.Attribute.StateEnabled}
        };

        var colors = new[]
        {
            (int) pressedState.AndroidColor(),
            (int) normalState.AndroidColor()
        };

        return new ColorStateList(states, colors);
    }
}

public class DroidColorWithAlphaWhenPressed : DroidColorList
{
    public DroidColorWithAlphaWhenPressed(Color normalColor) : base(normalColor.WithAlpha(0.8f), normalColor)
    {
    }
}
