// Stand-in of Android for this project: java.lang.Class, standing for a managed type.
namespace Java.Lang
{
    public sealed class Class : Object
    {
        Class(Type type) => Type = type;

        internal Type Type { get; }

        /// <summary>
        /// Gives the .NET type's full name, not Android's Java class name.
        /// </summary>
        public string Name => Type.FullName;

        public string SimpleName => Type.Name;

        public static Class FromType(Type type) => new Class(type);

        public bool IsInstance(Object obj) => Type.IsInstanceOfType(obj);

        public override bool Equals(object obj) => obj is Class other && other.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();

        public override string ToString() => "class " + Name;
    }
}
