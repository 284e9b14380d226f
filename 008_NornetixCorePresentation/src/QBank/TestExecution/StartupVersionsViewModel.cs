/*
 * Holds the startup versions of one test for a version-choice screen. Initialize copies the
 * versions into a list and takes the title from the first one. GetScreenInfo reports the screen to
 * analytics under a fixed name.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Cases;

namespace Nornetix.Core.Presentation.QBank.TestExecution;

public class StartupVersionsViewModel : ViewModel, IScreen, IHasInitializer
{
    public IList<TestStartupVersion> Versions { get; private set; }
    
    public string Title { get; private set; }

    public void Initialize(object parameters)
    {
        Initialize((IEnumerable<TestStartupVersion>)parameters);
    }

    public void Initialize(IEnumerable<TestStartupVersion> versions)
    {
        Versions = versions.ToList();
        // First throws on an empty sequence, so callers must pass at least one version. Every
        // version is shown under the first one's test display name.
        Title = Versions.First().Test.DisplayName;
    }

    public Screen GetScreenInfo()
    {
        return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.QBankChooseTestVersionScreen };
    }
}
