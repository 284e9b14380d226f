// Written from its callers (TestCodeConfirmationFragment, AvailableTestVersionsAdapter), which no
// file held: starts a chosen version of a QBank test, as TestRunOrView does for a test that needs
// no confirmation.
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Obsolete;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.CrossCutting;

namespace Nornetix.UI.Droid.Helpers
{
    public static class StartTestHelper
    {
        /// <summary>
        /// Starts a run of the version's test and opens it in place of the current screen; a
        /// cancellation before the screen opens stops it.
        /// </summary>
        public static async Task StartTest(TestStartupVersion version, CancellationToken cancellationToken)
        {
            var model = await TestModel.Testing(version.Test.TestCode);
            cancellationToken.ThrowIfCancellationRequested();

            await model.Start();
            cancellationToken.ThrowIfCancellationRequested();

            ObjectFactory.Instance.Get<INavigationService>().Put<TestRunViewModel>(model.Key);
        }
    }
}
