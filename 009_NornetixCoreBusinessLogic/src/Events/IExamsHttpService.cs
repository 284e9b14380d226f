using Nornetix.CrossCutting.Logging;
using Nornetix.Core.BusinessLogic.QBank;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Events
{
    /// <summary>
    /// Service for data provisioning from Exams service.
    /// </summary>
    public interface IExamsHttpService
    {
        /// <summary>
        /// No CancellationToken, so the load cannot be cancelled.
        /// </summary>
        Task<IEnumerable<Test>> LoadEventExams(string eventId);
    }
}
