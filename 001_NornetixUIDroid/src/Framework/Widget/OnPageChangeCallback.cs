/*
 * Adapts ViewPager2 page callbacks to settable delegates. Each override forwards its arguments to
 * the matching property, and an unset property makes that event a no-op.
 */
using AndroidX.ViewPager2.Widget;

namespace Nornetix.UI.Droid.Framework.Widget
{
    public class OnPageChangeCallback : ViewPager2.OnPageChangeCallback
    {
        public delegate void PageSelectedCallback(int position);

        public delegate void PageScrollStateChangedCallback(int state);

        /// <summary>
        /// Receives the first visible page's position, the fraction scrolled past it, and that
        /// offset in pixels.
        /// </summary>
        public delegate void PageScrolledCallback(int position, float positionOffset, int positionOffsetPixels);

        public PageSelectedCallback PageSelected { get; set; }

        public PageScrollStateChangedCallback PageScrollStateChanged { get; set; }

        public PageScrolledCallback PageScrolled { get; set; }

        public override void OnPageSelected(int position)
        {
            PageSelected?.Invoke(position);
        }

        public override void OnPageScrollStateChanged(int state)
        {
            PageScrollStateChanged?.Invoke(state);
        }

        public override void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            PageScrolled?.Invoke(position, positionOffset, positionOffsetPixels);
        }
    }
}
