/*
 * Small static converters between bool, int, nullable and object values. IntAsBool treats any
 * nonzero int as true. ObjectAsInt unboxes, so it throws on null or on a boxed value that is not
 * an int.
 */
namespace Nornetix.Core.Presentation
{
    public static class ValueTransform
    {
        public static bool Invert(bool value) => !value;
        public static bool IntAsBool(int value) => value != 0;
        public static bool IntAsBoolInverted(int value) => !IntAsBool(value);

        public static T? NullableToNullable<T>(T? value) where T : struct => value;
        public static T? ToNullable<T>(T value) where T : struct => new T?(value);

        public static object IntAsObject(int value) => value;
        public static int ObjectAsInt(object value) => (int) value;
    }
}
