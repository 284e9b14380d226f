/*
 * Submits the answer for the current session item and exposes the server's next-item response as
 * Data. Initialize must supply the session id and response before OnStart triggers Load, which
 * runs only while Data is still null. If the submit call reports not found, the session is
 * completed, navigation goes back once the view is active, and Data stays null.
 */
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public class LoadingNextItemViewModel : ViewModel, IHasInitializer<LoadingNextItemViewModel.Parameters>
{
    private string tenant;
    private string sessionId;
    private ItemResponse response;
    
    private IApiService api;

    public LoadingNextItemViewModel(IApiService api, INavigationService navigation)
    {
        tenant = Nornetix.Core.BusinessLogic.Tenant.Current.Id;

        Load = new AsyncOperation(async ct =>
        {
            NextItemResponse? result = null;

            try
            {
                result = await api.LearningSessions.SubmitSessionItemResponse(tenant, sessionId, response, ct);
            }
            catch (NotFoundException)
            {
                // Any exception from this call propagates out of Load, so the Data assignment
                // below is skipped.
                await api.LearningSessions.CompleteSession(tenant, sessionId, ct);
                WhenBecomeActive(() => navigation.Back());
            }

            // Data is assigned on both paths; after the not-found branch it is null.
            Data = result;
            OnPropertyChanged(nameof(Data));
        });
    }

    public IAsyncOperation Load { get; }

    public NextItemResponse? Data { get; private set; }

    public void Initialize(Parameters parameters)
    {
        sessionId = parameters.SessionId;
        response = parameters.Response;
    }

    public void Initialize(object parameters)
    {
        Initialize((Parameters)parameters);
    }

    protected override void OnStart()
    {
        if (Data is null)
        {
            Load.ExecuteIfNotRunning(false);
        }
    }

    public class Parameters
    {
        public string? SessionId { get; set; }

        public ItemResponse? Response { get; set; }
    }
}
