/*
 * Builds and drives the header row of an expandable list: Create inflates the row, the constructor
 * looks up its title and toggle icon, and SetExpanded rotates that icon to match the open state.
 * CreateExpandCollapseInteraction adapts a node callback into an expand/collapse decoration,
 * forwarding only the node.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.LearningGoals
{
    public class StudyPlansSectionViewHolder : RecyclerView.ViewHolder,
        IExpandable
    {
        public StudyPlansSectionViewHolder(View itemView) : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.Text);
            Toggler = itemView.FindViewById<ImageView>(Resource.Id.expand_colapse_icon);
        }

        public TextView Title { get; }
        public ImageView Toggler { get; }

        public void SetExpanded(bool expanded, bool animated = false)
        {
            Toggler.ExpandRotate(expanded, animated);
        }

        public static StudyPlansSectionViewHolder Create(ViewGroup parent)
        {
            // Passing false leaves attaching the row to the RecyclerView, which adds item views
            // itself.
            var view = LayoutInflater.From(parent.Context)!.Inflate(Resource.Layout.expandable_item, parent, false);
            return new StudyPlansSectionViewHolder(view);
        }

        public static ITreeNodeViewHolderDecoration CreateExpandCollapseInteraction(Action<Nornetix.CrossCutting.Data.Node> callback)
        {
            return new ExpandCollapseDecoration((n, h) =>
            {
                // A null callback is skipped; the holder argument is ignored.
                callback?.Invoke(n!);
            });
        }
    }
}
