/*
 * Keeps a side menu list in step with the session's user, its site and a per-site index fetched
 * from the API. The constructor prebuilds a home item and one item per site resource. UpdateMenu
 * then rebuilds the visible list through BuildMenu from the cached _index. A user or site change
 * drops the index, rebuilds at once and starts a fresh fetch through _refresh, whose result is
 * stored before a second rebuild. Site Updated events also rebuild, on the UI scheduler. Invoking
 * an item marks it selected and runs its navigation unless the device is offline. Connectivity
 * subscriptions are kept by key and disposed on destroy.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Network;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Groups;
using Nornetix.Core.Presentation.Settings;
using Nornetix.Core.Presentation.Topics;
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Extensions;
using Microsoft.Maui.Networking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Index = Nornetix.Core.Data.Index;

namespace Nornetix.Core.Presentation.SideMenu.MainMenu
{
	public class SideMenuViewModel : ViewModel, ITrackable, IDisposable
	{
		private readonly IInternetConnectionMonitor internetConnectionMonitor;
		private readonly INavigationService _navigation;
		private readonly IApiService _api;
		/// <summary>
		/// Wraps TryUpdateItems, which is driven by Cancel/Execute on reload and by
		/// ExecuteIfNotRunning on Refresh.
		/// </summary>
		private readonly AsyncOperation _refresh;
		private readonly SideMenuItem _homeItem;
		/// <summary>
		/// Shows only the resources the current site lists, in the site's order.
		/// </summary>
		private readonly Dictionary<SiteResource, SideMenuItem> _siteitems;
		/// <summary>
		/// Null before the first fetch, during a reload, or when there is no user or site; the menu
		/// then holds only home and site-resource items.
		/// </summary>
		private Index _index;
		private string selectedMenuItemId;

		private readonly ObservableCollectionEx<SideMenuItem> menu = new();

		/// <summary>
		/// Keyed by caller id, with at most one live subscription per id.
		/// </summary>
		private Dictionary<string, IDisposable> subscriptions = new Dictionary<string, IDisposable>();

		public SideMenuViewModel(INavigationService navigation, IApiService api, IInternetConnectionMonitor internetConnectionMonitor)
		{
			this.internetConnectionMonitor = internetConnectionMonitor;
			_navigation = navigation;
			_api = api;
			_refresh = new AsyncOperation(TryUpdateItems);

			_homeItem = CreateItem("home", Localizer.Localize("Collaborate"), () => navigation.ShowHomeDashboard());

			_siteitems = new Dictionary<SiteResource, SideMenuItem>
			{
				{SiteResource.Events, CreateItemForSiteResource(SiteResource.Events, Localizer.Localize("Events"), () => navigation.Set<EventsListingViewModel>()) },
				{SiteResource.Topics, CreateItemForSiteResource(SiteResource.Topics, Localizer.Localize("Topics"), navigation.TopicsSpecialitiesList)},
				{SiteResource.Techniques, CreateItemForSiteResource(SiteResource.Techniques, Localizer.Localize("TechniqueGuide"), navigation.TechniqueGuideSpecialitiesList) },
				{SiteResource.Cards, CreateItemForSiteResource(SiteResource.Cards, "Cards", navigation.ShowCardsHome) },
				{SiteResource.QBank, CreateItemForSiteResource(SiteResource.QBank, Localizer.Localize("QBank"), navigation.ShowQBankHome) },
				{SiteResource.Cases, CreateItemForSiteResource(SiteResource.Cases, Localizer.Localize("Cases"), navigation.CaseSpecialitiesList) },
				{SiteResource.Videos, CreateItemForSiteResource(SiteResource.Videos, Localizer.Localize("Videos"), navigation.ShowVideoSpecialitiesList) },
				{SiteResource.Podcasts, CreateItemForSiteResource(SiteResource.Podcasts, Localizer.Localize("Podcasts"), navigation.ShowPodcastSpecialtiesList) },
				{SiteResource.Evidence, CreateItemForSiteResource(SiteResource.Evidence, Localizer.Localize("Evidence"), navigation.ShowEvidenceSpecialitesList)},
				{SiteResource.Groups, CreateItemForSiteResource(SiteResource.Groups, Localizer.Localize("Groups"), () => navigation.Set<GroupTypesViewModel>(new GroupTypesViewModel.Params
				{
					Exclude = new[]
						{
						GroupType.Pass
					}
				}
				))},
			};

			ChangeSite = new RelayCommand(navigation.ShowSelectSiteDialog, false);

			// A read-only view over menu, so menu.Set updates anything bound to MenuItems.
			MenuItems = new(menu);
			// Builds the first list from a null index, before any fetch.
			UpdateMenu();

			var session = App.Session;
			session.UserChanged += OnCurrentUserChanged;
			session.SiteChanged += OnSiteChanged;

			// Rebuilds on the current site's Updated events, switching to the new site whenever
			// the site changes.
			var actualSite = GetSiteUpdatesOf(session);
			actualSite.ObserveOn(App.Schedulers.UI).Subscribe(_ => UpdateMenu());
		}

		public SiteInfo Site => App.Session.Site?.Info;

		public ReadOnlyObservableCollection<SideMenuItem> MenuItems { get; }
		public string SelectedMenuItemId
		{
			get => selectedMenuItemId;
			private set
			{
				SetAndRaiseIfChanged(ref selectedMenuItemId, value);
			}
		}

		public ICommand ChangeSite { get; }

		/// <summary>
		/// Returns the selected item's zero-based position or -1. Each item maps to its index plus
		/// 1 on an Id match and to 0 otherwise, the first positive value is taken, and 1 is
		/// subtracted. A match at position 2 gives 3−1=2, and no match gives 0−1=−1. The +1 shift
		/// keeps a match at position 0 from reading as no match.
		/// </summary>
		public int GetSelecteMenuItemIndex()
		{
			var id = SelectedMenuItemId;

			return MenuItems
				.Select((item, i) => item.Id == id ? i + 1 : 0)
				.FirstOrDefault(i => i > 0) - 1;
		}

		private void OnCurrentUserChanged(object sender, EventArgs e)
		{
			ClearIndexThanReload();
		}

		private void OnSiteChanged(object sender, EventArgs e)
		{
			OnPropertyChanged("Site");
			ClearIndexThanReload();
		}

		/// <summary>
		/// Cancels any fetch in flight so its late result cannot overwrite the new state. It then
		/// clears the index and rebuilds at once so the previous user's or site's index items
		/// disappear, and finally starts a new fetch.
		/// </summary>
		private void ClearIndexThanReload()
		{
			_refresh.Cancel();

			_index = null;
			UpdateMenu();

			_refresh.Execute();
		}

		public void Refresh() => _refresh.ExecuteIfNotRunning();

		/// <summary>
		/// Fetches only when both a user and a site exist and otherwise uses null. A cancelled run
		/// discards its result because a newer reload owns _index.
		/// </summary>
		private async Task TryUpdateItems(CancellationToken ct)
		{
			var index = App.Session.User is null || App.Session.Site is null
				? null
				: await _api.Tenants.GetIndex(App.Session.Site.SiteId, ct);

			if (ct.IsCancellationRequested)
				return;

			_index = index;
			UpdateMenu();
		}

		private void UpdateMenu()
		{
			// Clears the selection when its item is missing from the rebuilt list, for example
			// after a site switch removes a group item.
			var items = BuildMenu(_index);

			var selectedMenuItemId = SelectedMenuItemId;
			if (items.All(x => x.Id != selectedMenuItemId))
			{
				SelectedMenuItemId = null;
			}

			menu.Set(items);
		}

		private void UpdateSelectedMenuItemId(string itemId)
		{
			SelectedMenuItemId = itemId;
			OnPropertyChanged(nameof(SelectedMenuItemId));
		}

		/// <summary>
		/// The Id is the enum name, such as "Topics", which OnInvoke compares against.
		/// </summary>
		private SideMenuItem CreateItemForSiteResource(SiteResource resource, string title, Action action) => CreateItem($"{resource}", title, action);
		private SideMenuItem CreateItem(string id, string title, Action action)
			=> new SideMenuItem()
			{
				Id = id,
				Type = SideMenuItemType.Generic,
				Title = title,
				OnInvoke = (item) =>
				{
					// While offline, only the Topics item still navigates. Every other item
					// presents FeatureNotAvailableModel and leaves the selection unchanged.
					if (Connectivity.NetworkAccess == NetworkAccess.Internet || item.Id == $"{SiteResource.Topics}")
					{
						UpdateSelectedMenuItemId(item.Id);
						action?.Invoke();
					}
					else
						_navigation.Present<FeatureNotAvailableModel>();
				}
			};

		public Screen GetScreenInfo()
		{
			return new()
			{
				Name = Nornetix.Core.Infrastructure.Resources.Analytics.MainMenu
			};
		}

		public void Dispose()
		{
			App.Session.UserChanged -= OnCurrentUserChanged;
		}

		/// <summary>
		/// Orders items as featured index items, then home, then site-resource items, then regular
		/// index items. ToDictionary throws on duplicate group or event Ids.
		/// </summary>
		private IList<SideMenuItem> BuildMenu(Index index)
		{
			var menuItems = new List<SideMenuItem>();

			var groups = (index?.Groups).SelfOrEmpty().ToDictionary(g => g.Id, g => g);
			var events = (index?.Events).SelfOrEmpty().ToDictionary(e => e.Id, e => e);
			// Captured once, so every event is judged live against the same instant.
			var now = DateTimeOffset.Now;

			void addItems(IEnumerable<ResourceIdentifierObject> resourceIdentifierObjects)
			{
				foreach (var obj in resourceIdentifierObjects.SelfOrEmpty())
				{
					// Types other than "group" and "event" add nothing.
					switch (obj.Type)
					{
						case "group":
							{
								var group = groups[obj.Id];

								// Only PASS and MemberDirectory groups become menu items.
								var isMembership = group.Kind is GroupKind.PASS or GroupKind.MemberDirectory;
								if (isMembership)
								{
									// A Meta Title wins. Otherwise PASS groups get a prefix, so a
									// DisplayName of "Cardio" becomes "PASS - Cardio".
									var groupTitle = GetMetaTitle(obj);
									if (string.IsNullOrEmpty(groupTitle))
										groupTitle = group.Kind == GroupKind.PASS
											? $"PASS - {group.DisplayName}"
											: group.DisplayName;

									// The "group." prefix keeps these Ids apart from resource and
									// "home" Ids for selection tracking.
									var item = CreateItem($"group.{group.Id}", groupTitle, () =>
									{
										_navigation.ShowGroupHome(new ObjectLink(group.Id, group.Kind == GroupKind.PASS ? $"PASS - {group.GroupName}" : group.GroupName));
									});
									menuItems.Add(item);
								}

								break;
							}
						case "event":
							{
								var event_ = events[obj.Id];

								// Only PASS events become menu items.
								var isMembership = event_.EventType == EventType.PASS;
								if (isMembership)
								{
									var eventTitle = GetMetaTitle(obj);
									// Falls back to ShortName, then to Name when ShortName is
									// empty.
									if (string.IsNullOrEmpty(eventTitle))
										eventTitle = !string.IsNullOrEmpty(event_.ShortName) ? event_.ShortName : event_.Name;

									var item = CreateItem($"event.{event_.Id}", eventTitle, () =>
									{
										_navigation.Set<HomeViewModel>(new ObjectLink(event_.Id, event_.ShortName));
									});

									if (event_.IsLive(now))
										item.OnAir = new OnAirBadge
										{
											Color = Color.FromHexString("#DD5F5F")
										};

									menuItems.Add(item);
								}

								break;
							}
					}
				}
			}

			addItems(index?.FeaturedItems);

			menuItems.Add(_homeItem);

			foreach (var resource in (App.Session.Site?.Resources).SelfOrEmpty())
			{
				if (_siteitems.TryGetValue(resource, out var item))
					menuItems.Add(item);
			}

			addItems(index?.Items);

			return menuItems;
		}

		/// <summary>
		/// Starts with the current site and re-reads Site on every SiteChanged. Switch drops the
		/// previous site's Updated subscription when a new site arrives, and a null site yields
		/// Never, so nothing is emitted until a site exists.
		/// </summary>
		private static IObservable<Unit> GetSiteUpdatesOf(BusinessLogic.Session session)
		{
			return Observable
				.FromEventPattern(e => session.SiteChanged += e, e => session.SiteChanged -= e)
				.Select(_ => session.Site)
				.StartWith(session.Site)
				.Select(site => GetUpdates(site))
				.Switch();

			static IObservable<Unit> GetUpdates(SiteContext site)
			{
				if (site is null)
					return Observable.Never<Unit>();

				return Observable
					.FromEventPattern(e => site.Updated += e, e => site.Updated -= e)
					.Select(_ => Unit.Default);
			}
		}

		/// <summary>
		/// A repeated id is ignored and the first subscription kept; callbacks run on the UI
		/// scheduler.
		/// </summary>
		public void SubscribeOnInternetConnectionMoniroting(Action<NetworkAccess> onConnectionChange, string id)
		{
			if (!subscriptions.ContainsKey(id))
			{
				subscriptions.Add(id, internetConnectionMonitor.Changed.ObserveOn(App.Schedulers.UI).Subscribe(onConnectionChange));
			}
		}

		protected override void OnDestroy()
		{
			// Disposes the connectivity subscriptions before base teardown.
			ClearSubscriptions();
			base.OnDestroy();
		}

		public void ClearSubscriptions()
		{
			if (subscriptions.Count > 0)
			{
				foreach (var subscription in subscriptions)
				{
					subscription.Value.Dispose();
				}
			}
			subscriptions.Clear();
		}

		/// <summary>
		/// Does nothing for an unknown id.
		/// </summary>
		public void UnsubscribeOnInternetConnectionMoniroting(string id)
		{
			if (subscriptions.ContainsKey(id))
			{
				var subscription = subscriptions.First(s => s.Key.Equals(id));
				subscription.Value.Dispose();
				subscriptions.Remove(id);
			}
		}

		/// <summary>
		/// Returns null when Meta is null, when "Title" is absent or when its value is null;
		/// otherwise it returns the value's ToString.
		/// </summary>
		internal static string GetMetaTitle(ResourceIdentifierObject obj)
		{
			object value = null;
			obj.Meta?.TryGetValue("Title", out value);
			if (value is null)
				return null;

			return value.ToString();
		}
	}
}
