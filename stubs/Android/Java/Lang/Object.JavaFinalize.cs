// Stand-in of Android for this project: java.lang.Object's finalize(), called when the Java peer is
// collected; there is no Java side here, so nothing calls it.
namespace Java.Lang
{
    public partial class Object
    {
        protected virtual void JavaFinalize()
        {
        }
    }
}
