/*
 * Starts a smart test on the server from navigation parameters, then moves the user into the test
 * run screen. Initialize must store a Params value before OnStart, because OnStart runs Load, and
 * Load builds the request URL from those options. Load asks the QBank service to start the test at
 * that link. It keeps the returned test so that later runs of Load skip the request. When the
 * server reports the error code TEST_HAS_NO_QUESTIONS, the user gets a message and is sent to the
 * dashboard instead of the test.
 */
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Obsolete;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Extensions;
using System.Collections.Specialized;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;

namespace Nornetix.Core.Presentation.QBank.TestExecution;

public class StartSmartTestViewModel : ViewModel, IHasInitializer<StartSmartTestViewModel.Params>
{
    /// <summary>
    /// The scope selects both the last path segment and which query parameters GetTestLink sends.
    /// </summary>
    public enum TestScope
    {
        Learn = 1,
        Reinforce = 2
    }

    public class Params
    {
        /// <summary>
        /// Leaves NumberOfQuestions null, and GetTestLink ignores it for this scope anyway.
        /// </summary>
        public static Params LearningTest(bool repeat, int studyPlanId, int day)
        {
            return new Params { Scope = TestScope.Learn, Repeat = repeat, StudyPlanId = studyPlanId, Day = day };
        }

        /// <summary>
        /// StudyPlanId and Day keep their default 0, but GetTestLink does not send them for the
        /// Reinforce scope.
        /// </summary>
        public static Params ReinforcementTest(bool repeat, int? numberOfQuestions)
        {
            return new Params { Scope = TestScope.Reinforce, Repeat = repeat, NumberOfQuestions = numberOfQuestions };
        }

        public TestScope Scope { get; set; }
        public bool Repeat { get; set; }
        public int StudyPlanId { get; set; }
        public int Day { get; set; }
        public int? NumberOfQuestions { get; set; }
    }

    private Params _options;
    /// <summary>
    /// Set only after a successful start; once set, it makes every later Load run return at once.
    /// </summary>
    private UserTest _test;

    public StartSmartTestViewModel(INavigationService navigation, IQBankService qbank, IAlertPresenter alerts)
    {
        Load = new AsyncOperation(async ct =>
        {
            // Stops a repeated OnStart from starting a second test for the same options.
            if (_test is not null)
                return;

            var url = GetTestLink(_options);

            try
            {
                _test = await qbank.StartTestByLink(url);
            }
            catch (WellKnownServiceException e)
            when (e.ErrorCode == "TEST_HAS_NO_QUESTIONS")
            {
                // The alert and the navigation to the dashboard run through WhenBecomeActive, just
                // like the success path below, rather than directly inside the async load.
                WhenBecomeActive(() =>
                {
                    alerts.ShowMessage("You have already taken the questions.", () =>
                    {
                        navigation.Set<UserDashboardViewModel>();
                    });
                });
            
                // Returning here leaves _test null, so a later Load run requests the same link
                // again.
                return;
            }
        
            WhenBecomeActive(() =>
            {
                // The returned test is wrapped in a running TestModel and made active first. The
                // navigation passes only its Key, so the run screen has to find the model by that
                // key.
                var testModel = TestModel.Running(_test);
                testModel.MakeActive();
                navigation.Navigate<TestRunViewModel>(testModel.Key, NavOptions.ImmediatePut());
            });
        });
    }

    public void Initialize(Params parameters)
    {
        _options = parameters;
    }

    public void Initialize(object parameters)
    {
        Initialize((Params)parameters);
    }
    
    public IAsyncOperation Load { get; }
    
    protected override void OnStart()
    {
        base.OnStart();
        // Load runs on every start unless it is already running; the _test guard keeps repeat runs
        // from creating another test.
        Load.ExecuteIfNotRunning(forwardErrors: false);
    }

    /// <summary>
    /// Builds an absolute URL from AppConfig.BaseUrl. For example, Learn with repeat false,
    /// studyPlanId 12 and day 3 gives the path "{tenant id}/api/tests/learn" and the parameters
    /// repeat=False, studyPlanId=12, day=3, because bool.ToString yields "False".
    /// </summary>
    private string GetTestLink(Params options)
    {
        var parameters = new NameValueCollection();
        
        if (options.Scope == TestScope.Learn)
        { 
            parameters["repeat"] = options.Repeat.ToString();
            parameters["studyPlanId"] = options.StudyPlanId.ToString();
            parameters["day"] = options.Day.ToString();
        }
        else if (options.Scope == TestScope.Reinforce)
        {
            parameters["repeat"] = options.Repeat.ToString();
            // When the count is null, the key is left out of the query entirely rather than sent
            // empty.
            if (options.NumberOfQuestions.HasValue)
                parameters["numberOfQuestions"] = options.NumberOfQuestions.ToString();
        }
        
        // The path joins the current tenant id with the scope segment. A scope outside Learn and
        // Reinforce gives an empty last segment and no query parameters.
        var url = new UriBuilder(AppConfig.BaseUrl)
        {
            Path = $"{Tenant.Current.Id}/api/tests/{_options.Scope switch
            {
                TestScope.Learn => "learn",
                TestScope.Reinforce => "reinforce",
                _ => string.Empty
            }}",
            Query = parameters.ToQueryString()
        };

        return url.ToString();
    }
}
