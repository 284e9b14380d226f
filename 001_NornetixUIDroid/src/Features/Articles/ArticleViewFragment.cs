using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Articles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Articles
{
	/// <summary>
	/// The article screen: its title and, once the article is loaded with a poll set, its polls
	/// (ArticlePollsFragment, which takes this screen's view model).
	/// </summary>
	[NavigatableFragment(typeof(ArticleViewModel))]
	public class ArticleViewFragment : BaseViewModelFragment2<ArticleViewModel>, INavigationItemHost
	{
		private TextView title;

		public NavigationItem NavigationItem { get; } = new NavigationItem();

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_article_view, container, false);
			title = view.FindViewById<TextView>(Resource.Id.title);
			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
				.WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
			Bindings.Add(this.SetBinding(() => ViewModel.Article)
				.WhenSourceChanges(ShowArticle));
		}

		private void ShowArticle()
		{
			if (ViewModel.Article == null)
			{
				return;
			}

			title.Text = ViewModel.Article.Title;

			// Only an article with a poll set has polls (the evidence poll or the case polls); the
			// polls fragment reads them from this screen's model when it is created.
			if (ViewModel.Polls != null || ViewModel.EvidencePoll != null)
			{
				ChildFragmentManager.SetFragment<ArticlePollsFragment>(Resource.Id.article_polls_container);
			}
		}
	}
}
