/*
 * Maps /qbank/start or /qbank/start.aspx links to the test startup page, passing the id query
 * value as the test code.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Nornetix.Core.Presentation.QBank.TestExecution;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class TestCodeLinkHandler : IAppLinkHandler
    {
        private readonly Regex _pattern = new Regex(@"^/qbank/start(?:.aspx)?$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            var query = HttpUtility.ParseQueryString(url.Query);

            // The path match ignores case. The test code must be present and non-empty but is
            // otherwise passed as a raw string, already URL-decoded by ParseQueryString.
            return _pattern.IsMatch(path) && !string.IsNullOrEmpty(query["id"]);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            if (!_pattern.Match(path).Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var query = HttpUtility.ParseQueryString(url.Query);
            var testCode = query["id"];

            var page = NavItem.Create<TestStartupViewModel>(new TestStartupViewModel.Params
            {
                TestCode = testCode
            });
            return Task.FromResult(page);
        }
    }
}
