/*
 * Passes event exam loading straight to the HTTP exams service, adding no caching or
 * transformation of its own.
 */
using Nornetix.Core.BusinessLogic.QBank;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Events
{
    public class ExamsService : IExamsService
    {
        private readonly IExamsHttpService _examsHttpService;

        public ExamsService(IExamsHttpService examsHttpService)
        {
            _examsHttpService = examsHttpService;
        }

        public Task<IEnumerable<Test>> LoadEventExams(string eventId)
        {
            return _examsHttpService.LoadEventExams(eventId);
        }
    }
}
