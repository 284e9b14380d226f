// Stand-in of Android for this project: Java.Interop's ExportAttribute and ExportFieldAttribute,
// a managed method or field made visible to Java under a name.
namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute()
        {
        }

        public ExportAttribute(string name) => Name = name;

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportFieldAttribute : Attribute
    {
        public ExportFieldAttribute(string name) => Name = name;

        public string Name { get; }
    }
}
