/*
 * Forwards learning-goal and study-plan operations to an injected HTTP service, adding
 * Tenant.Current as the first argument of each call. Most methods await the HTTP call and return
 * its result unchanged. The two study-plan change methods instead reduce the returned HTTP status
 * code to a bool. There are no token-free overloads, so callers pass a CancellationToken to every
 * method.
 */
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsHttpService;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface;
using Nornetix.Core.BusinessLogic.LearningGoals.Models;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.LearningGoals;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Implementation
{
    public class LearningGoalsService : ILearningGoalsService
    {
        /// <summary>
        /// Set once in the constructor; every method below calls through it.
        /// </summary>
        private readonly ILearningGoalsHttpService _learningGoalsHttpService;

        public LearningGoalsService(ILearningGoalsHttpService learningGoalsHttpService)
        {
            this._learningGoalsHttpService = learningGoalsHttpService;
        }

        public async Task<LearningGoalsContentSettings> GetContentSettingsAsync(CancellationToken ct)
            => await _learningGoalsHttpService.GetContentSettingsAsync(Tenant.Current, ct);

        public async Task<LearningScopeInfo> GetUpdatedLearningScopeAsync(GetUpdatedLearningScopeRequest updatedLearningScopeRequest, CancellationToken ct)
            => await _learningGoalsHttpService.GetUpdatedLearningScopeAsync(Tenant.Current, updatedLearningScopeRequest, ct);

        /// <summary>
        /// Returns true only for 200 OK, so any other status, including other 2xx codes such as
        /// 204, gives false. Exceptions from the HTTP call are not caught and reach the caller.
        /// </summary>
        public async Task<bool> ChangeStudyPlanStartDate(DateTime studyPlanStartDate, CancellationToken ct)
        {
            var result = true;
            if (await _learningGoalsHttpService.ChangeStudyPlanStartDate(Tenant.Current, studyPlanStartDate, ct) != HttpStatusCode.OK)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Uses the same status rule as ChangeStudyPlanStartDate, where only OK counts as success;
        /// both ids are passed through without checks.
        /// </summary>
        public async Task<bool> ChangeStudyPlanAsync(int changeStudyPlanToId, int changingReasonId, CancellationToken ct)
        {
            var result = true;
            if (await _learningGoalsHttpService.ChangeStudyPlanAsync(Tenant.Current, changeStudyPlanToId, changingReasonId, ct) != HttpStatusCode.OK)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Saves without returning anything, unlike SetDefaultLearningScopeAsync, which returns a
        /// LearningScopeInfo.
        /// </summary>
        public async Task SaveLearningScopeAsync(LearningScopeInfo learningScopeInfo, CancellationToken ct)
            => await _learningGoalsHttpService.SaveLearningScopeAsync(Tenant.Current, learningScopeInfo, ct);

        public async Task<LearningScopeInfo> SetDefaultLearningScopeAsync(CancellationToken ct)
            => await _learningGoalsHttpService.SetDefaultLearningScopeAsync(Tenant.Current, ct);

        /// <summary>
        /// The customization sequence is passed to the HTTP service as given; it is not enumerated
        /// or checked here.
        /// </summary>
        public async Task UpdateCustomizationAsync(IEnumerable<StudyPlanCustomization> customization, CancellationToken ct)
            => await _learningGoalsHttpService.UpdateCustomizationAsync(Tenant.Current, customization, ct);

        public async Task UpdateReinforcementAsync(ReinforcementInfo reinforcementInfo, CancellationToken ct)
            => await _learningGoalsHttpService.UpdateReinforcementAsync(Tenant.Current, reinforcementInfo, ct);

        /// <summary>
        /// newType is an int passed through unchecked, and the HTTP service returns the resulting
        /// CustomizationInfo.
        /// </summary>
        public async Task<CustomizationInfo> UpdateCustomizationTypeAsync(int newType, CancellationToken ct)
            => await _learningGoalsHttpService.UpdateCustomizationTypeAsync(Tenant.Current, newType, ct);

        public async Task<CustomizationInfo> ResetCustomizationToDefaultAsync(CancellationToken ct)
            => await _learningGoalsHttpService.ResetCustomizationToDefaultAsync(Tenant.Current, ct);

        /// <summary>
        /// Paging goes in through TakeOptions and comes back as a TakeResult of topic cards for the
        /// given week number and subspecialty id.
        /// </summary>
        public async Task<TakeResult<TopicCard>> LoadWeekTopicsContentAsync(int weekNumber, string subspecialtyId, TakeOptions options, CancellationToken ct)
            => await _learningGoalsHttpService.LoadWeekTopicsContentAsync(Tenant.Current, weekNumber, subspecialtyId, options, ct);

        /// <summary>
        /// Like ResetCustomizationToDefaultAsync, this takes only a token and returns what the HTTP
        /// service reports after the reset.
        /// </summary>
        public async Task<ReinforcementInfo> ResetReinforcementAsync(CancellationToken ct)
            => await _learningGoalsHttpService.ResetReinforcementAsync(Tenant.Current, ct);

        /// <summary>
        /// isFlashcardSymera and startFrom are forwarded as given, with no check on the date.
        /// </summary>
        public async Task RestartSymeraAsync(bool isFlashcardSymera, DateTime startFrom, CancellationToken ct)
            => await _learningGoalsHttpService.RestartSymeraAsync(Tenant.Current, isFlashcardSymera, startFrom, ct);
    }
}
