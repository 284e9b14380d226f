/*
 * Lists the items of a Selection of specialities as rows, each with a name, a coloured bullet and
 * a tick that marks it as selected. It also acts as an expandable section, so a section-based list
 * can ask it for a name, an icon, a child count and child views. ReuseView passes through GetView,
 * and each call rebuilds the row's text, selected style and icon from the selection model, so
 * recycled rows show nothing from their previous item.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Java.Lang;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common.Selections;
using Nornetix.Core.Presentation.Common.UITheme;
using System.Linq;
using Android.Graphics;
using AndroidX.Core.Content;

namespace Nornetix.UI.Droid.Adapters
{
    public class SpecialitySelectionAdapter : BaseAdapter, IExpandableSectionAdapter
    {
        readonly AppCompatActivity context;
        private Selection<Speciality> selectionModel;

        public SpecialitySelectionAdapter(
            AppCompatActivity context,
            Selection<Speciality> selectionModel)
        {
            this.context = context;
            this.selectionModel = selectionModel;
        }

        /// <summary>
        /// Rows match Items one to one; ChildrenCount reports the same number to the expandable
        /// list.
        /// </summary>
        public override int Count => selectionModel.Items.Length;

        public int ChildrenCount => Count;

        /// <summary>
        /// The section title is looked up through the localizer each time it is read.
        /// </summary>
        public string SectionName => Localizer.Localize("CollaborationBoard");

        public int IconResourceId => Resource.Drawable.ico_explore_specialty;

        /// <summary>
        /// No item object is exposed; callers work by position against selectionModel.Items.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // New rows are inflated without a parent, so layout parameters come from the list when
            // it adds the view.
            View view = convertView ?? ((Activity)context).LayoutInflater.Inflate(Resource.Layout.cell_speciality_selection_item, null, false);

            ResetViewUI(view, position);
            return view;
        }

        void ResetViewUI(View view, int p)
        {
            var textName = view.FindViewById<TextView>(Resource.Id.textName);

            textName.Text = selectionModel.Items[p].Title;
            // Contains over SelectedItems decides the style, so selection is by item equality and
            // not by position.
            SetSelectedStyle(view, selectionModel.SelectedItems.Contains(selectionModel.Items[p]));
            ConfigureCellIcons(view, selectionModel.Items[p]);
        }

        public View ReuseView(View convertedView, int childPosition, ViewGroup parent)
        {
            return GetView(childPosition, convertedView, parent);
        }

        /// <summary>
        /// Public so callers can restyle a row right after a tap without a full rebind.
        /// </summary>
        public void SetSelectedStyle(View view, bool isSelected)
        {
            var imgRightMarker = view.FindViewById<ImageView>(Resource.Id.imgRightMarker);
            var textName = view.FindViewById<TextView>(Resource.Id.textName);

            if (isSelected)
            {
                textName.SetTypeface(null, TypefaceStyle.Bold);
                imgRightMarker.SetImageResource(Resource.Drawable.ico_tick_small);
                // The tick is tinted with the app's blue colour resource, resolved against the
                // activity context.
                imgRightMarker.SetColorFilter(new Color(ContextCompat.GetColor(context, Resource.Color.nornetix_blue)));
            }
            else
            {
                textName.SetTypeface(null, TypefaceStyle.Normal);
                // Resource id 0 clears the marker image, so an unselected row shows no tick.
                imgRightMarker.SetImageResource(0);
            }
        }

        void ConfigureCellIcons(View view, Speciality item)
        {
            var imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
            // The hex string from the colour schema is parsed on the platform side;
            // Color.ParseColor throws if the string cannot be parsed.
            var color = Color.ParseColor(ColorSchema.Current.GetSpecialtyColor(item.Id));

            // The null-conditional calls let layouts without an imgIcon view bind without error.
            imgIcon?.SetImageResource(Resource.Drawable.ico_speciality_bullet);
            imgIcon?.SetColorFilter(color);
        }
    }
}
