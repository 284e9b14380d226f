// Stand-in of Android for this project: android.content.res.ColorStateList, colours by view state.
using Android.Graphics;

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }

        public int[][] States { get; }

        public int[] Colors { get; }

        /// <summary>
        /// Always the last colour; Android uses the last colour whose state set is empty, else the
        /// first.
        /// </summary>
        public int DefaultColor => Colors.Length > 0 ? Colors[^1] : 0;

        public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { new int[0] }, new int[] { color });

        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (var i = 0; i < States.Length; i++)
                if (States[i].All(s => s < 0 ? !stateSet.Contains(-s) : stateSet.Contains(s)))
                    return Colors[i];
            return defaultColor;
        }
    }
}
