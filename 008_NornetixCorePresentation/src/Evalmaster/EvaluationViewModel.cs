using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Nornetix.Core.Presentation.Evalmaster
{
    /// <summary>
    /// Screen for one monthly evaluation: loads it by id, then submits it, saves it as a draft or
    /// declines it, telling listeners through EvaluationActionMessage.
    /// </summary>
    public class EvaluationViewModel : ViewModel, IScreen, ITrackable, IHasInitializer<string>
    {
        private readonly INavigationService _navigation;
        private readonly IMonthlyEvaluationHttpService _service;
        private readonly IMessenger _messenger;

        private readonly IAsyncOperation _submit;
        private readonly IAsyncOperation _save;
        private readonly IAsyncOperation _decline;

        private bool _busy;

        public EvaluationViewModel(
            INavigationService navigation,
            IMonthlyEvaluationHttpService service,
            IMessenger messenger)
        {
            _navigation = navigation;
            _service = service;
            _messenger = messenger;

            Load = new AsyncOperation(async ct =>
            {
                if (IsLoaded)
                    return;

                var evaluation = await _service.Get(Tenant.Current, Id);

                // A new evaluation has no results yet; it starts from the default scoring.
                Results = evaluation.Results ?? new EvaluationResults
                {
                    Scoring = new Dictionary<int, int>(evaluation.DefaultScoring ?? new Dictionary<int, int>())
                };
                Evaluation = evaluation;

                // IsLoaded is derived from Evaluation, so its change has to be raised by hand.
                OnPropertyChanged(nameof(Evaluation));
                OnPropertyChanged(nameof(IsLoaded));
            });

            _submit = new AsyncOperation(ct => Evaluate(false));
            _save = new AsyncOperation(ct => Evaluate(true));
            _decline = new AsyncOperation(async ct =>
            {
                await _service.Decline(Tenant.Current, Id);

                _messenger.Send(new EvaluationActionMessage { EvaluationId = Id, Decline = true });

                WhenBecomeActive(() => _navigation.Back());
            });

            Submit = new RelayCommand(() => _submit.Execute());
            Save = new RelayCommand(() => _save.Execute());
            Decline = new RelayCommand(() => _decline.Execute());

            // Busy stays true while any of the three writes runs.
            _submit.IsRunning.Changed += (s, b) => Busy = IsBusy();
            _save.IsRunning.Changed += (s, b) => Busy = IsBusy();
            _decline.IsRunning.Changed += (s, b) => Busy = IsBusy();
        }

        public void Initialize(string id)
        {
            Id = id;
        }

        public void Initialize(object parameters) => Initialize((string)parameters);

        /// <summary>
        /// Gets the ID of the monthly evaluation.
        /// </summary>
        public string Id { get; private set; }

        public string Title => Localizer.Localize("Evaluation");

        public MonthlyEvaluationItem Evaluation { get; private set; }

        /// <summary>
        /// The results being edited; sent as they stand by Submit and Save.
        /// </summary>
        public EvaluationResults Results { get; private set; }

        public bool IsLoaded => Evaluation != null;

        public IAsyncOperation Load { get; }

        public string Period => Evaluation?.Period.AsMonthStringWithYear();

        public bool Busy
        {
            get => _busy;
            private set => SetAndRaiseIfChanged(ref _busy, value);
        }

        public ICommand Submit { get; }

        public ICommand Save { get; }

        public ICommand Decline { get; }

        protected override void OnStart()
        {
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        private async Task Evaluate(bool draft)
        {
            Results.IsDraft = draft;

            var response = await _service.Evaluate(Tenant.Current, Id, Results);

            // The server says whether the results stayed a draft; a draft keeps the evaluation on
            // the to-do list with its date.
            _messenger.Send(new EvaluationActionMessage
            {
                EvaluationId = Id,
                Submit = !response.IsDraft,
                Save = response.IsDraft,
                Date = response.Date,
            });

            WhenBecomeActive(() => _navigation.Back());
        }

        private bool IsBusy() => _submit.IsRunning.Value || _save.IsRunning.Value || _decline.IsRunning.Value;

        public Screen GetScreenInfo() => new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.EvalmasterGradeEvaluation };
    }
}
