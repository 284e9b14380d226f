using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;

namespace Nornetix.UI.Droid.Fragments.Person
{
    /// <summary>
    /// Patient-care activity chart; its view model is the Care chart of the parent profile
    /// fragment, as Learn and Share take theirs.
    /// </summary>
    public class CareInfoFragment : ActivityChartFragment
    {
        public override ActivityChartViewModel CreateModelInstance()
        {
            return (ParentFragment as PersonProfileFragment).ViewModel.Care;
        }
    }
}
