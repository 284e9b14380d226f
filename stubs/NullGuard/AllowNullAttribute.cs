// Stand-in of NullGuard.Fody for this project, written from its callers: marks a parameter that
// may be null. Nothing weaves null checks here, so it only documents that.
namespace NullGuard;

[AttributeUsage(AttributeTargets.Parameter)]
public sealed class AllowNullAttribute : Attribute
{
}
