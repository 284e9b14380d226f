// Stand-in of Android for this project: Java.Interop's JavaTypeParametersAttribute, the Java generic parameters of a bound type.
namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters) => TypeParameters = typeParameters;

        public string[] TypeParameters { get; }
    }
}
