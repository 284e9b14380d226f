/*
 * Holds the title and description text views of a parent row in an expandable list. Both views are
 * looked up once, when the holder is built, and the base class is given the chevron icon's id.
 */
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;

namespace Nornetix.UI.Droid.Adapters.QBank.TestMaster.ViewHolders
{
    public class HeaderViewHolder : ExpandableParentViewHolder
    {
        public HeaderViewHolder(View itemView) : base(itemView, Resource.Id.ic_chevron_right)
        {
            TitleTextView = itemView.FindViewById<TextView>(Resource.Id.textview_testmaster_header_title);
            DescriptionTextView = itemView.FindViewById<TextView>(Resource.Id.textview_testmaster_header_description);
        }

        public TextView TitleTextView { get; private set; }
        public TextView DescriptionTextView { get; private set; }
    }
}
