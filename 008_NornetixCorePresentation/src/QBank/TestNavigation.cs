/*
 * Decides where to navigate when a user opens a test by code, and supplies a display name for
 * tests. Resolve loads the test info and opens a completed run for viewing, otherwise it goes the
 * same way as ResolveRun. ResolveRun loads the startup versions and picks a screen from their
 * startup type. Both entry points build a short-lived handler from the object factory's QBank
 * service and the current tenant. The result is null when the startup type matches none of the
 * handled cases.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Obsolete;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic.QBank.Helpers;
using Nornetix.Core.Presentation.QBank.TestExecution;
using System.Threading.Tasks;
using System.Linq;

namespace Nornetix.Core.Presentation.QBank
{
    public static class TestExtensions
    {
        public static string GetDisplayName(this Test test)
        {
            string testCode = null, testName = null;
            if (test != null)
            {
                testName = !string.IsNullOrEmpty(test.TestName) ? test.TestName : null;
                testCode = !string.IsNullOrEmpty(test.TestCode) ? test.TestCode : null;
            }
            
            // The name wins over the code; empty strings count as missing, so a null test or one
            // with neither gives null.
            return testName ?? testCode;
        }
    }

    public class TestRunOrView
    {
        private readonly IQBankHttpService qbank;
        private readonly Tenant tenant;

        private TestRunOrView(IQBankHttpService qbank, Tenant tenant)
        {
            this.qbank = qbank;
            this.tenant = tenant;
        }

        public static Task<NavItem> Resolve(string testcode)
        {
            var handler = new TestRunOrView(ObjectFactory.Instance.Get<IQBankHttpService>(), Tenant.Current);
            return handler.GetRunOrView(testcode);
        }

        public static Task<NavItem> ResolveRun(string testcode)
        {
            var handler = new TestRunOrView(ObjectFactory.Instance.Get<IQBankHttpService>(), Tenant.Current);
            return handler.GetRun(testcode);
        }

        private async Task<NavItem> GetRunOrView(string testcode)
        {
            var test = await qbank.LoadTestInfo(tenant, testcode).ConfigureAwait(false);

            // A completed test opens its run in the run view; an unfinished one goes through
            // GetRun, which may start a new run.
            var item = test.IsCompleted ? NavItem.Create<TestRunViewModel>(TestKey.ForTestRun(testcode)) : await GetRun(testcode).ConfigureAwait(false);

            return item;
        }

        private async Task<NavItem> GetRun(string testcode)
        {
            var versions = (await qbank.LoadStartupVersions(tenant, testcode).ConfigureAwait(false)).ToList();
            // First throws InvalidOperationException when no versions come back.
            var firstVersion = versions.First();

            var startupType = TestStartupVersionsTypeHelper.GetTestStartupType(versions);
            // NoConfirmationRequired starts a new run immediately. ConfirmationRequired offers the
            // first version. Multiple lets the user choose. Any other type yields null, which callers must
            // handle.
            switch (startupType)
            {
                case TestStartupType.NoConfirmationRequired:
                    // The run is started before navigation, and the run view is keyed by the
                    // model's key.
                    var model = await TestModel.Testing(firstVersion.Test.TestCode).ConfigureAwait(false);
                    await model.Start().ConfigureAwait(false);
                    return NavItem.Create<TestRunViewModel>(model.Key);
                case TestStartupType.ConfirmationRequired:
                    return NavItem.Create<TestStartupVersionViewModel>(firstVersion);
                case TestStartupType.Multiple:
                    return NavItem.Create<StartupVersionsViewModel>(versions);
            }

            return null;
        }
    }
}
