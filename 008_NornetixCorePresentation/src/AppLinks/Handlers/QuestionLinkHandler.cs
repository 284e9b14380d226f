/*
 * Maps /testview or /testview.aspx links whose qid query value is an integer to a standalone
 * question page.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.QBank.Questions;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class QuestionLinkHandler : IAppLinkHandler
    {
        private readonly Regex _pattern = new Regex(@"^/testview(?:.aspx)?$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            var query = HttpUtility.ParseQueryString(url.Query);

            // Unlike the handlers that only need a non-empty id, qid must parse as an int: qid=123
            // matches, while qid=abc or a missing qid does not.
            return _pattern.IsMatch(path) && int.TryParse(query["qid"], out _);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            if (!_pattern.Match(path).Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var query = HttpUtility.ParseQueryString(url.Query);
            if (!int.TryParse(query["qid"], out var id))
                throw new ArgumentException($"Unsupported url: {url}", "url");

            // The parsed number is passed twice, as the numeric identifier and as the object link
            // id, so qid=007 gives Identifier 7 and link id "7".
            var page = NavItem.Create<StandaloneQuestionViewModel>(new StandaloneQuestionViewModel.Params
            {
                Identifier = id,
                Link = new ObjectLink { Id = id.ToString() }
            });
            return Task.FromResult(page);
        }
    }
}
