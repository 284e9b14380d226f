// Stand-in of Android for this project: android.content.res.TypedArray, the values a view's
// attributes give for the attrs of a styleable (index i is attrs[i]).
using System.Globalization;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public class TypedArray : Java.Lang.Object
    {
        readonly Resources resources;
        readonly string[] values;

        internal TypedArray(Resources resources, IAttributeSet set, int[] attrs)
        {
            this.resources = resources;
            values = attrs.Select(attr => Find(set, attr)).ToArray();
        }

        static string Find(IAttributeSet set, int attr)
        {
            if (set == null)
                return null;
            var name = ResourceTable.NameOf(attr)?.Name;
            var ns = XmlAttributeSet.AppNs;
            if (name == null)
            {
                name = typeof(Android.Resource.Attribute).GetFields().FirstOrDefault(f => (int)f.GetRawConstantValue() == attr)?.Name;
                if (name == null)
                    return null;
                name = char.ToLowerInvariant(name[0]) + name.Substring(1);
                ns = XmlAttributeSet.AndroidNs;
            }
            return set.GetAttributeValue(ns, name);
        }

        public int Length() => values.Length;

        public bool HasValue(int index) => Raw(index) != null;

        string Raw(int index) => index >= 0 && index < values.Length ? values[index] : null;

        string Value(int index) => ResourceTable.Value(Raw(index));

        public string GetString(int index) => Value(index);

        public string GetText(int index) => Value(index);

        public bool GetBoolean(int index, bool defValue) => bool.TryParse(Value(index), out var value) ? value : defValue;

        /// <summary>
        /// A hex literal such as 0x10, or an enum or flag name such as vertical, gives defValue;
        /// Android returns the number it was compiled to.
        /// </summary>
        public int GetInt(int index, int defValue) => int.TryParse(Value(index), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defValue;

        public int GetInteger(int index, int defValue) => GetInt(index, defValue);

        public float GetFloat(int index, float defValue) => float.TryParse(Value(index), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defValue;

        public Color GetColor(int index, int defValue) => Value(index) is string text ? Color.ParseColor(text.Trim()) : new Color(defValue);

        /// <summary>
        /// A reference to a selector file gives null, since only values/ entries resolve; Android
        /// loads the selector.
        /// </summary>
        public ColorStateList GetColorStateList(int index) => Value(index) is string text ? ColorStateList.ValueOf(Color.ParseColor(text.Trim())) : null;

        public float GetDimension(int index, float defValue) => HasValue(index) ? ResourceTable.Dimension(Raw(index), resources.DisplayMetrics) : defValue;

        public int GetDimensionPixelSize(int index, int defValue) => HasValue(index) ? (int)Math.Round(GetDimension(index, defValue)) : defValue;

        public int GetDimensionPixelOffset(int index, int defValue) => HasValue(index) ? (int)GetDimension(index, defValue) : defValue;

        public int GetResourceId(int index, int defValue) => Raw(index) is string text && text.StartsWith("@") ? ResourceTable.Resolve(text) ?? defValue : defValue;

        public Drawable GetDrawable(int index) => GetResourceId(index, 0) is var id && id != 0 ? resources.GetDrawable(id) : null;

        public Typeface GetFont(int index) => Value(index) is string family ? Typeface.Create(family.Split('/').Last(), TypefaceStyle.Normal) : null;

        /// <summary>
        /// Does nothing; Android throws on a second recycle.
        /// </summary>
        public void Recycle()
        {
        }
    }
}
