/*
 * Screen model for one SAE exam that, once given a TestItem, decides whether opening it shows the
 * finished test or starts a new run. RunOrView reads the Test set by Initialize and defers both
 * navigation and error reporting through WhenBecomeActive.
 */
using System;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.QBank;
using Nornetix.Core.Presentation.QBank.TestExecution;

namespace Nornetix.Core.Presentation.Groups
{
    public class CmeSaeExamDetailsModel : ViewModel, IHasInitializer<TestItem>
    {
        #region Injections
        private readonly INavigationService navigation;

        public TestItem Test { get; private set; }

        public bool IsLoaded => Test != null;

        private readonly IQBankService service;

        #endregion

        public event Action Loaded;

        public CmeSaeExamDetailsModel(IQBankService service, INavigationService navigation)
        {
            this.navigation = navigation;
            this.service = service;
        }

        public void Initialize(object parameters)
        {
            Initialize((TestItem)parameters);
        }

        public void Initialize(TestItem test)
        {
            Test = test;
        }


        public async Task RunOrView()
        {
            try
            {
                // A passed test is only opened for viewing through its test-run key, and nothing
                // is deleted.
                if (Test.Completed && Test.Succeed)
                {
                    navigation.Put<TestRunViewModel>(TestKey.ForTestRun(Test.TestCode));
                    return;
                }

                // A failed attempt first has its stored results removed with the test's
                // DeleteToken, and then a new run is resolved, so the user takes the test again.
                if (Test.Completed && !Test.Succeed)
                {
                    await service.DeleteTestResults(Test.TestCode, Test.DeleteToken);
                }

                var nav = await TestRunOrView.ResolveRun(Test.TestCode);
                WhenBecomeActive(() =>
                {
                    navigation.Put(nav);
                });
            }
            catch (Exception ex)
            {
                // Any failure here is reported through ExceptionHandler. This includes RunOrView
                // being called before Initialize, where reading Test.Completed throws.
                WhenBecomeActive(() =>
                {
                    ExceptionHandler.Handle(ex, true);
                });
            }
        }
    }
}
