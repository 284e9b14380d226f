// Stand-in of Android for this project: android.os.CancellationSignal.
namespace Android.OS
{
    public sealed class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }

        public void Cancel() => IsCanceled = true;
    }
}
