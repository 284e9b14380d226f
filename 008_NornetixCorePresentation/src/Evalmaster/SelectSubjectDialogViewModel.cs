/*
 * Backs a dialog that picks a group member for faculty evaluations. Its GroupMemberSearcher
 * fetches pages of subjects from the monthly evaluations API, using the group and period stored by
 * Initialize, and SelectCommand closes the dialog with the chosen member. Initialize must run
 * before the first search, because GetPage reads the stored group's Id.
 */
using GalaSoft.MvvmLight.Command;
using static Nornetix.Core.BusinessLogic.Tenant;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Settings;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Evalmaster
{
    public class SelectSubjectDialogViewModel : ViewModel, IHasInitializer<SelectSubjectDialogViewModel.Params>, IHasInitializer
    {
        public class Params
        {
            public ObjectLink Group { get; set; }
            public MonthOfYear Period { get; set; }
        }

        private readonly IApiService _api;
        private ObjectLink _group;
        private MonthOfYear _period;

        public SelectSubjectDialogViewModel(IApiService api)
        {
            _api = api;
            Searcher = new GroupMemberSearcher(GetPage);
            // The index must be within Searcher.Members; when no Handle is set, the selection is
            // dropped.
            SelectCommand = new RelayCommand<int>(index =>
            {
                var member = Searcher.Members[index];
                Handle?.Close(member);
            });

        }

        public void Initialize(Params parameters)
        {
            _group = parameters.Group;
            _period = parameters.Period;
        }

        /// <summary>
        /// The argument must be a Params, otherwise the cast throws.
        /// </summary>
        public void Initialize(object parameters)
        {
            Initialize((Params)parameters);

        }

        public GroupMemberSearcher Searcher { get; }

        public Nornetix.Core.Presentation.Settings.IModalHandle Handle { get; set; }

        public ICommand SelectCommand { get; }

        protected override void OnStart()
        {
            base.OnStart();
            // Raises Term so the first search runs after the throttle delay, even while the term
            // is still null.
            Searcher.Refresh();
        }

        private Task<IList<Data.Groups.GroupMemberBrief>> GetPage(CancellationToken ct, GroupMemberSearcher.PageRequest request)
        {
            // Passes term, skip and take through unchanged, scoped by the current tenant's id.
            return _api.MonthlyEvaluations.GetSubjects(Current.Id, this._group.Id,  EvaluationType.Faculty, this._period, request.Term, request.Skip, request.Take, ct);
        }
    }
}
