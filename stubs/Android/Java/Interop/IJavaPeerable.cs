// Stand-in of Android for this project: Java.Interop's IJavaPeerable, a managed object with a Java peer.
namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniObjectReference PeerReference { get; }
    }
}
