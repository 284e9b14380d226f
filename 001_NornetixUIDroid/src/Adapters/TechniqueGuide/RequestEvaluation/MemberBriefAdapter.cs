/*
 * Spinner adapters for the evaluation request form. MemberBriefAdapter shows group member briefs:
 * it inflates one layout for the closed spinner and another for dropdown rows, and fills each
 * through ResetViewUI with a holder type. It also exposes a completion filter that is given this
 * adapter and the same items. MSEArraySpinnerAdapter does the same for a string array, using its
 * own dropdown layout.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Presentation.Common.Options;
using Nornetix.UI.Droid.Extensions;
using System.Linq;
using Environment = Android.OS.Environment;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.RequestEvaluation
{
    /// <summary>
    /// Positions are resolved through ElementAt on the enumerable, so every Count, GetItem and
    /// GetView call walks the sequence again.
    /// </summary>
    public class MemberBriefAdapter : BaseAdapter, IFilterable
    {
        private IEnumerable<GroupMemberBrief> items;

        public MemberBriefAdapter(IEnumerable<GroupMemberBrief> items)
        {
            this.items = items;
            // The filter gets this adapter and the same enumerable it was built with.
            Filter = new MemberBriefCompletionFilter()
            {
                Adapter = this,
                Items = items,
            };
        }

        public override int Count => items.Count();

        public Filter Filter { get; set; }

        /// <summary>
        /// Each call wraps the brief in a new holder, because BaseAdapter has to return a Java
        /// object.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            var holder = new GroupMemberBriefViewHolder();
            holder.UpdateData(items.ElementAt(position));
            return holder;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled view is reused as is, and ResetViewUI refills it with the brief at this
            // position.
            var view = convertView ?? LayoutInflater.From(parent.Context).Inflate(Resource.Layout.spinner_fragment, parent, false);

            view.ResetViewUI<GroupMemberBriefSpinnerValueViewHolder, GroupMemberBrief>(items.ElementAt(position));

            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // Dropdown rows use a different layout and holder type from the closed spinner's view.
            var view = convertView ?? LayoutInflater.From(parent.Context).Inflate(Resource.Layout.select_dialog_item_material, parent, false);

            view.ResetViewUI<GroupMemberBriefViewHolder, GroupMemberBrief>(items.ElementAt(position));

            return view;
        }
    }

    public class MSEArraySpinnerAdapter : ArrayAdapter
    {
        /// <summary>
        /// Set only by the string[] constructor; GetView and GetDropDownView read positions from
        /// this array rather than from the base adapter's list.
        /// </summary>
        private string[] items;

        public MSEArraySpinnerAdapter(Context context, int resource) : base(context, resource)
        {
        }

        public MSEArraySpinnerAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId)
        {
        }

        public MSEArraySpinnerAdapter(Context context, int resource, IList objects) : base(context, resource, objects)
        {
        }

        public MSEArraySpinnerAdapter(Context context, int resource, Java.Lang.Object[] objects) : base(context, resource, objects)
        {
        }

        public MSEArraySpinnerAdapter(Context context, int resource, int textViewResourceId, IList objects) : base(context, resource, textViewResourceId, objects)
        {
        }

        public MSEArraySpinnerAdapter(Context context, int resource, int textViewResourceId, Java.Lang.Object[] objects) : base(context, resource, textViewResourceId, objects)
        {
        }

        /// <summary>
        /// The array is passed to the base as an IList and also kept in items for the overridden
        /// views.
        /// </summary>
        public MSEArraySpinnerAdapter(Context context, int resource, int textViewResourceId, string[] objects) : base(context, resource, textViewResourceId, (IList)objects)
        {
            items = objects;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(Resource.Layout.spinner_fragment, parent, false);

            // The closed spinner and the dropdown use the same holder type but different layouts.
            view.ResetViewUI<GroupMemberBriefSpinnerValueViewHolder, string>(items[position]);

            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(Resource.Layout.mse_dropdown_item, parent, false);

            view.ResetViewUI<GroupMemberBriefSpinnerValueViewHolder, string>(items[position]);

            return view;
        }
    }
}
