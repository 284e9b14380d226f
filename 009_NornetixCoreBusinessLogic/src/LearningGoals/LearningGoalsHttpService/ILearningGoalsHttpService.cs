/*
 * Declares the tenant-scoped HTTP calls behind learning goals. They cover content settings, the
 * study plan and its start date, the learning scope (fetch, save, default), customization and
 * reinforcement (update, reset), a week's topics, and restarting Symera.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.LearningGoals;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsHttpService
{
	public interface ILearningGoalsHttpService
    {
        Task<LearningGoalsContentSettings> GetContentSettingsAsync(Tenant tenant, CancellationToken ct);
        /// <summary>
        /// Returns the raw HttpStatusCode; ILearningGoalsService.ChangeStudyPlanAsync returns a
        /// bool instead.
        /// </summary>
        Task<System.Net.HttpStatusCode> ChangeStudyPlanAsync(Tenant tenant, int changeStudyPlanToId, int changingReasonId, CancellationToken ct);
        Task<LearningScopeInfo> GetUpdatedLearningScopeAsync(Tenant tenant, Models.GetUpdatedLearningScopeRequest updatedLearningScopeRequest, CancellationToken ct);
        Task SaveLearningScopeAsync(Tenant tenant, LearningScopeInfo learningScopeInfo, CancellationToken ct);
        Task<LearningScopeInfo> SetDefaultLearningScopeAsync(Tenant tenant, CancellationToken ct);
        Task UpdateCustomizationAsync(Tenant tenant, IEnumerable<StudyPlanCustomization> customization, CancellationToken ct);
        Task<CustomizationInfo> UpdateCustomizationTypeAsync(Tenant tenant, int newType, CancellationToken ct);
        Task<CustomizationInfo> ResetCustomizationToDefaultAsync(Tenant tenant, CancellationToken ct);
        /// <summary>
        /// weekNumber and subspecialtyId select the topics, and paging follows TakeOptions and
        /// TakeResult.
        /// </summary>
        Task<TakeResult<TopicCard>> LoadWeekTopicsContentAsync(Tenant tenant, int weekNumber, string subspecialtyId, TakeOptions options, CancellationToken ct);
        Task UpdateReinforcementAsync(Tenant tenant, ReinforcementInfo reinforcementInfo, CancellationToken ct);
        Task<ReinforcementInfo> ResetReinforcementAsync(Tenant tenant, CancellationToken ct);
        Task RestartSymeraAsync(Tenant tenant, bool isFlashcardSymera, DateTime startFrom, CancellationToken ct);
        /// <summary>
        /// Unlike the other calls, the tenant parameter is named current and the method lacks the
        /// Async suffix; like ChangeStudyPlanAsync, it returns an HttpStatusCode.
        /// </summary>
        Task<System.Net.HttpStatusCode> ChangeStudyPlanStartDate(Tenant current, DateTime studyPlanStartDate, CancellationToken ct);
    }
}
