/*
 * Supplies the activity chart with the Learn chart model of the parent profile fragment.
 */
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;

namespace Nornetix.UI.Droid.Fragments.Person;

public class LearnInfoFragment : ActivityChartFragment
{
	public override ActivityChartViewModel CreateModelInstance() =>
		( ParentFragment as PersonProfileFragment ).ViewModel.Learn;
}
