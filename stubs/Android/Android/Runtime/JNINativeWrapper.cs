// Stand-in of Android for this project: Android.Runtime's JNINativeWrapper; the callbacks a binding
// registers are kept as they are (no Java side calls them).
namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }
}
