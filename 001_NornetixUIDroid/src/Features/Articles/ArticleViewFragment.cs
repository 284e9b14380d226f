using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Articles
{
	/// <summary>
	/// The article screen: its title and, once the article is loaded with a poll set, its polls
	/// (ArticlePollsFragment, which takes this screen's view model); the comments button opens the
	/// article's comments as a popup over the screen, closing it removes it.
	/// </summary>
	[NavigatableFragment(typeof(ArticleViewModel))]
	public class ArticleViewFragment : BaseViewModelFragment2<ArticleViewModel>, INavigationItemHost, ICommentsPopupHost
	{
		private TextView title;
		private Button commentsButton;

		public NavigationItem NavigationItem { get; } = new NavigationItem();

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_article_view, container, false);
			title = view.FindViewById<TextView>(Resource.Id.title);
			commentsButton = view.FindViewById<Button>(Resource.Id.article_comments_button);
			commentsButton.Text = Localizer.Localize("Comments");
			commentsButton.Click += CommentsButton_Click;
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

		public override void OnDestroyView()
		{
			commentsButton.Click -= CommentsButton_Click;
			base.OnDestroyView();
		}

		private void CommentsButton_Click(object sender, System.EventArgs e)
		{
			if (ChildFragmentManager.FindFragmentById(Resource.Id.article_comments_popup) is not CommentsPopupFragment)
			{
				ChildFragmentManager.SetFragment<CommentsPopupFragment>(Resource.Id.article_comments_popup);
			}
		}

		public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;

		public void OnClose(CommentsPopupFragment fragment) => ChildFragmentManager.BeginTransaction().Remove(fragment).Commit();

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
