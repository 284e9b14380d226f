// Stand-in of Android for this project: android.widget.ArrayAdapter, a list of objects each shown
// as its ToString in a TextView made from the item layout.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        readonly Context context;
        readonly int resource;
        readonly int textViewResourceId;
        readonly List<Java.Lang.Object> objects;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<Java.Lang.Object>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, new List<Java.Lang.Object>())
        {
        }

        public ArrayAdapter(Context context, int resource, System.Collections.IList objects) : this(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, Java.Lang.Object[] objects) : this(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, Java.Lang.Object[] objects) : this(context, resource, textViewResourceId, (System.Collections.IList)objects)
        {
        }

        // Strings become java.lang.String; other items are kept when they are Java objects.
        public ArrayAdapter(Context context, int resource, int textViewResourceId, System.Collections.IList objects)
        {
            this.context = context;
            this.resource = resource;
            this.textViewResourceId = textViewResourceId;
            this.objects = objects.Cast<object>().Select(o => o as Java.Lang.Object ?? (o == null ? null : new Java.Lang.String(o.ToString()))).ToList();
        }

        public Context Context => context;

        public override int Count => objects.Count;

        public override Java.Lang.Object GetItem(int position) => objects[position];

        public override long GetItemId(int position) => position;

        public void Add(Java.Lang.Object @object)
        {
            objects.Add(@object);
            NotifyDataSetChanged();
        }

        public void AddAll(ICollection<Java.Lang.Object> collection)
        {
            objects.AddRange(collection);
            NotifyDataSetChanged();
        }

        public void Clear()
        {
            objects.Clear();
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false);
            var text = textViewResourceId == 0 ? view as TextView : view.FindViewById<TextView>(textViewResourceId);
            if (text == null)
                throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            text.Text = objects[position]?.ToString();
            return view;
        }

        /// <summary>
        /// Always null, where Android's adapter gives a filter that narrows the items by the prefix
        /// of their text.
        /// </summary>
        public Filter Filter => null;
    }

    public interface IFilterable : Android.Runtime.IJavaObject
    {
        Filter Filter { get; }
    }

    public abstract class Filter : Java.Lang.Object
    {
    }
}
