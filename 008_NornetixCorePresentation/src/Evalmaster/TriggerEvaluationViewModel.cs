/*
 * Screen where the user picks a group member and starts a faculty evaluation of them for a month,
 * then replaces itself with that evaluation's screen. Initialize must supply the group and period
 * before the screen starts, because the load and the create request read them. Loading fetches
 * faculty subjects, sorts them by qualified name and preselects the first one. The trigger command
 * is enabled only while a subject is selected. Create runs the request as an observable, clears
 * IsBusy on the UI scheduler when it ends, and defers both navigation and error display until the
 * screen is active.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Windows.Input;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Selections;
using Nornetix.Core.Presentation.Extensions;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Evalmaster
{
    public class TriggerEvaluationViewModel : ViewModel, IHasInitializer<TriggerEvaluationViewModel.Params>,
        IScreen, ITrackable
    {
        public class Params
        {
            public ObjectLink Group { get; set; }

            public MonthOfYear Period { get; set; }
        }

        private ObjectLink _group;
        private MonthOfYear _period;

        private readonly IApiService _api;
        private readonly INavigationService _navigation;

        private readonly RelayCommand _triggerEvaluation;

        public TriggerEvaluationViewModel(IApiService api, INavigationService navigation)
        {
            _api = api;
            _navigation = navigation;

            Load = new AsyncOperation(async ct =>
            {
                // Returns early if a load has already finished, in addition to the IsLoaded check
                // in OnStart.
                if (IsLoaded) return;

                // Subjects are always requested as faculty, and the three null arguments are
                // passed through as they are.
                var members = (await _api.MonthlyEvaluations.GetSubjects(Tenant.Current.Id, _group.Id,
                    EvaluationType.Faculty, _period, null, null, null, ct))
                    .OrderBy(x => x.User.GetQualifiedName()).ToArray();
                
                SubjectSelection.Items = members;

                // With no subjects nothing is selected, so TriggerEvaluation stays disabled.
                if (members.Length > 0)
                {
                    SubjectSelection.Select(members.First());
                }

                // The setter raises change notification through SetAndRaiseIfChanged, so no
                // explicit OnPropertyChanged call is needed here.
                IsLoaded = true;
            });

            SubjectSelection = new Selection<GroupMemberBrief>(new SingleItemSelectionEngine<GroupMemberBrief>())
            {
                Name = "Select Member",
                Items = new GroupMemberBrief[0],
                ItemPreview = x => x.User.GetQualifiedName()
            };

            // The can-execute check matches the null check in Create. The next line re-queries it
            // on every selection change.
            _triggerEvaluation = new RelayCommand(Create, () => SubjectSelection.SelectedItem != null);

            SubjectSelection.ObserveChange(x => x.SelectedItem, _triggerEvaluation.RaiseCanExecuteChanged);
        }

        public void Initialize(Params parameters)
        {
            _group = parameters.Group;
            _period = parameters.Period;
        }

        public void Initialize(object parameters) => Initialize((Params)parameters);

        public string Title => Localizer.Localize("EvaluateMember");

        public string Period => _period.AsMonthStringWithYear();

        public Selection<GroupMemberBrief> SubjectSelection { get; }

        private bool _isLoaded;
        public bool IsLoaded
        {
            get => _isLoaded;
            private set => SetAndRaiseIfChanged(ref _isLoaded, value);
        }

        public IAsyncOperation Load { get; }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetAndRaiseIfChanged(ref _isBusy, value);
        }

        public ICommand TriggerEvaluation => _triggerEvaluation;

        protected override void OnStart()
        {
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        private void Create()
        {            
            var subject = SubjectSelection.SelectedItem;
            // Returns before setting IsBusy or calling the API, so the busy flag can never get
            // stuck on when nothing is selected.
            if (subject == null)
            {
                return;
            }

            // The member is sent as Subject, and the staff type is fixed to Faculty.
            var request = new CreateMonthlyEvaluationRequest
            {
                Group = _group.Id,
                Period = _period,
                StaffType = EvaluationType.Faculty,
                Subject = subject.User.Id
            };

            // Set before the call starts; the Finally below resets it whether the call completes
            // or fails.
            IsBusy = true;
            _api.MonthlyEvaluations.Create(Tenant.Current.Id, request, CancellationToken.None)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() => IsBusy = false)                
                .Subscribe(result =>
                {
                    WhenBecomeActive(() =>
                    {                        
                        // Put is called with the new evaluation's id, whereas the dashboard's
                        // ShowCommand uses Push.
                        _navigation.Put<EvaluationViewModel>(result.Id);
                    }, true);
                }, e =>
                {
                    WhenBecomeActive(() =>
                    {
                        // handle exceptions after we become active to ensure alert controller is presented over
                        // this view controller.
                        ExceptionHandler.Handle(e);
                    }, false);
                });
        }

        public Screen GetScreenInfo() => new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.EvalmasterTriggerEvaluation };
    }
}
