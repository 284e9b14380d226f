// Stand-in of Android for this project: Java.Interop's JniObjectReference, a JNI reference (always zero here).
namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) => Handle = handle;

        public IntPtr Handle { get; }

        public bool IsValid => Handle != IntPtr.Zero;
    }
}
