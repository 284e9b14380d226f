using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.UI.Droid.Fragments.ProfileInfo;

namespace Nornetix.UI.Droid.Fragments.Person;

public class PersonInfoFragment : UserProfileInfoFragment
{
	/// <summary>
	/// The Info tab's page: the profile's info screen over the parent's model, so this fragment
	/// must be hosted inside a PersonProfileFragment.
	/// </summary>
	public override ProfileInfoViewModel CreateModelInstance() =>
		( ParentFragment as PersonProfileFragment ).ViewModel;
}
