/*
 * Holds the TestStartupVersion passed to Initialize, titles the screen with the display name of
 * its test, and reports itself to analytics as the QBank test info screen.
 */
namespace Nornetix.Core.Presentation.QBank.TestExecution
{
    using Data.QBank;
    using Infrastructure.Analytics;
    using Infrastructure.Resources;
    using System;
    using BusinessLogic.QBank;
    using Common;
    using ITrackable = Presentation.Analytics.ITrackable;

    public class TestStartupVersionViewModel : ViewModel, IScreen, ITrackable, IHasInitializer, ITitleProvider
    {
        public TestStartupVersion Version { get; private set; }

        /// <summary>
        /// Reads Version.Test, so Initialize must run before Title is read.
        /// </summary>
        public string Title => QBank.TestExtensions.GetDisplayName(Version.Test);

        public void Initialize(object parameters)
        {
            Initialize((TestStartupVersion)parameters);
        }

        public void Initialize(TestStartupVersion version)
        {
            Version = version;
        }

        public Screen GetScreenInfo()
        {
            return new Screen
            {
                Name = Analytics.QBankTestInfoScreen,
            };
        }
    }
}
