// Stand-in of Android for this project: java.lang.Boolean.
namespace Java.Lang
{
    public sealed class Boolean : Object
    {
        public Boolean(bool value) => Value = value;

        internal bool Value { get; }

        public bool BooleanValue() => Value;

        public static Boolean True { get; } = new Boolean(true);

        public static Boolean False { get; } = new Boolean(false);

        public static Boolean ValueOf(bool b) => b ? True : False;

        public override bool Equals(object obj) => obj is Boolean other && other.Value == Value;

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value ? "true" : "false";
    }
}
