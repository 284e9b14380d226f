/*
 * Helpers on Context: finding the Activity behind a chain of wrapped contexts, and converting
 * density-independent pixels to whole device pixels using the context's display metrics.
 */
using Android.App;
using Android.Content;
using Android.Util;
using ContextWrapper = Android.Content.ContextWrapper;

namespace Nornetix.UI.Droid.Framework
{
    public static class ContextExtensions
    {
        public static Activity GetActivity(this Context context)
        {
            // Each pass unwraps one ContextWrapper layer. Null is returned once the chain reaches
            // a context that is not a wrapper.
            while (context is ContextWrapper wrapper) 
            {
                if (context is Activity activity) 
                {
                    return activity;
                }

                context = wrapper.BaseContext;
            }

            return null;
        }

        public static int GetPx(this Context context, float dp)
        {
            // The cast truncates. At density 2.625, 10 dp gives 26.25 and becomes 26.
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, context.Resources.DisplayMetrics);
        }

        public static int GetPx(this Context context, double dp)
        {
            return GetPx(context, (float) dp);
        }
    }
}
