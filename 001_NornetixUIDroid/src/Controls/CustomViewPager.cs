using Android.Content;
using Android.Util;
using AndroidX.ViewPager.Widget;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// The pager the test execution screens inflate and page through.
    /// </summary>
    public class CustomViewPager : ViewPager
    {
        public CustomViewPager(Context context) : base(context)
        {
        }

        public CustomViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
