// Stand-in of Android for this project: Android.Runtime's JniHandleOwnership, who owns a JNI reference handed over.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16,
    }
}
