/*
 * Shows a person's education records as a nested list inside one row of an outer RecyclerView. The
 * outer holder inflates its layout and sets up an inner RecyclerView with a layout manager whose
 * vertical scrolling is switched off, dividers, a slide-down animator and a reversed child drawing
 * order. SetAdapter then binds a list of education records through a private adapter. The adapter
 * creates an item holder per row, fills in the school name, type label and logo, and attaches a
 * click handler that passes the record to the caller's callback only when the record's school URL
 * is an absolute http or https address.
 */
namespace Nornetix.UI.Droid.Fragments.Person;

using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Com.Elretia.Itemanimators;
using CrossCutting;
using Framework.Recycling;
using Helpers;

public class PersonEducationViewHolder : RecyclerView.ViewHolder
{
	public PersonEducationViewHolder(View itemView) : base(itemView)
	{
		Recycler = itemView.FindViewById<RecyclerView>(Resource.Id.recycler);
		var layoutManager = new CustomLinearLayoutManager(itemView.Context);

		// With vertical scrolling off, the inner list does not take vertical scroll gestures.
		layoutManager.SetVerticallyScrollEnabled(false);

		Recycler.SetLayoutManager(layoutManager);
		Recycler.AddItemDecoration(new DividerItemDecoration(itemView.Context, DividerItemDecoration.Horizontal));
		Recycler.SetItemAnimator(new SlideDownAlphaAnimator());
		Recycler.SetChildDrawingOrderCallback(new ReverseOrderChildDrawingCallback());
	}

	public static PersonEducationViewHolder Create(ViewGroup parent)
	{
		View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.person_education_viewholder,
			parent, false);

		return new PersonEducationViewHolder(view);
	}

	public void SetAdapter(List<Nornetix.Core.Data.Users.UserEducationInfo> data, Action<Nornetix.Core.Data.Users.UserEducationInfo> educationOrganizationClick)
	{
		// A new adapter is built on each call and keeps a reference to the given list rather than
		// a copy.
		EducationAdapter adapter = new(data, educationOrganizationClick);

		Recycler.SetAdapter(adapter);
		adapter.NotifyDataSetChanged();
	}

	public RecyclerView Recycler { get; }

	private class CustomLinearLayoutManager : LinearLayoutManager
	{
		/// <summary>
		/// Null means no override, so CanScrollVertically falls back to the base
		/// LinearLayoutManager answer until SetVerticallyScrollEnabled is called.
		/// </summary>
		private bool? canScrollVertically;
		public CustomLinearLayoutManager(Context context) : base(context) { }

		public void SetVerticallyScrollEnabled(bool canScroll)
		{
			canScrollVertically = canScroll;
		}

		public override bool CanScrollVertically()
		{
			return canScrollVertically ?? base.CanScrollVertically();
		}
	}

	public class PersonEducationItemHolder : RecyclerView.ViewHolder
	{
		public PersonEducationItemHolder(View itemView) : base(itemView)
		{
			Title = itemView.FindViewById<TextView>(Resource.Id.title);
			Label = itemView.FindViewById<TextView>(Resource.Id.label);
			Logo = itemView.FindViewById<ImageView>(Resource.Id.logo);
		}

		public static PersonEducationItemHolder Create(ViewGroup parent)
		{
			View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_person_education, parent, false);

			return new PersonEducationItemHolder(view);
		}

		public void SetLogo(string logo)
		{
			bool validLogo = false;

			// A null or empty logo skips parsing and gets the placeholder.
			if (!string.IsNullOrEmpty(logo))
			{
				validLogo = Uri.TryCreate(logo, UriKind.Absolute, out Uri uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
			}

			if (validLogo)
			{
				Logo.GetImageBitmapFromUrl(logo);
			}
			else
			{
				Logo.SetImageResource(Resource.Drawable.ic_school_image_place_holder);
			}

			Logo.RequestLayout();
		}

		public TextView Label { get; }
		public TextView Title { get; }
		public ImageView Logo { get; }
		/// <summary>
		/// Keeps the handler last attached to ItemView.Click, so a later bind can detach exactly
		/// that delegate.
		/// </summary>
		public EventHandler EducationOrganizationClickHandler { get; set; }
	}

	private class EducationAdapter : RecyclerView.Adapter
	{
		private List<Nornetix.Core.Data.Users.UserEducationInfo> education;
		private Action<Nornetix.Core.Data.Users.UserEducationInfo> educationOrganizationClick;

		public EducationAdapter(List<Nornetix.Core.Data.Users.UserEducationInfo> education, Action<Nornetix.Core.Data.Users.UserEducationInfo> educationOrganizationClick)
		{
			this.education = education;
			this.educationOrganizationClick = educationOrganizationClick;
		}

		public override int ItemCount => education.Count();

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			return PersonEducationItemHolder.Create(parent);
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var typedHolder = (PersonEducationItemHolder)holder;
			var item = education.ElementAt(position);

			// Holders are reused for other positions, so without this removal a recycled row would
			// raise the callback once for each item it had ever been bound to.
			if (typedHolder.EducationOrganizationClickHandler != null)
			{
				typedHolder.ItemView.Click -= typedHolder.EducationOrganizationClickHandler;
			}

			// The handler reaches the adapter's callback through the me argument instead of
			// capturing the adapter, and captures only the item for this bind.
			typedHolder.EducationOrganizationClickHandler = Weak.EventHandler(this, (me) =>
			{
				bool validUri = false;

				// Rows whose SchoolUrl is empty or is not an absolute http or https address accept
				// the click but do nothing.
				if (!string.IsNullOrEmpty(item.SchoolUrl))
				{
					validUri = Uri.TryCreate(item.SchoolUrl, UriKind.Absolute, out Uri uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
				}

				if (validUri)
				{
					me.educationOrganizationClick?.Invoke(item);
				}
			});

			typedHolder.ItemView.Click += typedHolder.EducationOrganizationClickHandler;

			// Any type not listed here maps to null, so the label shows no text.
			string educationType = item.EducationType switch
			{
				Core.Data.Users.EducationType.Undergraduate => "UNDERGRADUATE",
				Core.Data.Users.EducationType.MedicalProffessionalSchool => "MEDICAL / PROFESSIONAL SCHOOL",
				Core.Data.Users.EducationType.Internship => "INTERNSHIP",
				Core.Data.Users.EducationType.Residency => "RESIDENCY",
				Core.Data.Users.EducationType.Fellowship => "FELLOWSHIP",
				_ => null,
			};

			typedHolder.Title.Text = item.School;
			typedHolder.Label.Text = educationType;
			// Runs on every bind, so a recycled row always replaces the previous item's logo with
			// either the new URL image or the placeholder.
			typedHolder.SetLogo(item.LogoUrl);
		}
	}
}
