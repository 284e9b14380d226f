/*
 * Wraps an arbitrary view in a ConstraintLayout so that one recycled holder can show different
 * content over time. Create builds the match-parent-wide container, and SetContent swaps the
 * hosted child, pinning it to all four edges of the container.
 */
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public class ContainerViewHolder : RecyclerView.ViewHolder
    {
        private readonly ConstraintLayout layout;
        private View content;

        /// <summary>
        /// The container is the holder's item view, so its layout params, set in Create, decide the
        /// row size.
        /// </summary>
        private ContainerViewHolder(ConstraintLayout layout) : base(layout) => this.layout = layout;

        public View Content
        {
            get => content;
            // A width of 0 in ConstraintLayout means match-constraint, so with both side
            // constraints the content stretches to the container's width while the height wraps.
            set => SetContent(value, 0, ViewGroup.LayoutParams.WrapContent);
        }

        /// <summary>
        /// Passing null removes the current content and leaves the container empty.
        /// </summary>
        public void SetContent(View view, int width, int height)
        {
            if (content != null)
            {
                layout.RemoveView(content);
                content = null;
            }

            content = view;
            if (content != null)
            {
                // Android refuses to add a view that already has a parent, so the view is first
                // detached from wherever it currently lives.
                if (content.Parent is ViewGroup parent)
                    parent.RemoveView(content);

                // Constraint id 0 is the parent, so every edge of the content is tied to the
                // container.
                var lp = new ConstraintLayout.LayoutParams(width, height) { LeftToLeft = 0, TopToTop = 0, RightToRight = 0, BottomToBottom = 0 };
                layout.AddView(content, lp);
            }
        }

        public static ContainerViewHolder Create(ViewGroup parent)
        {
            var layout = new ConstraintLayout(parent.Context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) };
            return new ContainerViewHolder(layout);
        }
    }
}
