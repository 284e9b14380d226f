// Stand-in of Android for this project: java.io.Serializable.
namespace Java.IO
{
    public interface ISerializable : Android.Runtime.IJavaObject
    {
    }
}
