// Stand-in of Android for this project: android.widget.TextView's setSpannableFactory.
using Android.Text;

namespace Android.Widget
{
    public partial class TextView
    {
        public void SetSpannableFactory(SpannableFactory factory) => SpannableFactory = factory;
    }
}
