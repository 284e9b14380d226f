// Stand-in of Android for this project: a drawable loaded from the app's resources; it keeps the
// resource id (the art itself is not read).
namespace Android.Graphics.Drawables
{
    internal sealed class ResourceDrawable : Drawable
    {
        public ResourceDrawable(int resourceId) => ResourceId = resourceId;

        public int ResourceId { get; }
    }
}
