/*
 * Binds one row of the site switch list: Initialize looks up and caches the row's views once, then
 * UpdateData fills them from a SiteInfo and keeps it, so IsThisIsCurrentModel can tell which model
 * the recycled row now shows.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Adapters.SiteSwitch
{
	public class SiteViewHolder : Java.Lang.Object, IViewHolder<SiteInfo>
	{
		private SiteInfo model;
		private TextView description;
		private TextView family;
		private TextView name;
		private ImageView selectedImage;
		private LinearLayout holderLayout;
        private Context context;

		public void Initialize(View view)
        {
            context = view.Context;
			family = view.FindViewById<TextView>(Resource.Id.textview_siteList_family);
			name = view.FindViewById<TextView>(Resource.Id.textview_siteList_name);
			description = view.FindViewById<TextView>(Resource.Id.textview_siteList_description);
			selectedImage = view.FindViewById<ImageView>(Resource.Id.imageview_siteList_status);
			holderLayout = view.FindViewById<LinearLayout>(Resource.Id.layout_siteList_holder);
		}


		public void UpdateData(SiteInfo model)
		{
			this.model = model;

            family.Text = model.Family;
            name.Text = model.Name;
            description.Text = model.Tip;
            description.SetTextColor(Color.ParseColor(model.Appearance.TipColor));
            // The check mark shows only for the current session's site; Invisible rather than Gone
            // keeps the row layout the same for the other rows.
            selectedImage.Visibility = model.Id == App.Session.Site?.SiteId ? ViewStates.Visible : ViewStates.Invisible;

            model.Appearance.ApplySiteNameAppearence(context, holderLayout);
		}


		/// <summary>
		/// Compares with == against the model last passed to UpdateData.
		/// </summary>
		public bool IsThisIsCurrentModel(SiteInfo model)
		{
			return (this.model == model);
		}

    }
}
