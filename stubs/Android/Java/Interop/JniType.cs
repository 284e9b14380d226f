// Stand-in of Android for this project: Java.Interop's JniType, a Java class by name; no class is loaded.
namespace Java.Interop
{
    public sealed class JniType
    {
        public JniType(string name) => Name = name;

        public string Name { get; }

        public JniObjectReference PeerReference => default;
    }
}
