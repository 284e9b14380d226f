/*
 * Sets up time tracking for one test question. A TimeSpentObserver combines the question's
 * stopwatch with two conditions: the app is in the foreground, and the user was active within the
 * idle timeout. The observer is added to the view model's lifecycle, and the reporter sends the
 * measured intervals to the questions API.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Common.UserActivity;
using Nornetix.Core.Presentation.SmartLearning;

namespace Nornetix.Core.Presentation.QBank.TestExecution;

public static class TestQuestionTrackTimeSpentExtensions
{
    public static void TrackTimeSpent(
        this TestQuestionViewModel model,
        IApplicationLifecycle applicationLifecycle,
        IUserEventsMonitor eventsMonitor,
        IApiService api)
    {
        // The tenant and the question reference are captured once here, so every later report goes
        // to these values even if Tenant.Current changes.
        var tenant = Tenant.Current.Id;
        var q = model.Question.QuestionReference;
        var reporter = new TimeReporter(async (TimeInterval[] time) => 
        {
            await api.Questions.LogTime(tenant, q, time, CancellationToken.None);
            return;
        });

        var observer = new TimeSpentObserver(
            reporter, 
            model.Stopwatch,
            [
                applicationLifecycle.ObserveForeground(),
                eventsMonitor.UserIsActiveWithin(Constants.UserIdleTimeout)
            ]            
        );
                
        model.Lifecyle.AddObserver(observer);
    }
}
