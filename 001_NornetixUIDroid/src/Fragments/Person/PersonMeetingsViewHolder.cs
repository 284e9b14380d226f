/*
 * Shows a person's meetings as a nested list inside one row of an outer RecyclerView. The holder's
 * constructor sets up a layout manager that cannot scroll vertically, plus divider, animator and
 * drawing-order helpers. SetAdapter then builds a fresh MeetingsAdapter around the caller's list
 * and click action. For each meeting, MeetingsAdapter binds a PersonMeetingItemHolder, filling in
 * the name, formatted date and logo. Because holders are reused, each bind detaches the previous
 * click handler before it attaches a new one.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Users;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Framework.Recycling;
using Com.Elretia.Itemanimators;
using System.Collections.Generic;
using Nornetix.UI.Droid.Helpers;
using Android.Widget;
using System;
using System.Linq;
using DividerItemDecoration = AndroidX.RecyclerView.Widget.DividerItemDecoration;

namespace Nornetix.UI.Droid.Fragments.Person;

public class PersonMeetingsViewHolder : RecyclerView.ViewHolder
{
    public RecyclerView Recycler { get; }

    public PersonMeetingsViewHolder(View itemView) : base(itemView)
    {
        Recycler = itemView.FindViewById<RecyclerView>(Resource.Id.recycler);
        var layoutManager = new CustomLinearLayoutManager(itemView.Context);
        
        // With vertical scrolling off, this inner list never scrolls on its own.
        layoutManager.SetVerticallyScrollEnabled(false);
        Recycler.SetLayoutManager(layoutManager);
        Recycler.AddItemDecoration(new DividerItemDecoration(itemView.Context, DividerItemDecoration.Horizontal));
        Recycler.SetItemAnimator(new SlideDownAlphaAnimator());
        Recycler.SetChildDrawingOrderCallback(new ReverseOrderChildDrawingCallback());
    }

    public static PersonMeetingsViewHolder Create(ViewGroup parent)
    {
        var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PersonMeetingsCell, parent, false);
        return new PersonMeetingsViewHolder(view);
    }
    
    /// <summary>
    /// Each call replaces the adapter. The list is kept by reference, so later changes to it need a
    /// notify call to show up.
    /// </summary>
    public void SetAdapter(List<MeetingInfo> data, Action<MeetingInfo> onMeetingClick)
    {
        var adapter = new MeetingsAdapter(data, onMeetingClick);
        
        Recycler.SetAdapter(adapter);
        adapter.NotifyDataSetChanged();
    }
    
    private class CustomLinearLayoutManager(Android.Content.Context context) : LinearLayoutManager(context)
    {
        /// <summary>
        /// Null means no override was set, so the base LinearLayoutManager behaviour is used.
        /// </summary>
        private bool? canScrollVertically = null;
        
        public void SetVerticallyScrollEnabled(bool canScroll)
        {
            canScrollVertically = canScroll;
        }

        public override bool CanScrollVertically()
        {
            // After SetVerticallyScrollEnabled(false) this returns false. Before any call it
            // returns whatever the base class returns.
            return canScrollVertically ?? base.CanScrollVertically();
        }
    }
    
    private class PersonMeetingItemHolder : RecyclerView.ViewHolder
    {
        public TextView Name { get; }
        
        public TextView Date { get; }
        
        public ImageView Logo { get; }

        /// <summary>
        /// The current handler is stored so the next bind can unsubscribe it from ItemView.Click.
        /// </summary>
        public EventHandler MeetingClickHandler { get; set; }

        public PersonMeetingItemHolder(View itemView) : base(itemView)
        {
            Name = itemView.FindViewById<TextView>(Resource.Id.name);
            Date = itemView.FindViewById<TextView>(Resource.Id.date);
            Logo = itemView.FindViewById<ImageView>(Resource.Id.logo);
        }
        
        public static PersonMeetingItemHolder Create(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.PersonMeetingItem, parent, false);
            return new PersonMeetingItemHolder(view);
        }
        
        public void SetLogo(string logo)
        {
            var isUrl = false;
            
            // Only absolute http or https strings count as URLs. For example, "logo.png" fails the
            // absolute parse, and an ftp address fails the scheme check, so both show the fallback
            // drawable.
            if (!string.IsNullOrEmpty(logo))
            {
                isUrl = Uri.TryCreate(logo, UriKind.Absolute, out var uriResult)
                        && (uriResult.Scheme.Equals(Uri.UriSchemeHttp)
                        || uriResult.Scheme.Equals(Uri.UriSchemeHttps));
            }

            if (isUrl)
            {
                Logo.GetImageBitmapFromUrl(logo);
            }
            else
            {
                Logo.SetImageResource(Resource.Drawable.vellanix_100x100);
            }
            
            Logo.RequestLayout();
        }
    }
    
    private class MeetingsAdapter : RecyclerView.Adapter
    {
        private List<MeetingInfo> meetings;
        private Action<MeetingInfo> onMeetingClick;

        public MeetingsAdapter(List<MeetingInfo> meetings, Action<MeetingInfo> onMeetingClick)
        {
            this.meetings = meetings;
            this.onMeetingClick = onMeetingClick;
        }

        public override int ItemCount => meetings.Count();

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = PersonMeetingItemHolder.Create(parent);
            
            return inflater;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // This cast holds because OnCreateViewHolder only ever creates
            // PersonMeetingItemHolder.
            var h = (PersonMeetingItemHolder)holder;
            var item = meetings.ElementAt(position);

            // A recycled holder still carries the handler for the item it showed before. Without
            // this removal, one tap would fire the callback for both the old and the new meeting.
            if (h.MeetingClickHandler != null)
            {
                h.ItemView.Click -= h.MeetingClickHandler;
            }

            // The lambda captures this position's item, so a tap reports the meeting currently
            // bound to the row.
            h.MeetingClickHandler = Weak.EventHandler<MeetingsAdapter>(this, me =>
            {
                onMeetingClick?.Invoke(item);
            });
            
            h.ItemView.Click += h.MeetingClickHandler;
            h.Name.Text = item.Name;
            // A missing date leaves the text empty. Otherwise the date appears as an abbreviated
            // month, a two-digit day and a four-digit year, formatted for the current culture.
            h.Date.Text = item.Date?.ToString("MMM dd, yyyy");
            h.SetLogo(item.LogoUrl);
        }
    }
}
