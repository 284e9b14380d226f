/*
 * Supplies left divider insets to InsetDividerItemDecorator from each row's view holder. A holder
 * implementing IHasDividerInset gives its own inset, and every other holder uses the default
 * passed to the constructor. An inset equal to NoDivider (-1) marks a row that has no divider.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    internal class ViewHolderInsetsProvider : InsetDividerItemDecorator.InsetsProvider
    {
        public const int NoDivider = -1;

        private readonly int defaultInset;

        public ViewHolderInsetsProvider(int defaultInset = 0)
        {
            this.defaultInset = defaultInset;
        }

        public override void GetDividerInsets(RecyclerView parent, int position, Rect insets)
        {
            // The position is used as an index among the currently attached children, through
            // GetChildAt.
            var child = parent.GetChildAt(position);
            var holder = parent.GetChildViewHolder(child);
            int left = GetInsetOrDefault(holder);
            insets.Set(left, 0, 0, 0);
        }

        public override bool ViewHasDivider(RecyclerView parent, View view)
        {
            var holder = parent.GetChildViewHolder(view);
            return GetInsetOrDefault(holder) != NoDivider;
        }

        private int GetInsetOrDefault(RecyclerView.ViewHolder holder)
        {
            int inset = defaultInset;
            if (holder is IHasDividerInset hasInset)
            {
                inset = hasInset.DividerInset;
            }
            return inset;
        }

        internal interface IHasDividerInset
        {
            int DividerInset { get; set; }
        }
    }
}
