/*
 * Wraps the skill-evaluation HTTP service, passing the current tenant on each call. Create turns
 * an INVALID_REQUEST service error into an unsuccessful ActionResult carrying the service's errors
 * and rethrows any other WellKnownServiceException.
 */
using System;
using System.Threading;

using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Infrastructure.Exceptions;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
	public class SkillEvaluationService : ISkillEvaluationService
	{
		public SkillEvaluationService(ISkillEvaluationsHttpService http)
		{
			_http = http;
		}
		
		public async Task<SkillEvaluation> Grade(string id, int grade, string comment)
			=> await _http.Grade(Tenant.Current, id, grade, comment, CancellationToken.None);

		public async Task<SkillEvaluation> Get(string id)
			=> await _http.Get(Tenant.Current, id, CancellationToken.None);

		public async Task Decline(string id)
			=> await _http.Decline(Tenant.Current, id);

		public async Task<ActionResult> Create(SkillEvaluationEnterRequest requestInfo)
			=> await Create(requestInfo, CancellationToken.None);
		
		public async Task<ActionResult> Create(SkillEvaluationEnterRequest requestInfo, CancellationToken ct)
		{
			try
			{
				await _http.Create(Tenant.Current, requestInfo, ct);
			}
			catch (WellKnownServiceException e)
			{
				if (e.ErrorCode == "INVALID_REQUEST")
				{
					return new ActionResult
					{
						Success = false,
						Errors = e.Error.Errors
					};
				}
				
				// The bare throw keeps the original stack trace, so callers see other service
				// errors as exceptions, not results.
				throw;
			}
			
			// Reached only when the HTTP call completes without throwing.
			return new ActionResult
			{
				Success = true
			};
		}

		public async Task<SkillEvaluationOptions> GetOptions(string groupId)
			=> await _http.GetOptions(Tenant.Current, groupId, CancellationToken.None);

		public async Task<SkillEvaluationOptions> GetOptions(string groupId, CancellationToken ct)
			=> await _http.GetOptions(Tenant.Current, groupId, ct);

		private readonly ISkillEvaluationsHttpService _http;
	}
}
