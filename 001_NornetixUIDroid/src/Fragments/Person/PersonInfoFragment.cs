using Android.OS;
using AndroidX.Lifecycle;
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

	/// <summary>
	/// The model is the parent's: it is not destroyed when another tab's page replaces this one.
	/// </summary>
	public override void OnCreate( Bundle savedInstanceState )
	{
		base.OnCreate( savedInstanceState );

		var container = (ViewModelContainer)new ViewModelProvider( this ).Get( Java.Lang.Class.FromType( typeof(ViewModelContainer) ) );
		container.SuppressCleanUp = true;
	}
}
