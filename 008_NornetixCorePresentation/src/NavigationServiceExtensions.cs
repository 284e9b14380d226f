/*
 * Chooses the first screen and returns it as an action to run later against an INavigationService,
 * instead of navigating directly. Startup sends unauthenticated users to login and users without a
 * site to site selection, otherwise defers to landing resolution. Landing resolution tries, in
 * order, a custom landing page for the tenant, the smart learning dashboard, an active study plan,
 * a resident's or faculty's primary group, and finally the home dashboard.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.AppLinks;
using Nornetix.Core.Http;

namespace Nornetix.Core.Presentation
{
	public static class NavigationServiceExtensions
	{
		public static async Task<Action<INavigationService>> ResolveStartupPageNavigation()
		{
			if (App.Session.IsAuthenticated)
			{
				if (App.Session.Site == null)
				{
					return navigation => navigation.ShowSelectSite(NavOptions.ImmediateSet());
				}
				else
				{
					return await ResolveLandingPageNavigation();
				}
			}
			else
			{
				return navigation => navigation.ShowLogin(NavOptions.ImmediateSet());
			}
		}

		public static async Task<Action<INavigationService>> ResolveLandingPageNavigation(bool animated = false)
		{
			var api = ObjectFactory.Instance.Get<IApiService>();
			var membership = App.Session.Membership;
			// A missing membership, properties object or trait list yields an empty set, so both
			// trait checks below fail.
			var traits = new HashSet<string>(membership?.Properties?.Traits.SelfOrEmpty() ?? new List<string>());
			var options = new NavOptions { Type = NavigationType.Set, Animated = animated, Launch = true };
			
			// custom landing page
			if (await GetLandingPage(Tenant.Current.Id) is { } page)
			{
				return navigation => navigation.Navigate(page, options);
			}

			// smart learning dashboard
			if (membership?.Properties?.SmartLearning?.AllowedAndEnabled == true)
			{
				return navigation => navigation.Navigate<UserDashboardViewModel>(options);
			}

			// active study plan
			if (await api.StudyPlans.GetActive(Tenant.Current.Id, CancellationToken.None) is { } plan)
			{
				var planLink = new ObjectLink(plan.Id, plan.Title);
				// Day ordinal is whole days since the plan's start date: a plan that started three
				// days ago opens day 3, one starting today opens day 0, and a future start gives a
				// negative number.
				var dayOrdinal = (DateTime.Today - plan.StartDate.Date).Days;
				return navigation => navigation.ShowStudyPlanDay(planLink, dayOrdinal, passGroupId: 0, false, options);
			}

			// assigned pass group
			if (traits.Contains("Resident") && membership?.Properties?.PrimaryPassGroup is { } group)
			{
				return navigation => navigation.ShowGroupHome(group, options);
			}

			if (traits.Contains("Faculty") && membership?.Properties?.PrimaryPassGroup is { } group2)
			{
				return navigation => navigation.ShowGroupMemberTodoList(group2, options);
			}

			return navigation => navigation.ShowHomeDashboard(options);
		}

		/// <summary>
		/// API errors are tracked and treated as no landing page. The page is returned only when
		/// the URL exists, app links can handle it, and it resolves to the same site id; otherwise
		/// null.
		/// </summary>
		static async Task<NavItem> GetLandingPage(string siteId)
		{
			var api = ObjectFactory.Instance.Get<IApiService>();
			var appLinks = ObjectFactory.Instance.Get<IAppLinks>();

			Data.LandingPage landing = null;
			try
			{
				landing = await api.Tenants.GetLandingPage(siteId, CancellationToken.None);
			}
			catch(Exception error) {
				ErrorWatcher.TrackError(error);
			}
			if (landing?.Url == null)
				return null;

			if (!appLinks.CanHandle(landing.Url))
				return null;

			var (site, page) = await appLinks.Resolve(landing.Url);
			if (site != siteId)
				return null;
			return page;
		}
	}
}
