/*
 * Starts a learning session from the given parameters and reports whether it was created. On
 * success, the run view is pushed with the new session id. On failure, two known service error
 * codes open either a daily goal setup modal or a session length modal, and any other error goes
 * to the shared handler. Every navigation is deferred until the given lifecycle becomes active.
 */
using System;
using System.Threading.Tasks;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Http;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public class SessionStart
{
    public struct Params
    {
        public string Tenant { get; set; }
        public SessionParameters SessionParameters { get; set; }
    }
        
    private readonly IApiService api;
    private readonly INavigationService navigation;

    public SessionStart(IApiService api, INavigationService navigation)
    {
        this.api = api;
        this.navigation = navigation;
    }
        
    public async Task<bool> Run(ILifecyle lifecycle, Params parameters)
    {
        try
        {
            // CancellationToken.None means the caller cannot cancel session creation.
            var session = await api.LearningSessions.CreateNewSession(parameters.Tenant, parameters.SessionParameters, CancellationToken.None);
                
            // have to wait for this view model to become active.
            var onModalClosed = () => navigation.Push<SessionRunViewModel>(new SessionRunViewModel.Parameters { Id = session.Id });

            RunWhenActive(onModalClosed);

            return true;
        }
        catch (WellKnownServiceException e)
        {
            RunWhenActive(() =>
            {
                if (e.ErrorCode == "SM_SESSION_CFG_NOT_CONFIGURED")
                {
                    navigation.Present<ConfigureDailyGoalModal>(ConfigureDailyGoalModal.Parameters.ToConfigure());
                }
                else if (e.ErrorCode == "SM_SESSION_CFG_LENGTH_ADJUSTMENT_REQUIRED")
                {
                    navigation.Present<AdjustSessionLengthModal>();
                }
                else
                {
                    ExceptionHandler.Handle(e, true);
                }
            });
        }
        catch (System.Exception e)
        {
            RunWhenActive(() => ExceptionHandler.Handle(e, true));
        }

        // Reached only after a caught failure. TriggerTopicModal keeps its modal open when it gets
        // false.
        return false;

        void RunWhenActive(Action action) => lifecycle.WhenBecomeActive(action);
    }
        
}
