/*
 * Backs a filter group header row. It shows the group's enum name in upper case and tints the
 * group icon in a color chosen per group. Initialize unwraps the node data to get the tree node's
 * content as a FilterGroupItem.
 */
using System;

using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class FilterGroupViewHolder :
        RecyclerView.ViewHolder
    {
        public TextView Name { get; }
        public ImageView FilterGroupIcon { get; }

        public FilterGroupViewHolder(
            View itemView) :
            base(itemView)
        {
            Name = itemView.FindViewById<TextView>(Resource.Id.name);
            FilterGroupIcon = itemView.FindViewById<ImageView>(Resource.Id.filter_group_icon);
        }

        public static FilterGroupViewHolder Create(
            ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_selected_filter_group, parent, false);
            return new FilterGroupViewHolder(view);
        }

        public void Initialize(
            Node node)
        {
            var filterGroup = node
                .GetData<ITreeNode>()
                .NodeContent
                .GetData<FilterGroupItem>();

            // The name comes straight from the enum member. For example, FilterGroupItem.Quality
            // is shown as "QUALITY".
            Name.Text = Enum.GetName(typeof(FilterGroupItem), filterGroup).ToUpper();
            // Transparent is the default, so any group not listed below gets an icon with no
            // visible tint.
            var color = Android.Graphics.Color.Transparent;
            switch (filterGroup)
            {
                case FilterGroupItem.General:
                    color = "#6a7ca6".HexAsColor();
                    break;
                case FilterGroupItem.Quality:
                    color = "#75b2ea".HexAsColor();
                    break;
                case FilterGroupItem.Personal:
                    color = "#cd255d".HexAsColor();
                    break;
            }

            // The tint is applied as a color filter over the icon's existing image and does not
            // replace the drawable.
            FilterGroupIcon.SetColorFilter(color);
            FilterGroupIcon.RequestLayout();
        }
    }
}
