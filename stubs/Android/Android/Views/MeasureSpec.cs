// Stand-in of Android for this project: View.MeasureSpec, a size and its mode packed in one int.
namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1 << 30,
        AtMost = 2 << 30,
    }

    public static class MeasureSpec
    {
        const int ModeMask = 3 << 30;

        public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);

        public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);

        public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
    }
}
