// Stand-in of Android for this project: java.lang.Number and its boxes (Integer, Long, Float,
// Double, Short, Byte), holding a .NET number.
namespace Java.Lang
{
    public abstract class Number : Object
    {
        protected Number(object value) => Value = value;

        internal object Value { get; }

        /// <summary>
        /// Convert rounds a Float or Double to the nearest even value and throws OverflowException
        /// when out of range, where Java truncates toward zero and clamps or wraps: Double 3.7
        /// gives 4 here and 3 in Java.
        /// </summary>
        public int IntValue() => Convert.ToInt32(Value);

        public long LongValue() => Convert.ToInt64(Value);

        public float FloatValue() => Convert.ToSingle(Value);

        public double DoubleValue() => Convert.ToDouble(Value);

        public short ShortValue() => Convert.ToInt16(Value);

        public sbyte ByteValue() => Convert.ToSByte(Value);

        public override bool Equals(object obj) => obj is Number other && other.GetType() == GetType() && Equals(other.Value, Value);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class Integer : Number
    {
        public Integer(int value) : base(value)
        {
        }

        public static Integer ValueOf(int i) => new Integer(i);
    }

    public sealed class Long : Number
    {
        public Long(long value) : base(value)
        {
        }

        public static Long ValueOf(long l) => new Long(l);
    }

    public sealed class Float : Number
    {
        public Float(float value) : base(value)
        {
        }

        public static Float ValueOf(float f) => new Float(f);
    }

    public sealed class Double : Number
    {
        public Double(double value) : base(value)
        {
        }

        public static Double ValueOf(double d) => new Double(d);
    }

    public sealed class Short : Number
    {
        public Short(short value) : base(value)
        {
        }
    }

    public sealed class Byte : Number
    {
        public Byte(sbyte value) : base(value)
        {
        }
    }
}
