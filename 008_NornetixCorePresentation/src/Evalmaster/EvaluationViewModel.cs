using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Evalmaster
{
    /// <summary>
    /// One monthly evaluation, opened by its id from the dashboards and after triggering one.
    /// </summary>
    public class EvaluationViewModel : ViewModel, IHasInitializer<string>
    {
        private readonly IMonthlyEvaluationHttpService _service;
        private string _id;

        public EvaluationViewModel(IMonthlyEvaluationHttpService service)
        {
            _service = service;

            // The service call takes no token, so a load cannot be cancelled once sent.
            Load = new AsyncOperation(async ct =>
            {
                Evaluation = await _service.Get(Tenant.Current, _id);
                IsLoaded = true;
            });
        }

        public void Initialize(string id) => _id = id;

        public IAsyncOperation Load { get; }

        private bool _isLoaded;
        public bool IsLoaded
        {
            get => _isLoaded;
            private set => SetAndRaiseIfChanged(ref _isLoaded, value);
        }

        private MonthlyEvaluationItem _evaluation;
        public MonthlyEvaluationItem Evaluation
        {
            get => _evaluation;
            private set => SetAndRaiseIfChanged(ref _evaluation, value);
        }

        protected override void OnStart()
        {
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }
    }
}
