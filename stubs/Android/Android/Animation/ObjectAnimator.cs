// Stand-in of Android for this project: android.animation.ObjectAnimator. Started, it sets the
// named property of its target to the last value.
namespace Android.Animation
{
    public sealed class ObjectAnimator : ValueAnimator
    {
        Java.Lang.Object target;
        string propertyName;
        object endValue;

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
            => new ObjectAnimator { target = target, propertyName = propertyName, endValue = values.Length > 0 ? values[^1] : null };

        public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
            => new ObjectAnimator { target = target, propertyName = propertyName, endValue = values.Length > 0 ? values[^1] : null };

        public override void SetTarget(Java.Lang.Object target) => this.target = target;

        /// <summary>
        /// Sets only the final value, through a reflected .NET property, where Android animates
        /// through the Java setter over the duration.
        /// </summary>
        internal override void Run()
        {
            base.Run();
            if (target == null || propertyName == null || endValue == null)
                return;
            var name = char.ToUpperInvariant(propertyName[0]) + propertyName.Substring(1);
            var property = target.GetType().GetProperty(name);
            if (property != null && property.CanWrite)
                property.SetValue(target, Convert.ChangeType(endValue, property.PropertyType));
        }
    }
}
