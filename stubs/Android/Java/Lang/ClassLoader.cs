// Stand-in of Android for this project: java.lang.ClassLoader.
namespace Java.Lang
{
    public class ClassLoader : Object
    {
        public static ClassLoader SystemClassLoader { get; } = new ClassLoader();
    }
}
