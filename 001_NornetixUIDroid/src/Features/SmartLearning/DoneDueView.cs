using Android.Content;
using Android.Util;
using Android.Widget;

namespace Nornetix.UI.Droid.Features.SmartLearning
{
    /// <summary>
    /// The done and due counts shown on a smart learning screen.
    /// </summary>
    public class DoneDueView : LinearLayout
    {
        public DoneDueView(Context context) : base(context)
        {
        }

        public DoneDueView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
