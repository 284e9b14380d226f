/*
 * Shows a menu of group classes under the localized title "Groups". Initialize turns the Include
 * and Exclude arrays into a filter. LoadMenu requests the current tenant's classes with that
 * filter and builds a flat tree with one list item per class. Tapping an item pushes
 * GroupClassListingViewModel with the class object itself, so that screen can list its groups
 * without fetching the class again.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Menus;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Groups
{
    public class GroupTypesViewModel : MenuViewModel, IHasInitializer<GroupTypesViewModel.Params>, IScreen, ITitleProvider, ITrackable
    {
        public class Params
        {
            public GroupType[]? Include { get; init; }
            public GroupType[]? Exclude { get; init; }
        }

        private readonly IApiService api;
        private readonly INavigationService navigation;

        /// <summary>
        /// Remains null if Initialize is never called, and is passed to GetClasses unchanged.
        /// </summary>
        private GroupClassFilter? filter;

        public GroupTypesViewModel(IApiService api, INavigationService navigation)
        {
            this.api = api;
            this.navigation = navigation;

            Title = Localizer.Localize("Groups");
        }

        public string? Title { get; }

        public void Initialize(Params parameters)
        {
            filter = new GroupClassFilter
            {
                Include = parameters.Include,
                Exclude = parameters.Exclude
            };
        }

        public Screen GetScreenInfo()
        {
            return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.GroupTypes };
        }

        protected override async Task<Tree> LoadMenu(CancellationToken ct)
        {
            // Because of ConfigureAwait(false), the tree below may be built on a thread other than
            // the caller's.
            var classes = await api.Groups.GetClasses(Tenant.Current!.Id, this.filter, ct).ConfigureAwait(false);
            var nodes = classes.Select(c => new ListItem(c.Name!, () =>
                {
                    // The class object becomes the navigation parameter, which
                    // GroupClassListingViewModel.Initialize stores and also uses as its title.
                    navigation.Push<GroupClassListingViewModel>(c!);
                })
                .AsNode());

            var tree = new Tree();
            tree.Children.AddRange(nodes);
            return tree;
        }
    }
}
