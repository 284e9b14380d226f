/*
 * Supplies a RecyclerView row that shows nothing and only reserves vertical space: the holder
 * wraps a full-width LinearLayout whose height is the given dp value converted to pixels.
 */
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Helpers;
using Android.Widget;
using Android.Content;

namespace Nornetix.UI.Droid.Features.LearningGoals
{
    public class FooterCell : RecyclerView.ViewHolder
    {
        public FooterCell(Context context, int footerHeight) : 
            base(new FooterView(context, footerHeight))
        {
        }

        public class FooterView : LinearLayout
        {
            public FooterView(Context context, int footerHeight) : base(context)
            {
                this.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, SizeConverter.DpToPx(footerHeight));
            }   
        }
    }
} 
