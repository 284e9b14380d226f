// Stand-in of Android for this project: java.lang.Appendable.
namespace Java.Lang
{
    public interface IAppendable : Android.Runtime.IJavaObject
    {
        IAppendable Append(ICharSequence csq);
    }
}
