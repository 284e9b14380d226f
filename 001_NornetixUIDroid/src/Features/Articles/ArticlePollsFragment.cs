/*
 * Shows the poll for an article inside a nested container. The view model comes from the parent
 * ArticleViewFragment at attach time. OnCreate picks an evidence poll or a case poll fragment by
 * article type and puts it into the container that OnCreateView builds.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Case.Polls;
using EvidenceType = Nornetix.Core.Data.Articles.PostType;


namespace Nornetix.UI.Droid.Features.Articles
{
	public class ArticlePollsFragment : BaseFragment
	{
		private Nornetix.Core.Presentation.Articles.ArticleViewModel model;

		public override void OnAttach(Android.Content.Context context)
		{
			base.OnAttach(context);
			// This fragment must be a child of ArticleViewFragment, or the cast throws; OnAttach
			// runs before OnCreate, so model is ready there.
			model = ((ArticleViewFragment) ParentFragment).ViewModel;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState.RemoveFragments());

			Fragment fragment;
			if (model.Article.Type == EvidenceType.Evidence)
			{
				fragment = new EvidencePollPopupFragment(model.EvidencePoll);
			}
			else
			{
				// Every type other than Evidence gets the case poll, marked as nested.
				fragment = new CasePollFragment(model.Polls);
				((CasePollFragment) fragment).SetNested(true);
			}

			if (fragment != null)
			{
				ChildFragmentManager.BeginTransaction().Replace(Resource.Id.case_poll_container, fragment).Commit();
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return new RelativeLayout(Context)
			{
				Id = Resource.Id.case_poll_container,
				LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
					ViewGroup.LayoutParams.MatchParent)
			};
		}
	}
}
