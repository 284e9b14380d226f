/*
 * Loads the exams of one event as Test objects. The request asks for every item through
 * TakeOptions.All, the reply is read as a TakeResult of TestContract, and AsTestsList turns that
 * reply's Data into the sequence that is returned.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.Common;
using Nornetix.Core.DataContracts.QBank;
using Nornetix.Core.DataContracts.Converters;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;

namespace Nornetix.Core.HttpServices.Services.EventExams
{
    public class ExamsHttpService : BaseHttpService, IExamsHttpService
    {
        public ExamsHttpService(IClient client) : base(client)
        {
        }
     
        public async Task<IEnumerable<Test>> LoadEventExams(string eventId)
        {
            // The path is built by concatenating eventId directly, with no tenant.Url, so the same
            // path is used for every caller.
            var request =
                    new RestRequest("/api/events/" + eventId + "/exams", HttpMethod.Get).AddTakeOptions(TakeOptions.All);

            var response = await ExecuteRequestToProtectedUrl<TakeResult<TestContract>>(request);

            return response.Data.AsTestsList();
        }
    }
}
