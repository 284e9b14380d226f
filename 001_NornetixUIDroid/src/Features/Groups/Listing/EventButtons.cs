using Android.Content;
using Android.Util;
using Android.Widget;

namespace Nornetix.UI.Droid.Features.Groups.Listing
{
    /// <summary>
    /// The row of action buttons at the bottom of an event card.
    /// </summary>
    public class EventButtons : LinearLayout
    {
        public EventButtons(Context context)
            : base(context)
        {
        }

        public EventButtons(Context context, IAttributeSet? attrs)
            : base(context, attrs)
        {
        }
    }
}
