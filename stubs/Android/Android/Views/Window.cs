// Stand-in of Android for this project: android.view.Window, an activity's or dialog's window; it
// keeps its flags, soft input mode and colours.
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        public Window(Context context) => Context = context;

        public Context Context { get; }

        public WindowManagerFlags Flags { get; private set; }

        public SoftInput SoftInputMode { get; private set; }

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        /// <summary>
        /// Null unless the context is an activity; Android's window always has a decor view, made
        /// on first use.
        /// </summary>
        public View DecorView => (Context as Android.App.Activity)?.Content;

        public int StatusBarColor { get; set; }

        public int NavigationBarColor { get; set; }

        public Drawable BackgroundDrawable { get; private set; }

        /// <summary>
        /// Flags are kept apart from Attributes.Flags, which these methods leave unchanged;
        /// Android's window keeps them in its attributes.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;

        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;

        public void SetBackgroundDrawableResource(int resId) => BackgroundDrawable = Context.Resources.GetDrawable(resId);

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;

        public void SetWindowAnimations(int resId) => Attributes.WindowAnimations = resId;

        public void SetDimAmount(float amount) => Attributes.DimAmount = amount;

        /// <summary>
        /// Always true and records nothing; Android returns whether the feature is supported and
        /// throws once content has been added.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 2,
        NotFocusable = 8,
        NotTouchModal = 32,
        KeepScreenOn = 128,
        LayoutNoLimits = 512,
        Fullscreen = 1024,
        ForceNotFullscreen = 2048,
        Secure = 8192,
        TranslucentStatus = 0x4000000,
        TranslucentNavigation = 0x8000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
        ActionBar = 8,
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public GravityFlags Gravity { get; set; }

        public int WindowAnimations { get; set; }

        public float DimAmount { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public WindowManagerFlags Flags { get; set; }

        public SoftInput SoftInputMode { get; set; }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            var metrics = Android.Content.Res.Resources.System.DisplayMetrics;
            outMetrics.WidthPixels = metrics.WidthPixels;
            outMetrics.HeightPixels = metrics.HeightPixels;
            outMetrics.Density = metrics.Density;
            outMetrics.ScaledDensity = metrics.ScaledDensity;
        }

        public void GetSize(Android.Graphics.Point outSize)
            => outSize.Set(Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels, Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels);

        /// <summary>
        /// Always Rotation0; Android's display reports its current rotation.
        /// </summary>
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public class WindowManagerBadTokenException : Java.Lang.RuntimeException
    {
        public WindowManagerBadTokenException(string message) : base(message)
        {
        }
    }
}
