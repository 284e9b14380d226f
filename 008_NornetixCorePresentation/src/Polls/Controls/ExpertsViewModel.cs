/*
 * Loads the experts for one poll option into Authors as numbered entries with name, location,
 * country code and badges. Init must run first because it builds the wrapped fetch for a poll and
 * option, and Fetch does nothing before that. Each fetch asks the API for the current tenant's
 * experts, maps them to entries, numbers them and appends them.
 */
using System;
using System.Linq;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.CrossCutting.Data.Primitives;

namespace Nornetix.Core.Presentation.Polls.Controls;

using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Common.Methods;
using CrossCutting.Extensions;
using Data.Common;
using Data.Users;
using ProfileInfo;

public class ExpertsViewModel : ReactiveViewModel, ILoadable
{
    private readonly IApiService api;
    private readonly BusinessLogic.ITenantProvider tenant;
    private readonly INavigationService navigationService;

    /// <summary>
    /// Only FetchExpertsAsync adds to this collection, by appending; nothing here clears it.
    /// </summary>
    public EditableCollection<ExpertViewModel> Authors { get;private set; } = new();

    public class ExpertViewModel : CrossCutting.Data.IIndexed
    {
        private readonly UserInfo info;
        private readonly INavigationService navigation;

        public ExpertViewModel(
            UserInfo info,
            INavigationService navigation)
        {
            this.info = info;
            this.navigation = navigation;

            this.Avatar = info.ProfilePicture;
            this.Name = info.FirstName + " " + info.LastName;
            this.Location = info.UserProfileInfo.Address;
            // The raw Country string is wrapped unchanged; its length and case are not checked
            // here.
            this.CountryCode = new TwoLettersCountryCode(info.Country);
            this.Badges = this.info.UserProfileInfo.Badges
                .Select(x => new BadgeViewModel(x))
                .ToArray();
        }

        /// <summary>
        /// Opens the profile screen with a link built from this user's id and first name.
        /// </summary>
        public void NavigateToUserProfile()
        {
            this.navigation.Push<ProfileInfoViewModel>(
                new ObjectLink(this.info.Id, this.info.FirstName));   
        }

        /// <summary>
        /// The constructor leaves this unset; it is assigned afterwards through the Reindex step in
        /// FetchExpertsAsync.
        /// </summary>
        public int Index { get; set; }
        public string Avatar { get; }
        public string Name { get; }
        public string Location { get; }
        public TwoLettersCountryCode CountryCode { get; }
        public BadgeViewModel[] Badges { get; }

        public class BadgeViewModel
        {
            public BadgeViewModel(UserBadge userBadge)
            {
                this.Category = userBadge.BadgeType;
                // The badge's special value becomes display text through BadgeSpecialValueTitle.
                this.SpecialValue = new Account.Badges.BadgeSpecialValueTitle(userBadge.SpecialValue).ToString();
            }

            public BadgeType Category { get; }
            public string SpecialValue { get; }
        }
    }

    public ExpertsViewModel(
        IApiService api,
        BusinessLogic.ITenantProvider tenant,
        INavigationService navigationService)
    {
        this.api = api;
        this.tenant = tenant;
        this.navigationService = navigationService;
    }

    /// <summary>
    /// The flag starts true, so views show busy before any fetch; after that, only the loader
    /// wrapper built in Init changes it.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new(true);
    public IObservable<bool> IsBusy => this.isBusy;

    /// <summary>
    /// The returned task is not awaited, so callers see progress only through IsBusy and Authors.
    /// </summary>
    public void Fetch()
    {
        if (this.fetchExperts is null)
        {
            return;
        }

        this.fetchExperts.InvokeAsync();
    }

    private IAsyncMethod fetchExperts;

    public void Init(string pollId, int optionId)
    {
        // The wrappers are chained around FetchExpertsAsync, and pollId and optionId are captured
        // in the closure, so every later Fetch reuses them.
        this.fetchExperts = IAsyncMethod.Create(
                ct => FetchExpertsAsync(pollId, optionId, ct))
            .Log(() => $"Fetch countries for poll id {pollId} and option id {optionId}.")
            .ShowLoader(this.isBusy)
            .HandleUnauthorized()
            .RunOnceIfSuccess()
            .FailSafe();
    }

    private async Task FetchExpertsAsync(string pollId, int optionId, CancellationToken ct)
    {
        // The string poll id is turned into an int through IntFromString before the call.
        var chart = await this.api.PollOptionDetails.GetExperts(
            this.tenant.Current.Id,
            new IntFromString(pollId, 0).Int,
            optionId,
            ct);

        // The mapped entries go through Reindex with a shift of 1, which sets their Index values
        // before they are appended.
        var displayed = chart.Experts
            .Select(x => new ExpertViewModel(x, this.navigationService))
            .ToArray()
            .Reindex(shift: 1)
            .ToArray();
        this.Authors.AddRange(displayed);
    }
}
