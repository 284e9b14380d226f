// Stand-in of Android for this project: Java.Interop's JniArgumentValue, one argument of a JNI call.
using System.Runtime.InteropServices;

namespace Java.Interop
{
    /// <summary>
    /// Java.Interop's JniArgumentValue also has sbyte, char and short constructors, which this stub
    /// lacks.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] readonly int i;
        [FieldOffset(0)] readonly float f;
        [FieldOffset(0)] readonly long j;
        [FieldOffset(0)] readonly double d;
        [FieldOffset(0)] readonly IntPtr l;

        public JniArgumentValue(int value) : this() => i = value;

        public JniArgumentValue(bool value) : this() => i = value ? 1 : 0;

        public JniArgumentValue(float value) : this() => f = value;

        public JniArgumentValue(long value) : this() => j = value;

        public JniArgumentValue(double value) : this() => d = value;

        public JniArgumentValue(IntPtr value) : this() => l = value;

        public JniArgumentValue(JniObjectReference value) : this() => l = value.Handle;

        public JniArgumentValue(IJavaPeerable value) : this() => l = value?.PeerReference.Handle ?? IntPtr.Zero;
    }
}
