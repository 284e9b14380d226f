using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.CrossCutting.Data;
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

	protected override UserProfileInfoAdapter CreateAdapter( UserProfileInfoAdapter.Options options ) =>
		new PersonInfoAdapter( ViewModel, options, Activity.SupportFragmentManager );

	/// <summary>
	/// The profile's map with the member's education as one list whose schools open (PersonInfo's
	/// ShowEducationOrganization) and the meetings the member takes part in, each opening its event
	/// (ShowMeeting).
	/// </summary>
	private class PersonInfoAdapter : UserProfileInfoAdapter
	{
		private const int MeetingsTitle = 1001;
		private const int Meetings = 1002;
		private const int EducationList = 1003;

		private readonly ProfileInfoViewModel model;

		public PersonInfoAdapter( ProfileInfoViewModel model, Options options, AndroidX.Fragment.App.FragmentManager fragmentManager )
			: base( model, options, fragmentManager )
		{
			this.model = model;
		}

		protected override Tree BuildTree()
		{
			var tree = base.BuildTree();
			var info = model.Profile?.UserProfileInfo;

			foreach ( var section in tree.Children.Where( x => x.Children.Any( y => y.NodeType == ProfileSectionItemType.Education ) ) )
			{
				section.Children.Clear();
				section.Children.Add( new Node { NodeType = EducationList, Data = info.EducationInfo.ToList() } );
			}

			if ( info?.Meetings?.Count > 0 )
			{
				// Before the footer, which stays last.
				var at = tree.Children.Count - 1;
				tree.Children.InsertNode( at, new Node { NodeType = MeetingsTitle, Data = Android.App.Application.Context.GetString( Resource.String.profile_meetings ) } );
				tree.Children.InsertNode( at + 1, new Node { NodeType = Meetings, Data = info.Meetings.ToList() } );
			}

			return tree;
		}

		public override RecyclerView.ViewHolder OnCreateNodeViewHolder( ViewGroup parent, int viewType ) => viewType switch
		{
			MeetingsTitle => new TitleViewHolder( new TextView( parent.Context ) ),
			Meetings => PersonMeetingsViewHolder.Create( parent ),
			EducationList => PersonEducationViewHolder.Create( parent ),
			_ => base.OnCreateNodeViewHolder( parent, viewType )
		};

		public override void OnBindNodeViewHolder( RecyclerView.ViewHolder holder, Node node )
		{
			switch ( holder )
			{
				case TitleViewHolder title:
					title.Title.Text = node.GetData<string>();
					break;
				case PersonMeetingsViewHolder meetings:
					meetings.SetAdapter( node.GetData<System.Collections.Generic.List<MeetingInfo>>(), model.PersonInfo.ShowMeeting.Execute );
					break;
				case PersonEducationViewHolder education:
					education.SetAdapter( node.GetData<System.Collections.Generic.List<UserEducationInfo>>(), model.PersonInfo.ShowEducationOrganization.Execute );
					break;
				default:
					base.OnBindNodeViewHolder( holder, node );
					break;
			}
		}

		private class TitleViewHolder : RecyclerView.ViewHolder
		{
			public TitleViewHolder( TextView title ) : base( title )
			{
				Title = title;
			}

			public TextView Title { get; }
		}
	}
}
