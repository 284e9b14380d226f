// Stand-in of Android for this project: android.graphics.drawable.LayerDrawable, drawables stacked, each with an id.
namespace Android.Graphics.Drawables
{
    public class LayerDrawable : Drawable
    {
        readonly List<Drawable> layers;
        readonly List<int> ids;

        public LayerDrawable(Drawable[] layers)
        {
            this.layers = layers.ToList();
            ids = layers.Select(_ => -1).ToList();
        }

        public int NumberOfLayers => layers.Count;

        public Drawable GetDrawable(int index) => layers[index];

        public void SetId(int index, int id) => ids[index] = id;

        public int GetId(int index) => ids[index];

        /// <summary>
        /// With duplicate ids this returns the first layer, while Android searches from the top
        /// (last) layer down.
        /// </summary>
        public Drawable FindDrawableByLayerId(int id) => ids.IndexOf(id) is var i && i >= 0 ? layers[i] : null;

        public bool SetDrawableByLayerId(int id, Drawable drawable)
        {
            var i = ids.IndexOf(id);
            if (i < 0)
                return false;
            layers[i] = drawable;
            return true;
        }
    }
}
