// Stand-in of Android for this project: android.util.TypedValue's unit conversion.
namespace Android.Util
{
    public class TypedValue : Java.Lang.Object
    {
        /// <summary>
        /// Units outside the listed ones return the value unchanged; Android's returns 0.
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
            ComplexUnitType.In => value * metrics.Xdpi,
            ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
            _ => value,
        };
    }
}
