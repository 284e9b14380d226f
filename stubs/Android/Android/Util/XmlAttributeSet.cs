// Stand-in of Android for this project: the attributes of one element of a layout XML, as
// LayoutInflater hands them to a view. References ("@string/x", "@+id/y") resolve through the
// app's resources.
using System.Globalization;
using System.Xml.Linq;
using Android.Content.Res;

namespace Android.Util
{
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        public const string AndroidNs = "http://schemas.android.com/apk/res/android";
        public const string AppNs = "http://schemas.android.com/apk/res-auto";

        readonly List<XAttribute> attributes;

        public XmlAttributeSet(XElement element)
        {
            Element = element;
            attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
        }

        public XElement Element { get; }

        public int AttributeCount => attributes.Count;

        public string GetAttributeName(int index) => attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => attributes[index].Value;

        public string GetAttributeValue(string namespaceURI, string name)
            => Element.Attribute(XName.Get(name, namespaceURI ?? ""))?.Value;

        public int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue)
        {
            var value = GetAttributeValue(namespaceURI, attribute);
            return value != null && value.StartsWith("@") ? ResourceTable.Resolve(value) ?? defaultValue : defaultValue;
        }

        /// <summary>
        /// Reads only decimal text, while Android's attribute sets also accept hexadecimal forms
        /// such as 0x1F.
        /// </summary>
        public int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue)
            => int.TryParse(ResourceTable.Value(GetAttributeValue(namespaceURI, attribute)), out var value) ? value : defaultValue;

        /// <summary>
        /// Takes true or false in any letter case but not 1, which Android reads as true.
        /// </summary>
        public bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue)
            => bool.TryParse(ResourceTable.Value(GetAttributeValue(namespaceURI, attribute)), out var value) ? value : defaultValue;

        public float GetAttributeFloatValue(string namespaceURI, string attribute, float defaultValue)
            => float.TryParse(ResourceTable.Value(GetAttributeValue(namespaceURI, attribute)), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
    }
}
