using Nornetix.Core.Presentation.TestMaster;

namespace Nornetix.UI.Droid.Adapters.QBank.TestMaster.ViewHolders
{
    /// <summary>
    /// Told when the type/time switch row picks another grouping of the tests.
    /// </summary>
    public interface ITypeTimeClickListener
    {
        void OnTypeTimeClick(TestsGroupingType groupingType);
    }
}
