using Nornetix.CrossCutting.Logging;
using Nornetix.Core.BusinessLogic.QBank;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Events
{
	/// <summary>
	/// Service for data provisioning from Exams service.
	/// </summary>
	public interface IExamsService
	{
		/// <summary>
		/// Fully qualified Test type, the same as in IExamsHttpService.
		/// </summary>
		Task<IEnumerable<Nornetix.Core.BusinessLogic.QBank.Test>> LoadEventExams(string eventId);
	}
}
