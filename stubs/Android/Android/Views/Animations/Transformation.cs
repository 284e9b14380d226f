// Stand-in of Android for this project: android.view.animation.Transformation, an animation step's alpha and matrix.
namespace Android.Views.Animations
{
    public class Transformation : Java.Lang.Object
    {
        public float Alpha { get; set; } = 1f;

        public Android.Graphics.Matrix Matrix { get; } = new Android.Graphics.Matrix();

        public void Clear() => Alpha = 1f;
    }
}
