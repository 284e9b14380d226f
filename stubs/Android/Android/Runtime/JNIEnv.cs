// Stand-in of Android for this project: Android.Runtime's JNIEnv. There is no Java VM: references
// are the objects' (zero) handles and deleting one does nothing.
namespace Android.Runtime
{
    public static class JNIEnv
    {
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;

        public static void DeleteLocalRef(IntPtr handle)
        {
        }
    }
}
