/*
 * Shows a sponsor's overview tab as one vertical list built from a tree of typed nodes. The
 * fragment borrows its view model from the parent SponsorViewFragment, creates a bare RecyclerView
 * in OnCreateView, and after view state is restored binds ViewModel.Sponsor so that each change
 * builds a fresh Adapter, or sets none when the sponsor is null. The adapter assembles the tree
 * once in its constructor from sections that yield nothing when their data is empty. It then maps
 * every list position to a node through the tree. Each node's NodeType picks both the view holder
 * to create and the data type read when binding. Taps on person rows are routed back to
 * ViewModel.ShowPerson.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Java.Lang;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Sponsors;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Sponsors;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Text;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Fragments.Base;
using System.Collections.Generic;
using System.Linq;
using Android.Text;
using Android.Text.Style;
using Nornetix.CrossCutting.Extensions;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using ADrawables = Android.Graphics.Drawables;
using AViews = Android.Views;
using AWidget = Android.Widget;
using Sponsor = Nornetix.Core.Data.Sponsors.Sponsor;

namespace Nornetix.UI.Droid.Features.Sponsors
{
    public class OverviewTabFragment : BaseViewModelFragment2<OverviewTabViewModel>
    {
        private RecyclerView recyclerView;

        public override OverviewTabViewModel GetModelInstance()
        {
            // The parent fragment must be a SponsorViewFragment; the cast throws otherwise, so
            // this tab only works when hosted there.
            return ((SponsorViewFragment) ParentFragment).ViewModel.OverviewTab;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            recyclerView = new RecyclerView(Context);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            // Tells the RecyclerView that changes to its items do not change its own size.
            recyclerView.HasFixedSize = true;
            return recyclerView.MakeRelative();
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
                
            // The binding is kept in Bindings, and every later change of ViewModel.Sponsor runs
            // SetSponsor, which replaces the whole adapter rather than updating rows. recyclerView
            // already exists here because OnCreateView runs earlier in the fragment lifecycle.
            Bindings.Add(this.SetBinding(() => ViewModel.Sponsor).WhenSourceChanges(SetSponsor));
        }

        private void SetSponsor()
        {
            var data = ViewModel.Sponsor;

            // A null sponsor yields a null adapter, which clears the list instead of leaving the
            // previous sponsor's rows.
            var adapter = data != null
                ? new Adapter(data)
                {
                    OnPersonClick = ViewModel.ShowPerson.Execute
                }
                : null;

            recyclerView.SetAdapter(adapter);
        }

        private class Adapter : RecyclerAdapter
        {
            /// <summary>
            /// These values are stored as each node's NodeType and returned as the RecyclerView
            /// view type. The create switch and the bind switch must use the same constants. Any
            /// other value falls through to EmptyViewHolder and is never bound.
            /// </summary>
            private const int Type_EventsCount = 1;
            private const int Type_SectionHeader = 2;
            private const int Type_Person = 3;
            private const int Type_Map = 4;
            private const int Type_Text = 5;
            private const int Type_Space = 6;

            /// <summary>
            /// Built once per sponsor; item count, view types, binding and clicks all resolve
            /// positions through it.
            /// </summary>
            private readonly Tree tree;

            public Adapter(Sponsor sponsor)
            {
                // Turns each SponsoredEventsCount into one top-level row. A null statistic gives
                // an empty sequence, so the root gets no event rows rather than failing.
                IEnumerable<Node> EventStatistic(Sponsor data)
                {
                    return data.SponsoredEventsStatistic?.Select(count => new Node { NodeType = Type_EventsCount, Data = count })
                           ?? Enumerable.Empty<Node>();
                }

                // The order of these Add calls is the order on screen. A section helper that hits
                // yield break contributes no node, so, for example, a sponsor with no description
                // goes straight from the event rows to the person sections.
                var root = new Tree();
                root.Children.Add(EventStatistic(sponsor));
                root.Children.Add(DescriptionSection(sponsor));
                root.Children.Add(PersonsSection("CONSULTING SURGEONS", sponsor.ConsultingSurgeons));
                root.Children.Add(PersonsSection("COMPANY REPRESENTATIVES", sponsor.IndustryRepresentatives));
                root.Children.Add(LocationSection(sponsor));
                tree = root;
            }

            /// <summary>
            /// Set by the fragment; while it is null, taps on person rows do nothing because of the
            /// ?.Invoke.
            /// </summary>
            public System.Action<UserInfo> OnPersonClick { get; set; }

            /// <summary>
            /// The count comes from the tree's descendants, so it has to agree with the positions
            /// GetNode accepts in the methods below.
            /// </summary>
            public override int ItemCount => tree.GetDescendantsCount();

            public override int GetItemViewType(int position)
            {
                return tree.GetNode(position).NodeType;
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                return viewType switch
                {
                    Type_EventsCount => EventsCountViewHolder.Create(parent),
                    Type_SectionHeader => SectionHeaderViewHolder.Create(parent),
                    Type_Text => TextViewHolder.Create(parent),
                    Type_Person => CreatePersonViewHolder(parent),
                    Type_Map => LocationViewHolder.Create(parent),
                    Type_Space => SpaceViewHolder.Create(parent),
                    _ => EmptyViewHolder.Create(parent)
                };
            }

            /// <summary>
            /// holder.ItemViewType is the value GetItemViewType returned, and the GetData type must
            /// match what the builders stored. Headers store Header, text and map nodes store
            /// string and Location, person nodes store UserInfo, space nodes store float (20f) and
            /// event rows store SponsoredEventsCount.
            /// </summary>
            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var node = tree.GetNode(position);

                switch (holder.ItemViewType)
                {
                    case Type_EventsCount:
                        var count = node.GetData<SponsoredEventsCount>();
                        ((EventsCountViewHolder) holder).SetCount(count);
                        break;

                    case Type_SectionHeader:
                        var header = node.GetData<Header>();
                        var sectionHeader = (SectionHeaderViewHolder)holder;
                        sectionHeader.SetTitle(header.Title);
                        sectionHeader.SetSeparatorVisible(!header.SeparatorHidden);
                        break;

                    case Type_Text:
                        var text = node.GetData<string>();
                        ((TextViewHolder) holder).SetText(text);
                        break;

                    case Type_Person:
                        var person = node.GetData<UserInfo>();
                        ((PersonViewHolder) holder).SetPerson(person);
                        break;

                    case Type_Map:
                        var location = node.GetData<Location>();
                        ((LocationViewHolder) holder).SetLocation(location);
                        break;

                    case Type_Space:
                        var height = node.GetData<float>();
                        ((SpaceViewHolder) holder).SetHeight(height);
                        break;
                }
            }

            /// <summary>
            /// The click handler is attached once when the holder is created. It looks up the node
            /// at the position supplied on each click, so a recycled holder reports the person it
            /// currently shows.
            /// </summary>
            private PersonViewHolder CreatePersonViewHolder(ViewGroup parent)
            {
                var holder = PersonViewHolder.Create(parent);
                
                ((PersonViewHolder) holder).PhotoView.Impression.Location = Nornetix.Core.Data.Analytics.TargetLocationTypeEnum.SponsorDetailsCompanyRepresentativeList.IntStr();
                
                holder.OnClick((_, position) => { OnPersonClick?.Invoke(tree.GetNode(position).GetData<UserInfo>()); });

                return holder;
            }

            /// <summary>
            /// With no description there is no section. Otherwise one header with its separator
            /// hidden holds a single text child. Only this section hides the separator, because the
            /// other headers keep the default false.
            /// </summary>
            private static IEnumerable<Node> DescriptionSection(Sponsor sponsor)
            {
                if (string.IsNullOrEmpty(sponsor.Description))
                {
                    yield break;
                }

                var section = new Node { NodeType = Type_SectionHeader };
                section.Data = new Header { Title = "DESCRIPTION", SeparatorHidden = true };
                section.Expanded = true;
                section.Children.Add(TextNode(sponsor.Description));
                yield return section;
            }

            /// <summary>
            /// An empty list adds no header at all. Otherwise the header's children are one person
            /// node per entry followed by a 20f space node. For example, three surgeons give a
            /// header with four children.
            /// </summary>
            private static IEnumerable<Node> PersonsSection(string name, IList<UserInfo> persons)
            {
                if (persons.Count == 0)
                {
                    yield break;
                }

                var section = new Node { NodeType = Type_SectionHeader };
                section.Data = new Header { Title = name };
                section.Expanded = true;
                section.Children.Add(persons.Select(person => PersonNode(person)));
                section.Children.Add(SpaceNode(20f));
                yield return section;
            }

            private static Node PersonNode(UserInfo person)
            {
                return new Node { NodeType = Type_Person, Data = person };
            }

            /// <summary>
            /// A missing location or an empty address drops the whole section. Otherwise the header
            /// holds the address text first and then the map row for the same Location.
            /// </summary>
            private static IEnumerable<Node> LocationSection(Sponsor sponsor)
            {
                if (string.IsNullOrEmpty(sponsor.Location?.Address))
                {
                    yield break;
                }

                var section = new Node { NodeType = Type_SectionHeader };
                section.Data = new Header { Title = "LOCATION" };
                section.Expanded = true;
                section.Children.Add(TextNode(sponsor.Location.Address));
                section.Children.Add(new Node { NodeType = Type_Map, Data = sponsor.Location });
                yield return section;
            }

            private static Node TextNode(string text)
            {
                return new Node { NodeType = Type_Text, Data = text };
            }

            private static Node SpaceNode(float height)
            {
                return new Node { NodeType = Type_Space, Data = height };
            }

            /// <summary>
            /// Inflates item_sponsor_tier. The constructor styles the top divider with a
            /// stroke-only border and fills the line view with the same colour. The border width
            /// comes from GetPx(1).
            /// </summary>
            private class EventsCountViewHolder : RecyclerView.ViewHolder
            {
                private EventsCountViewHolder(View itemView) : base(itemView)
                {
                    TierIcon = itemView.FindViewById<AWidget.ImageView>(Resource.Id.item_sponsors_tiers_tier_icon);
                    TierName = itemView.FindViewById<AWidget.TextView>(Resource.Id.item_sponsors_tiers_tier_name);
                    NumberLabel = itemView.FindViewById<AWidget.TextView>(Resource.Id.item_sponsors_tiers_number_label);
                    DimensionLabel = itemView.FindViewById<AWidget.TextView>(Resource.Id.item_sponsors_tiers_dimension_label);


                    var backgroundColor = ColorExtensions.HexAsColor("#EFEFF4");
                    var border = new ADrawables.GradientDrawable();
                    border.SetStroke(itemView.Context.GetPx(1), backgroundColor);

                    var topLine = itemView.FindViewById(Resource.Id.item_sponsor_tier_top_divider);
                    var line = itemView.FindViewById(Resource.Id.item_sponsor_tier_line);

                    topLine.Background = border;
                    line.Background = new ADrawables.ColorDrawable(backgroundColor);
                }

                private AWidget.ImageView TierIcon { get; set; }
                private AWidget.TextView TierName { get; set; }
                private AWidget.TextView NumberLabel { get; set; }
                private AWidget.TextView DimensionLabel { get; set; }

                public void SetCount(SponsoredEventsCount count)
                {
                    TierIcon.SetImageResource(TierIcons.GetIconResourceId(count.Tier.Type));
                    TierName.SetText(GetTierName(count.Tier.Name), AWidget.TextView.BufferType.Normal);
                    NumberLabel.Text = count.EventsCount.ToString();
                    // Only counts above one read "Events", so both 0 and 1 show "Event".
                    DimensionLabel.Text = count.EventsCount > 1 ? "Events" : "Event";
                }

                /// <summary>
                /// The bold span is laid over the placeholder's range before Replace swaps that
                /// range for the tier name. This targets the style at the name rather than the word
                /// "Sponsor". The code reads entries[0], so the template must contain at least one
                /// placeholder.
                /// </summary>
                private ICharSequence GetTierName(string name)
                {
                    var text = "{0} Sponsor";

                    var result = new SpannableStringBuilder(text);

                    var entries = FormatStringParser.Parse(text);
                    var entry = entries[0];

                    result.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), entry.StartIndex, entry.StartIndex + entry.Length, SpanTypes.InclusiveExclusive);

                    result.Replace(entry.StartIndex, entry.StartIndex + entry.Length, name);

                    return result;
                }

                public static EventsCountViewHolder Create(ViewGroup parent)
                {
                    return new EventsCountViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_sponsor_tier, parent, false));
                }
            }

            /// <summary>
            /// The inflated view_static_text root is cast straight to TextView, so that layout's
            /// root has to be a TextView.
            /// </summary>
            private class TextViewHolder : RecyclerView.ViewHolder
            {
                private readonly AWidget.TextView textView;

                private TextViewHolder(View itemView) : base(itemView)
                {
                    textView = (AWidget.TextView) itemView;
                }

                public void SetText(string text)
                {
                    textView.Text = text;
                }

                public static TextViewHolder Create(ViewGroup parent)
                {
                    return new TextViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.view_static_text, parent, false));
                }
            }

            private class LocationViewHolder : RecyclerView.ViewHolder
            {
                private readonly Controls.MapPreview mapView;

                private LocationViewHolder(View itemView) : base(itemView)
                {
                    mapView = (Controls.MapPreview) itemView;
                }

                /// <summary>
                /// The map preview is built in code rather than inflated. Its width is -1, which is
                /// Android's MATCH_PARENT, and its height is GetPx(192).
                /// </summary>
                public static LocationViewHolder Create(ViewGroup parent)
                {
                    var mapView = new Controls.MapPreview(parent.Context)
                    {
                        LayoutParameters = new ViewGroup.LayoutParams(-1, parent.Context.GetPx(192))
                    };

                    return new LocationViewHolder(mapView);
                }

                public void SetLocation(Location location)
                {
                    // A null location passes a null address through rather than throwing.
                    mapView.SetAddress(location?.Address);
                }
            }

            /// <summary>
            /// Payload of section header nodes. SeparatorHidden defaults to false, so a header
            /// shows its separator unless a builder sets this.
            /// </summary>
            private class Header
            {
                public string Title { get; set; }
                
                public bool SeparatorHidden { get; set; }
            }
        }
    }
}
