/*
 * Maps /Site/TestMaster/CreateSmartLearningExam links to the smart test start page and reads the
 * test settings from the query string.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Nornetix.Core.Presentation.QBank.TestExecution;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class SmartTestExamLinkHandler : IAppLinkHandler
    {
        private readonly Regex _pattern = new Regex(@"^/Site/TestMaster/CreateSmartLearningExam$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            // CanHandle checks only the path, so a link with a bad or missing scope is accepted
            // here and then throws in GetPage.
            return _pattern.IsMatch(path);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            if(!_pattern.IsMatch(path))
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var query = HttpUtility.ParseQueryString(url.Query);
            // For example, ?scope=reinforcement&repeat=yes&sp=12&day=3 gives Reinforce, Repeat
            // true, StudyPlanId 12, Day 3 and a null NumberOfQuestions. A missing or unparsable sp
            // or day becomes 0, and repeat is true only for the exact lowercase value yes.
            var parameters = new StartSmartTestViewModel.Params
            {
                Scope = query["scope"] switch
                {
                    "learning" => StartSmartTestViewModel.TestScope.Learn,
                    "reinforcement" => StartSmartTestViewModel.TestScope.Reinforce,
                    _ => throw new ArgumentException($"Unsupported scope value in url: {url}", "url")
                },
                Repeat = query["repeat"] == "yes",
                StudyPlanId = int.TryParse(query["sp"], out var studyPlanId) ? studyPlanId : 0,
                Day = int.TryParse(query["day"], out var day) ? day : 0,
                NumberOfQuestions = int.TryParse(query["maxquestions"], out var number) ? number : null
            };
            var page = NavItem.Create<StartSmartTestViewModel>(parameters);
            return Task.FromResult(page);
        }
    }
}
