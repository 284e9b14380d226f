/*
 * Loads a group's name and logo from the API and publishes them as observables, with IsBusy
 * reporting while the request runs. Set stores the group id and then starts the request. The
 * request reads groupId when it runs, so the id must be stored first.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    public class PassTitleFromApiViewModel : IPassTitleViewModel
    {
        private readonly IAsyncMethod fetch;
        private int groupId;

        public IObservable<string> PassTitle => passTitle;
        public IObservable<string> PassLogo => passLogo;

        /// <summary>
        /// Replay buffers of one let views that subscribe late still get the last title and logo.
        /// </summary>
        private readonly ReplaySubject<string> passTitle = new(1);
        private readonly ReplaySubject<string> passLogo = new(1);
        /// <summary>
        /// Starts false, so IsBusy reports idle before any request.
        /// </summary>
        private readonly BehaviorSubject<bool> isBusy = new(false);

        public PassTitleFromApiViewModel(IApiService api, ITenantProvider tenant)
        {
            fetch = IAsyncMethod
                .Create(async ct =>
                {
                    var basicInfo = await api.PassAnalytics.GetBasicInfo(tenant.Current.Id, groupId, ct);
                    passTitle.OnNext(basicInfo.GroupName);
                    passLogo.OnNext(basicInfo.GroupLogo);
                })
                .ShowLoader(isBusy)
                .HandleUnauthorized(false)
                .Log(() => $"Fetching PassTitle for {groupId}").FailSafe();
        }

        public void Set(int groupId)
        {
            this.groupId = groupId;
            fetch.InvokeAsync();
        }

        public IObservable<bool> IsBusy => isBusy;
    }
}
