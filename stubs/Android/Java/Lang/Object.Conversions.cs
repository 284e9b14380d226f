// Stand-in of Android for this project: Java.Lang.Object's conversions from and to .NET values
// (boxed as Java.Lang.Integer, String...), and JavaCast.
namespace Java.Lang
{
    public partial class Object
    {
        public static implicit operator Object(bool value) => new Boolean(value);

        public static implicit operator Object(sbyte value) => new Byte(value);

        public static implicit operator Object(char value) => new Character(value);

        public static implicit operator Object(short value) => new Short(value);

        public static implicit operator Object(int value) => new Integer(value);

        public static implicit operator Object(long value) => new Long(value);

        public static implicit operator Object(float value) => new Float(value);

        public static implicit operator Object(double value) => new Double(value);

        public static implicit operator Object(string value) => value == null ? null : new String(value);

        public static explicit operator bool(Object value) => ((Boolean)value).Value;

        public static explicit operator char(Object value) => ((Character)value).Value;

        public static explicit operator sbyte(Object value) => ((Number)value).ByteValue();

        public static explicit operator short(Object value) => ((Number)value).ShortValue();

        public static explicit operator int(Object value) => ((Number)value).IntValue();

        public static explicit operator long(Object value) => ((Number)value).LongValue();

        public static explicit operator float(Object value) => ((Number)value).FloatValue();

        public static explicit operator double(Object value) => ((Number)value).DoubleValue();

        public static explicit operator string(Object value) => value?.ToString();

        /// <summary>
        /// Only the managed type is tested here, whereas Android's JavaCast checks the Java peer's
        /// class and can return a new wrapper of another managed type for the same Java object.
        /// </summary>
        public T JavaCast<T>() where T : class, Android.Runtime.IJavaObject => this as T ?? throw new InvalidCastException($"{GetType()} is not {typeof(T)}");
    }
}
