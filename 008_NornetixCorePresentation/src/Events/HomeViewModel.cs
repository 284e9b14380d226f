/*
 * Builds the event home menu as a tree of nodes. LoadMenu fetches the event and its featured
 * sponsors in parallel, optionally looks up the user's CME group, and passes all three to
 * BuildMenu. BuildMenu turns each section the event carries into a list row, with a count badge
 * where there is one, then appends a CME node and one node per sponsor tier, in that order.
 * Initialize must run first, because the stored link supplies the event id and the title that
 * every navigation target receives. A 403 on load shows a message and navigates back once the
 * screen is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Menus;
using Microsoft.Toolkit.Mvvm.Input;
using Event = Nornetix.Core.Data.Events.Event;

namespace Nornetix.Core.Presentation.Events
{
    public class HomeViewModel : MenuViewModel, IHasInitializer<ObjectLink>, ITitleProvider, IScreen, ITrackable, ISubtitleProvider, INavigationBarStyleProvider
    {
        public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();
        
        /// <summary>
        /// Node type codes that tag the tier, sponsor and CME nodes built in this class, so a
        /// consumer of the tree can tell them apart.
        /// </summary>
        public const int Node_Tier = -1;
        public const int Node_Sponsor = -2;
        public const int Node_Cme = -3;
        
        private readonly INavigationService navigation;
        private readonly IEventsService service;
        private readonly IAlertPresenter alerts;
        private readonly IApiService api;
        private readonly ICmeHttpService cmeService;
        private ObjectLink link;
        private string title;
        private Event @event;

        public HomeViewModel(INavigationService navigation,
            IEventsService service,
            IAlertPresenter alerts,
            IApiService api,
            ICmeHttpService cmeService)
        {
            this.navigation = navigation;
            this.service = service;
            this.alerts = alerts;
            this.api = api;
            this.cmeService = cmeService;
            // Opening a sponsor navigates first and then reports a click for that sponsor's id to
            // the events service.
            ShowSponsorCommand = new RelayCommand<Sponsor>(sponsor =>
            {
                navigation.ShowSponsor(sponsor);
                service.TrackSponsorClick(sponsor.Id);
            });
        }

        public string Title
        {
            get => title;
            private set => SetAndRaiseIfChanged(ref title, value);
        }
        
        public string Subtitle => "Menu";
        
        public Event Event
        {
            get => @event;
            private set => SetAndRaiseIfChanged(ref @event, value);
        }


        public override bool Refreshable => true;

        public ICommand ShowSponsorCommand { get; }

        public ICommand TrackSponsorClick { get; }

        /// <summary>
        /// Stores the link: its Id drives LoadMenu and its Title becomes the screen title. If that
        /// Title is null, LoadMenu later fills it from the event's short name.
        /// </summary>
        public void Initialize(ObjectLink parameters)
        {
            link = parameters;
            Title = link.Title;
        }

        protected override async Task<Tree> LoadMenu(CancellationToken ct)
        {
            Event data = null;
            Sponsorship sponsors = null;
            CmeGroupShortInfo cme = null;

            // Both requests start before either is awaited, so the event and sponsor loads run
            // concurrently.
            var dataTask = service.GetOrLoad(link.Id).ToTask(ct);
            var sponsorsTask = api.Events.GetFeaturedSponsors(link.Id, ct);
            try
            {
                // If either task fails, awaiting WhenAll rethrows before data and sponsors are
                // assigned, so after a 403 both stay null and the outer catch decides what
                // happens.
                await Task.WhenAll(dataTask, sponsorsTask);
                data = dataTask.Result;
                sponsors = sponsorsTask.Result;
                // The CME lookup runs only when the event loaded and is linked to a CME group. Of
                // the groups returned, only the first is kept.
                if (data.CmeGroupId.HasValue)
                {
                    try
                    {
                        var cmes = await cmeService.GetMyCmeGroup(Tenant.Current, data.CmeGroupId.Value, ct);
                        if (cmes.Any())
                        {
                            cme = cmes.First();
                        }
                    }
                    catch (WellKnownServiceException cmeEx) when (cmeEx.StatusCode == HttpStatusCode.Forbidden)
                    {
                        // A refused CME lookup adds no CME row; the rest of the menu still loads.
                    }
                }
            }
            catch (WellKnownServiceException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
            {
                // The server's error message is preferred; the localized no-permission text is
                // used when the error or its message is missing.
                var message = ex.Error?.Message ?? Localizer.Localize("Message_ContentNoPermission");
                // The alert waits until the screen is active, and dismissing it navigates back, so
                // the user is not left on an empty menu.
                WhenBecomeActive(() => { alerts.ShowMessage(message, navigation.Back); }, true);
            }

            // Reached after success and after a handled 403. In the 403 case data is null, so
            // Event becomes null and UpdateFor returns without touching the style.
            Event = data;
            // ??= keeps any title passed to Initialize and falls back to the event's short name
            // only when none was given.
            Title ??= data?.ShortName;
            NavigationBarStyle.UpdateFor(data);

            // A null event yields an empty tree, so BuildMenu is only called after both loads
            // completed without a handled 403.
            return data != null ? BuildMenu(data, sponsors, cme) : new Tree();
        }

        private Tree BuildMenu(Event data, Sponsorship sponsors, CmeGroupShortInfo cme)
        {
            // Overview is the only row added unconditionally; every other row depends on what the
            // event carries.
            var items = new List<ListItem>
            {
                new ListItem("Overview",
                    () => navigation.Push<OverviewViewModel>(new ObjectLink(link.Id, Title)))
            };

            if (data.Sessions.Any())
            {
                items.Add(new ListItem("Agenda",
                    () => navigation.Push<DaysListViewModel>(new ObjectLink(link.Id, Title))));
            }

            // Cases and Videos rows appear only with a positive count, and that count is the badge
            // text. For example, a CasesLink count of 4 gives a "Cases" row badged "4".
            if (data.CasesLink != null && data.CasesLink.GetCount() > 0)
            {
                var item = new ListItem("Cases", () =>
                {
                    NavigateToCases(data);
                })
                {
                    Badge = new Badge {Text = data.CasesLink.GetCount().ToString(), TextColor = "#F26868"}
                };

                items.Add(item);
            }

            if (data.VideosLink != null && data.VideosLink.GetCount() > 0)
            {
                var item = new ListItem("Videos",
                    () => { NavigateToVideos(data); })
                {
                    Badge = new Badge {Text = data.VideosLink.GetCount().ToString(), TextColor = "#F5A868"}
                };
                items.Add(item);
            }
            
            // Exams are counted once here, and the same number serves for both the visibility
            // check and the badge.
            var examsCount = data.EnumerateExams().Count();
            if (examsCount > 0)
            {
                var item = new ListItem("SAE Exams", () =>
                {
                    navigation.Push<ExamsViewModel>(new ObjectLink(link.Id, Title));
                })
                {
                    Badge = new Badge {Text = examsCount.ToString(), TextColor = "#78C96B"}
                };
                items.Add(item);
            }

            // The Attendees, Chat and Sponsors rows appear whenever their link exists, even with a
            // zero count. In that case the badge is null, so no zero is shown.
            if (data.AttendeesLink != null)
            {
                items.Add(new ListItem("Faculty/Attendees", () =>
                    {
                        navigation.Push<AttendeesViewModel>(new ObjectLink(link.Id, Title));
                    }
                )
                {
                    Badge = data.AttendeesLink.GetCount() != 0
                        ? new Badge {Text = data.AttendeesLink.GetCount().ToString(), TextColor = "#4571A7"}
                        : null
                });
            }

            if (data.CommentsLink != null)
            {
                var attendeesTile = data.CommentsLink;
                var item = new ListItem("Chat",
                    () => { navigation.Push<EventCommentThreadViewModel>(EventCommentThreadViewModel.Parameters.For(data)); })
                {
                    Badge = attendeesTile.GetCount() != 0
                        ? new Badge {Text = attendeesTile.GetCount().ToString(), TextColor = "#4571A7"}
                        : null
                };
                items.Add(item);
            }

            // Unlike the rows above, Polls always gets a badge, so a zero count shows "0". Its
            // target gets the event's id and short name rather than the stored link's title.
            if (data.PollsLink != null)
            {
                var pollsTile = data.PollsLink;
                items.Add(new ListItem("Polls", () =>
                {
                    navigation.Push<EventPollsViewModel>(new EventPollsViewModel.Params{Event = new ObjectLink(data.Id, data.ShortName)});
                })
                {
                    Badge = new Badge {Text = pollsTile.GetCount().ToString(), TextColor = "#4571A7"}
                });
            }

            if (data.SponsorsLink != null)
            {
                var sponsorshipTile = data.SponsorsLink;
                
                var count = sponsorshipTile.GetCount();
                var item = new ListItem("Sponsors", () =>
                {
                    navigation.Push<SponsorsViewModel>(new ObjectLink(link.Id, Title));
                })
                {
                    Badge = count != 0
                        ? new Badge {Text = count.ToString(), TextColor = "#4571A7"}
                        : null
                };
                items.Add(item);
            }

            // The order of the root's children fixes the on-screen order: menu rows, then the CME
            // node if any, then one node per sponsor tier.
            var root = new Tree();
            root.Children.Add(items.Select(item => item.AsNode()));
            root.Children.Add(Cme(cme));
            root.Children.Add(BuildSponsors(sponsors));
            return root;
        }

        /// <summary>
        /// If any session has cases of its own, the per-session breakdown opens. Otherwise the
        /// cases are listed straight from the event's CasesLink, under this screen's title.
        /// </summary>
        private void NavigateToCases(Event data)
        {
            if (data.Sessions.Any(session => session.EnumerateCases().Any()))
            {
                navigation.Push<CasesBreakdownViewModel>(new ObjectLink(data.Id, data.ShortName));
            }
            else
            {
                navigation.Push<EventCasesViewModel>(new EventCasesViewModel.Parameters
                {
                    Title = Title,
                    Event = new ObjectLink(data.Id, data.ShortName),
                    Source = BusinessLogic.Common.ResourceLink.From(data.CasesLink),
                });
            }
        }
        
        /// <summary>
        /// Makes the same choice as NavigateToCases, but for videos. Here the breakdown opens with
        /// the stored link's id and title instead of the event's short name.
        /// </summary>
        private void NavigateToVideos(Event data)
        {
            if (data.Sessions.Any(session => session.EnumerateVideos().Any()))
            {
                navigation.Push<VideosBreakdownViewModel>(new ObjectLink(link.Id, Title));
            }
            else
            {
                navigation.Push<EventVideosViewModel>(new EventVideosViewModel.Parameters
                {
                    Title = Title,
                    Event = new ObjectLink(data.Id, data.ShortName),
                    Source = BusinessLogic.Common.ResourceLink.From(data.VideosLink),
                });
            }
        }

        /// <summary>
        /// Lazy sequence of zero or one node, so the caller can add it without a check; a null
        /// group adds nothing.
        /// </summary>
        private IEnumerable<Node> Cme(CmeGroupShortInfo cmeGroup)
        {
            if (cmeGroup != null)
            {
                yield return new Node
                {
                    NodeType = Node_Cme,
                    Expanded = true,
                    Data = new CmeListItem(cmeGroup, navigation)
                };
            }
        }

        /// <summary>
        /// Row data for the CME node: it keeps the group for display and a Navigate action that
        /// captures the navigation service.
        /// </summary>
        public class CmeListItem
        {
            public CmeGroupShortInfo Group { get; }
            
            public Action Navigate { get; }

            public CmeListItem(CmeGroupShortInfo cmeGroup, INavigationService navigation)
            {
                Group = cmeGroup;
                Navigate = () =>
                {
                    // Point-of-care-learning groups open their own screen and all other groups
                    // open the SAE tracker; both are keyed by the group id.
                    if (cmeGroup.IsPointOfCareLearning())
                    {
                        navigation.ShowPocl(cmeGroup.Id);    
                    }
                    else
                    {
                        navigation.ShowSaeTracker(cmeGroup.Id);
                    }
                };
            }
        }
        

        public Screen GetScreenInfo()
        {
            return new Screen
            {
                Name = Infrastructure.Resources.Analytics.EventHome,
            };
        }
       
        /// <summary>
        /// Yields one expanded node per tier, whose children are that tier's sponsor nodes
        /// separated by 8-high spacers. The sequence is lazy and reads sponsors.Tiers only when
        /// enumerated.
        /// </summary>
        private static IEnumerable<Node> BuildSponsors(Sponsorship sponsors)
        {
            foreach (var tier in sponsors.Tiers)
            {
                var tierNode = new Node {NodeType = Node_Tier, Expanded = true, Data = tier};
                tierNode.Children.Add(WithSpacers(tier.Sponsors.Select(sponsor => new Node {NodeType = Node_Sponsor, Data = sponsor}), 8));
                yield return tierNode;
            }
        }

        /// <summary>
        /// Puts a spacer node of type 1003 between consecutive nodes, never before the first or
        /// after the last. Sponsors A, B, C give A, spacer, B, spacer, C; one node gives just that
        /// node.
        /// </summary>
        private static IEnumerable<Node> WithSpacers(IEnumerable<Node> nodes, int height)
        {
            using (var enumerator = nodes.GetEnumerator())
            {
                // An empty input ends here, so an empty tier produces no nodes and no spacer.
                if (!enumerator.MoveNext())
                {
                    yield break;
                }

                yield return enumerator.Current;
                while (enumerator.MoveNext())
                {
                    yield return new Node {NodeType = 1003, Data = new Spacer {Height = height}};
                    yield return enumerator.Current;
                }
            }
        }
    }
}
