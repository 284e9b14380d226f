/*
 * Holds one PubMed article for display and loads its abstract or its full text through
 * IPubmedService. Each load clears the current item and document, raises Loading, awaits the
 * service, then stores the result and raises Loaded, so IsLoaded is false while a request is
 * pending. Whether full text exists is read from the loaded document's other ids, so LoadFull()
 * can follow an abstract load even when the search item has no PMC id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Pubmed;

namespace Nornetix.Core.Presentation.Pubmed
{
    public class ArticleViewModel : ViewModel
    {
        protected readonly IPubmedService _service;
        public ArticleViewModel(IPubmedService service)
        {
            _service = service;
        }

        private ArticleMeta _info;
        private SearchResultItem _article;
        public IDictionary<string, string> AttributedAbstract;

        public bool IsLoaded => _info != null;
        public bool FullTextLoaded => _info is DocumentFullInfo;
        public SearchResultItem ArticleItem => _article;
        public ArticleMeta Document => _info;

        /// <summary>
        /// Takes the first other id whose type is pmc or pmc_ref, ignoring case, and parses it as
        /// an integer. A missing document, no match, or a non-numeric id all give null.
        /// </summary>
        protected int? PmcId
        {
            get
            {
                var tryId = Document?.OtherIds?.FirstOrDefault(x => MatchName(x.Type, "(pmc_ref|pmc)"))?.Id;

                if (tryId != null && int.TryParse(tryId, out int pmcid))
                {
                    return pmcid;
                }

                return null;
            }
        }

        public bool HasFullText => PmcId != null;

        public event Action<ArticleViewModel, SearchResultItem> Loading;
        public event Action<ArticleViewModel, ArticleMeta> Loaded;

        public async Task LoadAbstract(SearchResultItem article)
        {
            StartLoading(article);

            var document = await _service.GetAbstract(article.PubmedId);

            DocumentLoaded(article, document);
        }

        public async Task LoadFull(SearchResultItem article)
        {
            if (article == null || !article.PmcId.HasValue)
            {
                throw new InvalidOperationException("Full article is not available");
            }

            StartLoading(article);

            var document = await _service.GetFullArticle(article.PmcId.Value);

            DocumentLoaded(article, document);
        }

        public async Task LoadFull()
        {
            var pmcid = PmcId;
            if (pmcid == null)
            {
                throw new InvalidOperationException("Full article is not available");
            }

            // This is read before StartLoading, because StartLoading sets the backing field to
            // null and both events would otherwise receive null.
            var article = ArticleItem;
            StartLoading(article);

            var document = await _service.GetFullArticle(pmcid.Value);

            DocumentLoaded(article, document);
        }

        /// <summary>
        /// If the service call then throws, the fields stay cleared and Loaded is not raised.
        /// </summary>
        private void StartLoading(SearchResultItem article)
        {
            _article = null;
            _info = null;

            Loading?.Invoke(this, article);
        }

        private void DocumentLoaded(SearchResultItem article, ArticleMeta info)
        {
            _info = info;
            _article = article;

            Loaded?.Invoke(this, _info);
        }

        /// <summary>
        /// The pattern is wrapped in ^ and $, so the whole type must match and not just part of it.
        /// </summary>
        private static bool MatchName(string name, string search) 
            => System.Text.RegularExpressions.Regex.IsMatch(name, "^"+search+"$", 
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    }
}
