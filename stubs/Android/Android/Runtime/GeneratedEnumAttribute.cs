// Stand-in of Android for this project: Android.Runtime's GeneratedEnumAttribute, marking a Java int bound as an enum.
namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
