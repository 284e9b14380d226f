// Stand-in of Android for this project: android.util.Size, a width and height.
namespace Android.Util
{
    public sealed class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public override bool Equals(object obj) => obj is Size other && other.Width == Width && other.Height == Height;

        /// <summary>
        /// HashCode.Combine varies per process, unlike Android's fixed hash formula.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(Width, Height);

        public override string ToString() => $"{Width}x{Height}";
    }
}
