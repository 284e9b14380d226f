/*
 * Declares reads and writes of self-assessed progress on items found by id and ItemType, by case
 * Guid, or by topic, skill and step index, plus setting card mastery. Reads return an int and
 * writes return a list of SelfProgressResult. Watch exposes a stream of ItemProgress.
 */
using Nornetix.Core.Data.Common;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.SelfMastery
{
    public interface ISelfMasteryService
    {
        Task<int> Get(int id, ItemType type);
        Task<int> Get(int id, ItemType type, CancellationToken ct);
        Task<int> GetCaseByGuid(Guid id);
        Task<int> GetCaseByGuid(Guid id, CancellationToken ct);
        Task<int> GetSkillStep(int topicId, int skillId, int stepIndex);
        Task<int> GetSkillStep(int topicId, int skillId, int stepIndex, CancellationToken ct);
        /// <summary>
        /// AutoUpdate has no CancellationToken overload, while Save and SaveSkillStep each have
        /// one.
        /// </summary>
        Task<List<SelfProgressResult>> AutoUpdate(int id, ItemType type, int progress);
        Task<List<SelfProgressResult>> Save(int id, ItemType type, int progress);
        Task<List<SelfProgressResult>> Save(int id, ItemType type, int progress, CancellationToken ct);
        Task<List<SelfProgressResult>> SaveSkillStep(int topicId, int skillId, int stepIndex, int progress);
        Task<List<SelfProgressResult>> SaveSkillStep(int topicId, int skillId, int stepIndex, int progress, CancellationToken ct);
        Task<List<SelfProgressResult>> SetCardMastery(int cardId, int mastery, int? cardSetId = null);
        IObservable<ItemProgress> Watch();
    }
}
