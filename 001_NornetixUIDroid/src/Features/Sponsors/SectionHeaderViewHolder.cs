using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.Sponsors
{
    /// <summary>
    /// Title row of a section of the sponsor overview, with a separator line above it that a
    /// section may hide.
    /// </summary>
    public class SectionHeaderViewHolder : RecyclerView.ViewHolder
    {
        private readonly TextView title;
        private readonly View separator;

        private SectionHeaderViewHolder(View itemView) : base(itemView)
        {
            title = itemView.FindViewById<TextView>(Resource.Id.title);
            separator = itemView.FindViewById(Resource.Id.separator);
        }

        public static SectionHeaderViewHolder Create(ViewGroup parent)
        {
            return new SectionHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_sponsor_section_header, parent, false));
        }

        public void SetTitle(string text)
        {
            title.Text = text;
        }

        public void SetSeparatorVisible(bool visible)
        {
            separator.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
