/*
 * Supplies a RecyclerView header row showing one title: the holder wraps a full-width LinearLayout
 * of the given dp height, inflates table_cell_header into it and writes the title into its
 * lblTitle text view.
 */
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Helpers;
using Android.Widget;
using Android.Content;

namespace Nornetix.UI.Droid.Features.LearningGoals
{
    public class HeaderCell : RecyclerView.ViewHolder
    {
        public HeaderCell(Context context, string title, int headerHeight) : 
            base(new HeaderView(context, title, headerHeight))
        {
        }

        public class HeaderView : LinearLayout
        {
            public HeaderView(Context context, string titleText, int headerHeight) : base(context)
            {
                this.SetGravity(GravityFlags.CenterVertical);
                this.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, SizeConverter.DpToPx(headerHeight));

                // Inflated with no parent, so its layout parameters must be assigned explicitly
                // before it is added below.
                var contentView = LayoutInflater.From(context).Inflate(Resource.Layout.table_cell_header, null);
                // Content fills the width but leaves a 48 dp gap on the right, and the parent's
                // CenterVertical gravity centres it within the fixed header height.
                var contentViewLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                {
                    RightMargin = SizeConverter.DpToPx(48)
                };
                contentView.LayoutParameters = contentViewLayoutParams;

                contentView.FindViewById<TextView>(Resource.Id.lblTitle).Text = titleText;
                this.AddView(contentView);
            }   
        }
    }
}
