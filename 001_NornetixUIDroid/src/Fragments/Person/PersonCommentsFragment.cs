/*
 * Lists a person's public comments vertically, using the parent profile fragment's
 * CommentsCollection as its view model. Creating the view inflates a layout, attaches an adapter
 * whose taps run the view model's ShowComment command, and asks the view model to load if needed.
 * Destroying the view destroys the adapter.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Comments;
using Nornetix.UI.Droid.Fragments.Base;
using OxyPlot.Xamarin.Android;

namespace Nornetix.UI.Droid.Fragments.Person;

public class PersonCommentsFragment : BaseViewModelFragment2<UserPublicCommentsViewModel>
{
	ViewGroup mainView;
	RecyclerView comments;
	PersonCommentsAdapter adapter;

	public static PersonCommentsFragment Create()
	{
		return new PersonCommentsFragment();
	}

	public override UserPublicCommentsViewModel CreateModelInstance()
	{
		return ( ParentFragment as PersonProfileFragment ).ViewModel.CommentsCollection;
	}

	public override void OnDestroyView()
	{
		adapter.Destroy();

		base.OnDestroyView();
	}

	public override View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState )
	{
		mainView = (ViewGroup)inflater.Inflate( Resource.Layout.search_recents_messages, null );
		comments = mainView.FindViewById<RecyclerView>( Resource.Id.searchRecents_messages );

		comments.HasFixedSize = true;
		comments.SetLayoutManager( new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false) );

		SetAdapter();

		ViewModel.TriggerLoadingIfNeeded();

		return mainView;
	}

	private void SetAdapter()
	{
		adapter = new PersonCommentsAdapter( ViewModel.AsInfiniteCollection(), Subscriptions ) {
			OnCommentClick = ViewModel.ShowComment.Execute
		};

		comments.SetAdapter( adapter );
	}
}
