// Stand-in of Android for this project: Android.Runtime's ResourceDesignerAttribute, naming an
// assembly's generated resource class (written by the resource step, build/).
namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) => FullName = fullName;

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }
}
