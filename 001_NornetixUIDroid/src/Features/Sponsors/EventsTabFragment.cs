/*
 * Lists the events a sponsor supports, with each row showing a thumbnail, name, start date, city
 * and sponsorship tier. The adapter wraps the view model's Events collection. It is built in
 * OnViewStateRestored, after OnCreateView has made the RecyclerView, and it is destroyed with the
 * view in OnDestroyView. A row tap maps its position back to the collection item and passes that
 * item to the OpenEvent command.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Text;
using Nornetix.Core.Data.Sponsors;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Sponsors;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Java.Lang;

namespace Nornetix.UI.Droid.Features.Sponsors;

public class EventsTabFragment : BaseViewModelFragment2<EventsTabViewModel>
{
    private RecyclerView? recyclerView;
    private Adapter? adapter;
    
    public override EventsTabViewModel? GetModelInstance()
    {
        return ((SponsorViewFragment) ParentFragment!).ViewModel!.EventsTab;
    }
    
    public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        recyclerView = new RecyclerView(Context!);
        recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
        recyclerView.HasFixedSize = true;
        return recyclerView.MakeFrame();
    }

    public override void OnViewStateRestored(Bundle? savedInstanceState)
    {
        base.OnViewStateRestored(savedInstanceState);

        // A fresh adapter is built each time the view is recreated, so no adapter outlives its
        // RecyclerView.
        adapter = new Adapter(ViewModel.Events)
        {
            OnEventClick = ViewModel.OpenEvent.Execute
        };
        
        recyclerView.SetAdapter(adapter);
    }

    public override void OnDestroyView()
    {
        base.OnDestroyView();
        
        // Both fields were set during view creation, so they are used here without null checks.
        adapter.Destroy();
        recyclerView.DispatchDestroy();
    }
    
    class Adapter : InfiniteCollectionAdapter<SponsoredEvent>
    {
        public Action<SponsoredEvent>? OnEventClick { get; set; }
        
        public Adapter(InfiniteCollectionEx<SponsoredEvent> collection) : base(collection)
        {
        }

        protected override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Positions index Collection.Items directly, so adapter positions must line up with
            // collection indexes.
            var it = Collection.Items[position];
            var viewHolder = (EventViewHolder) holder;
            viewHolder.SetEvent(it);
            viewHolder.SetFirst(position == 0);
        }

        protected override RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup? parent, int viewType)
        {
            var viewHolder = EventViewHolder.Create(parent!);

            // The item is looked up from the position at click time, not captured when the holder
            // is created, because one holder is rebound to many items.
            viewHolder.OnClick((_, position) =>
            {
                OnEventClick?.Invoke(Collection.Items[position]);
            });

            return viewHolder;
        }
        
        class EventViewHolder : RecyclerView.ViewHolder
        {
            private readonly View separator;
            private readonly ImageView tierIcon;
            private readonly TextView tierName;
            private readonly ImageView thumbnail;
            private readonly TextView name;
            private readonly TextView date;
            private readonly TextView city;
            
            private EventViewHolder(View itemView) : base(itemView)
            {
                separator = itemView.FindViewById(Resource.Id.separator);
                tierIcon = itemView.FindViewById<ImageView>(Resource.Id.tier_icon);
                tierName = itemView.FindViewById<TextView>(Resource.Id.tier_name);
                thumbnail = itemView.FindViewById<ImageView>(Resource.Id.thumbnail);
                name = itemView.FindViewById<TextView>(Resource.Id.name);
                date = itemView.FindViewById<TextView>(Resource.Id.date);
                city = itemView.FindViewById<TextView>(Resource.Id.city);
            }

            public void SetEvent(SponsoredEvent item)
            {
                // Renders the tier name in bold before the word Sponsor. The span is set over the
                // {0} placeholder (characters 0 to 2 of "{0} Sponsor"), and that same range is
                // then replaced by the name. A tier named Gold would read "Gold Sponsor".
                ICharSequence GetTierName(string name)
                {
                    string format = "{0} Sponsor";
                    var paramEntries = FormatStringParser.Parse(format);
                    var text = new SpannableStringBuilder(format);
			
                    text.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), paramEntries[0].StartIndex,
                        paramEntries[0].StartIndex + paramEntries[0].Length, SpanTypes.ExclusiveExclusive);
			
                    text.Replace(paramEntries[0].StartIndex, paramEntries[0].StartIndex + paramEntries[0].Length, name);

                    return text!;
                }
                
                thumbnail.SetImageBitmapFromUrlOrDefault(item.Event.ThumbnailUrl, 0);
                this.name.Text = item.Event.Name;
                // "MMM dd" gives an abbreviated month and a zero-padded day, so the fifth of a
                // month shows as 05. The month name follows the current culture.
                date.Text = item.Event.StartDate.ToString("MMM dd");
                city.Text = item.Event.City;
                tierIcon.SetImageResource(TierIcons.GetIconResourceId(item.Tier.Type));
                tierName.SetText(GetTierName(item.Tier.Name), TextView.BufferType.Normal);
            }

            public void SetFirst(bool isFirst)
            {
                // Rows are recycled, so visibility must be set on every bind. Only position 0
                // hides its separator.
                separator.SetVisibleOrGone(!isFirst);
            }

            public static EventViewHolder Create(ViewGroup parent)
            {
                // The parent supplies layout parameters, but attachToRoot is false because
                // RecyclerView attaches rows itself.
                return new EventViewHolder(LayoutInflater.From(parent.Context)!.Inflate(Resource.Layout.view_sponsored_event, parent, false)!);
            }
        }
    }
}
