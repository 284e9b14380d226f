// Stand-in of Android for this project: android.content.ComponentName, an app component by class.
namespace Android.Content
{
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context pkg, Type cls)
        {
            PackageName = pkg?.PackageName;
            Type = cls;
        }

        public ComponentName(Context pkg, Java.Lang.Class cls) : this(pkg, cls.Type)
        {
        }

        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }

        public Type Type { get; }

        /// <summary>
        /// Falls back to the .NET type's full name, not the Java class name Xamarin.Android gives.
        /// </summary>
        public string ClassName { get => className ?? Type?.FullName; private init => className = value; }

        string className;
    }
}
