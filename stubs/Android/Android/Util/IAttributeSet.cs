// Stand-in of Android for this project: android.util.AttributeSet, the attributes a layout gives a view.
namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }

        string GetAttributeName(int index);

        string GetAttributeValue(int index);

        string GetAttributeValue(string namespaceURI, string name);

        int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);

        int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue);

        bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue);

        float GetAttributeFloatValue(string namespaceURI, string attribute, float defaultValue);
    }
}
