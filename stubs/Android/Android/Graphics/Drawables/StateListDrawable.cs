// Stand-in of Android for this project: android.graphics.drawable.StateListDrawable, a drawable per view state.
namespace Android.Graphics.Drawables
{
    public class StateListDrawable : Drawable
    {
        readonly List<(int[] States, Drawable Drawable)> states = new();

        public void AddState(int[] stateSet, Drawable drawable) => states.Add((stateSet, drawable));

        public Drawable Current => states.FirstOrDefault(s => s.States.All(x => x < 0 ? !State.Contains(-x) : State.Contains(x))).Drawable;
    }
}
