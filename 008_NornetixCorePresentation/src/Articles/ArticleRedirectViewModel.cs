/*
 * Looks up an article's internal id from the stored PubMed id and then opens the article screen.
 * Initialize must run first, because it sets the id used by both Title and the lookup. The
 * ExecuteRedirect override waits for the API result, then holds the navigation until this view
 * model is active.
 */
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Articles;

public class ArticleRedirectViewModel: RedirectViewModel, IHasInitializer<ArticleRedirectViewModel.Params>, ITitleProvider
{
	private readonly IApiService api;
	private readonly INavigationService navigation;
	private string pubmedId;

	public ArticleRedirectViewModel(IApiService api, INavigationService navigation)
	{
		this.api = api;
		this.navigation = navigation;
	}

	public string Title => "PMID: " + this.pubmedId;

	public void Initialize(Params parameters)
	{
		this.pubmedId = parameters.PubmedId;
	}

	protected override async Task ExecuteRedirect(CancellationToken ct)
	{
		var id = await this.api.Articles.GetIdByPubmedId(this.pubmedId, ct);

		// The true argument is the run-once flag, so the navigation runs a single time, and only
		// once the screen is active.
		this.WhenBecomeActive(() =>
		{
			var parameters = new ArticleViewModel.Params
			{
				Id = id.ItemId.ToString(),
				Title = this.Title,
			};
			this.navigation.Navigate<ArticleViewModel>(parameters, NavOptions.ImmediatePut());
		}, true);
	}

	public class Params
	{
		public Params(string pubmedId)
		{
			this.PubmedId = pubmedId;
		}

		public string PubmedId { get; }
	}
}
