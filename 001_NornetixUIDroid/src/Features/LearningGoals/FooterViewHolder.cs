/*
 * Builds a blank RecyclerView row: a transparent LinearLayout filling the parent's width at a
 * fixed height, giving the list empty trailing space. Create takes its context from the parent.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.LearningGoals;

public class FooterViewHolder : RecyclerView.ViewHolder
{
    public FooterViewHolder(Context context, int footerHeight)
        : base(new FooterView(context, footerHeight))
    {

    }

    public static FooterViewHolder Create(ViewGroup parent, int footerHeight)
        => new FooterViewHolder(parent.Context, footerHeight);

    public class FooterView : LinearLayout
    {
        public FooterView(Context context, int footerHeight)
            : base(context)
        {
            // footerHeight is in dp and is converted to pixels here, so callers must pass dp, not
            // pixels.
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, SizeConverter.DpToPx(footerHeight));
            SetBackgroundColor(Color.Transparent);
        }
    }
}
