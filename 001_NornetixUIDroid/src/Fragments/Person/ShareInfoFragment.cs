/*
 * Shows the activity chart for the Share view model of its parent PersonProfileFragment, so it
 * works only when nested in that fragment.
 */
using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;

namespace Nornetix.UI.Droid.Fragments.Person
{
    public class ShareInfoFragment : ActivityChartFragment
    {
        public override ActivityChartViewModel CreateModelInstance()
        {
            return (ParentFragment as PersonProfileFragment).ViewModel.Share;
        }
    }
}
