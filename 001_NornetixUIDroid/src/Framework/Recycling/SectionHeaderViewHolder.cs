using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    /// <summary>
    /// A section's title in a list, with a separator line above it that can be hidden.
    /// </summary>
    public class SectionHeaderViewHolder : RecyclerView.ViewHolder
    {
        private readonly View separator;
        private readonly TextView title;

        private SectionHeaderViewHolder(LinearLayout itemView, View separator, TextView title) : base(itemView)
        {
            this.separator = separator;
            this.title = title;
        }

        public void SetTitle(string text)
        {
            title.Text = text;
        }

        public void SetSeparatorVisible(bool visible)
        {
            separator.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        public static SectionHeaderViewHolder Create(ViewGroup parent)
        {
            var context = parent.Context;
            var layout = new LinearLayout(context) { Orientation = Orientation.Vertical };
            layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            var separator = new View(context);
            separator.SetBackgroundColor(Color.LightGray);
            layout.AddView(separator, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, context.GetPx(1f)));
            var title = new TextView(context);
            var padding = context.GetPx(16f);
            title.SetPadding(padding, padding, padding, padding / 2);
            layout.AddView(title, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            return new SectionHeaderViewHolder(layout, separator, title);
        }
    }
}
