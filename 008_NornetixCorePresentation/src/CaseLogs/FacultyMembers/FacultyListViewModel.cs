/*
 * Provides a paged list of faculty members, loaded from the case logs service ten at a time, and
 * passes a chosen member to subscribers through an event. Loading starts from OnStart, and both
 * Initialize overloads ignore their argument.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.CaseLogs.FacultyMembers
{
    public class FacultyListViewModel : ViewModel, IHasInitializer<ObjectLink>, IHasInitializer, ITrackable
    {
        private readonly ICaseLogsService _service;

        public FacultyListViewModel(ICaseLogsService service)
        {
            _service = service;
            // Each page request goes through LoadUsers, which forwards the paging options and
            // cancellation token to the service.
            FacultyList = InfiniteCollection.PagedEx<UserInfo>(LoadUsers, 10, false);
        }

        public event Action<UserInfo> FacultyMemberHasBeenSelected;

        public InfiniteCollectionEx<UserInfo> FacultyList { get; }

        public void OnFacultyMemberHasBeenSelected(UserInfo facultyMember)
        {
            // With no subscribers attached, the selection is dropped without error.
            FacultyMemberHasBeenSelected?.Invoke(facultyMember);
        }

        private Task<TakeResult<UserInfo>> LoadUsers(TakeOptions options, CancellationToken ct)
        {
            return _service.GetFacultyMembers(options, ct);
        }

        public Screen GetScreenInfo()
        {
            return new Screen { Name = AnalyticsResources.CaseLogFacultyMembers };
        }

        public void Initialize(ObjectLink parameters)
        {
        }

        public void Initialize(object parameters)
        {
        }

        protected override void OnStart()
        {
            // Runs on each start and leaves the decision whether to fetch to the collection.
            FacultyList.TriggerLoadingIfNeeded();
        }
    }
}
