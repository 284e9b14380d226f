/*
 * Declares the learning-goals operations of ILearningGoalsHttpService without a Tenant. The two
 * calls that return an HttpStatusCode there return a bool here.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.LearningGoals;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using System.Threading;

namespace Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface
{
    public interface ILearningGoalsService
    {
        Task<LearningGoalsContentSettings> GetContentSettingsAsync(CancellationToken ct);
        Task<bool> ChangeStudyPlanAsync(int changeStudyPlanToId, int changingReasonId, CancellationToken ct);
        Task<LearningScopeInfo> GetUpdatedLearningScopeAsync(Models.GetUpdatedLearningScopeRequest updatedLearningScopeRequest, CancellationToken ct);
        Task SaveLearningScopeAsync(LearningScopeInfo learningScopeInfo, CancellationToken ct);
        Task<LearningScopeInfo> SetDefaultLearningScopeAsync(CancellationToken ct);
        Task UpdateCustomizationAsync(IEnumerable<StudyPlanCustomization> customization, CancellationToken ct);
        Task<CustomizationInfo> UpdateCustomizationTypeAsync(int newType, CancellationToken ct);
        Task<CustomizationInfo> ResetCustomizationToDefaultAsync(CancellationToken ct);
        /// <summary>
        /// Paged through TakeOptions, and takes the same week number, subspecialty ID and options
        /// as its HTTP counterpart.
        /// </summary>
        Task<TakeResult<TopicCard>> LoadWeekTopicsContentAsync(int weekNumber, string subspecialtyId, TakeOptions options, CancellationToken ct);
        Task UpdateReinforcementAsync(ReinforcementInfo reinforcementInfo, CancellationToken ct);
        Task<ReinforcementInfo> ResetReinforcementAsync(CancellationToken ct);
        Task RestartSymeraAsync(bool isFlashcardSymera, DateTime startFrom, CancellationToken ct);
        /// <summary>
        /// The date parameter is named currentValue and the CancellationToken is named none;
        /// callers using named arguments must use those names.
        /// </summary>
        Task<bool> ChangeStudyPlanStartDate(DateTime currentValue, CancellationToken none);
    }
}
