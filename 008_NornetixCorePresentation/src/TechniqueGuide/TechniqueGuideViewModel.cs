/*
 * Runs a screen over one technique guide article: Initialize stores the target ids and registers
 * event handlers, then the Load operation fetches the article, the speciality map and the case log
 * count. Load must run after Initialize, since it returns without doing anything while the target
 * id is empty. After a load it raises change notifications, broadcasts ModelLoadedMessageArgs and,
 * if a skill id was supplied, opens that skill once the screen is active. Sections and skills are
 * exposed through index-based lookups over lists filtered by FilterNotTargetSkills, so every index
 * depends on the current filter value. Skill evaluations and article or video progress events that
 * touch this article start Load again.
 */
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.CaseLogs;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.GlobalEvents;
using Nornetix.Core.Presentation.PassPeak;
using Nornetix.Core.Presentation.Skills.Evaluation;
using Nornetix.Core.Presentation.Videos;
using System;
using System.Collections.Generic;
using System.Linq;
using IScreen = Nornetix.Core.Infrastructure.Analytics.IScreen;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Common;
using static Nornetix.Core.BusinessLogic.SkillMaster.SkillUserActionState;
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.TechniqueGuide;

public class TechniqueGuideViewModel : ViewModel, IHasInitializer<TechniqueGuideViewModel.Params>, IHasTypedPayload, IScreen
{
    /// <summary>
    /// Sent after each successful load; Refreshed is true when an article was already loaded before
    /// that run.
    /// </summary>
    public sealed class ModelLoadedMessageArgs
    {
        public bool Refreshed;
    }

    /// <summary>
    /// Carries no data; the FilterNotTargetSkills setter sends it on every assignment, even when
    /// the value does not change.
    /// </summary>
    public sealed class FilterChangedMessageArgs
    {
    }

    /// <summary>
    /// Link.Id becomes the target id, GroupId selects the group-specific GetArticle overload, and
    /// SkillId names a skill to open after the first load.
    /// </summary>
    public class Params
    {
        public ObjectLink Link { get; set; }
        public int? GroupId { get; set; }

        public string SkillId { get; set; }
    }

    private readonly ITechniqueGuideService _tgservice;
    private readonly ICaseLogsService _caseLogsService;

    /// <summary>
    /// Null until Load succeeds; IsLoaded and most getters below test it before reading article
    /// data.
    /// </summary>
    private BusinessLogic.SkillMaster.TechniqueGuide _article;

    private string _targetId;
    /// <summary>
    /// Pending skill to navigate to; it is cleared after one navigation attempt and carried across
    /// state restores by the payload.
    /// </summary>
    private string _targetSkillId;
    private int? _groupId;

    /// <summary>
    /// Stays null until the setter runs, so until then the getter follows the stored user setting.
    /// </summary>
    private bool? _filterNotTargetSkills;

    public int CaseLogsCount { get; set; }

    public CaseLogsViewModel CaseLogsModel { get; private set; }

    public string Id => _targetId;
    public ObjectLink SelfLink => new(Id, Title);
    public string TargetLabel { get; private set; }
    public IAsyncOperation Load { get; }

    public bool IsLoaded => _article != null;
    public int SectionsCount => IsLoaded ? ActiveSections.Count() : 0;
    public string Title => IsLoaded ? _article.Title : null;
    public string SpecialtyId => IsLoaded ? _article.Speciality?.Id : null;
    public int Progress => IsLoaded ? _article.SmProgress : 0;
    public int TaskProgress => IsLoaded ? _article.TaskProgress : 0;
    public bool Tagged => false;
    public IList<UserBrief> Authors => IsLoaded ? _article.Authors : null;
    public string LogoImage => IsLoaded ? _article.LogoUrl : null;

    public decimal? CompetencyLevel => IsLoaded ? _article.CompetencyLevel : null;

    public PassPeakModel PassPeak { get; private set; }

    /// <summary>
    /// True only when the user lacks all three progress-status permissions.
    /// </summary>
    public bool ShowRestrictionBanner => !UserHasPermission(UserPermission.ViewOwnFacultyMseStatus)
                                         && !UserHasPermission(UserPermission.ViewOwnTaskProgressStatus)
                                         && !UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus);

    public bool CanUseCaseLogs => UserHasPermission(UserPermission.CaseLogs);

    /// <summary>
    /// Needs both the permission and a loaded article with a competency level; before loading,
    /// CompetencyLevel is null, so this is false.
    /// </summary>
    public bool ShowCurrentLevel => UserHasPermission(UserPermission.ViewOwnFacultyMseStatus) && CompetencyLevel.HasValue;

    public bool ShowSkillStatus => UserHasPermission(UserPermission.ViewOwnFacultyMseStatus);
    public bool ShowTaskProgress => UserHasPermission(UserPermission.ViewOwnTaskProgressStatus);
    public bool ShowSelfProgress => UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus);

    public bool FilterNotTargetSkills
    {
        get => _filterNotTargetSkills ?? App.UserSettings.FilterTargetSkills;
        set
        {
            // Writes both the local override and the persisted user setting, so later screens
            // start with the same filter.
            _filterNotTargetSkills = App.UserSettings.FilterTargetSkills = value;

            Messenger.Value.Send(new FilterChangedMessageArgs());
        }
    }

    public int? GroupId => _groupId;

    internal SkillEvaluationPrerequisites SkillEvaluationPrerequisites => _article?.SkillEvaluationPrerequisites;

    /// <summary>
    /// Dereferences _article, so callers check IsLoaded first. With the filter on, a section is
    /// kept only if at least one skill is in target. The query is evaluated again on each
    /// enumeration, so a filter change shows at once.
    /// </summary>
    protected IEnumerable<TechniqueGuideSection> ActiveSections => _article.Sections
        .Where(x => !FilterNotTargetSkills || x.Skills.Any(s => !s.VisibleButOutOfTarget));

    public IValueContainer<int> CurrentSkill { get; set; } = new SimpleValueContainer<int>(0);

    public TechniqueGuideViewModel(ITechniqueGuideService tgservice, ICaseLogsService caseLogsService, IAlertPresenter alerts, PassPeakModel passPeak, INavigationService navigation)
    {
        _tgservice = tgservice;
        _caseLogsService = caseLogsService;

        PassPeak = passPeak;

        // Any exception from the service calls propagates out of the operation after the alerts
        // below.
        Load = new AsyncOperation(async ct =>
        {
            // No Initialize call yet, or a link without an id.
            if (string.IsNullOrEmpty(_targetId))
            {
                return;
            }

            // Captured before _article is replaced, to tell a first load from a refresh.
            var isReload = IsLoaded;

            try
            {
                // A group id selects the group-scoped article; otherwise the plain overload is
                // used.
                _article = _groupId != null ? await _tgservice.GetArticle(_targetId, _groupId.Value, ct)
                         : await _tgservice.GetArticle(_targetId, ct);

                var map = await _tgservice.GetMap(null, ct);

                // The map is used only to build the label.
                TargetLabel = GetTargetTitle(_targetId, map.SubSpecialities, _article);

                CaseLogsCount = await _caseLogsService.GetTopicCaseLogsCount(_targetId);
            }
            catch (WellKnownServiceException wke)
            {
                // Only these two codes show an alert; any other code shows nothing. Every case
                // rethrows, so the notifications and navigation below are skipped. _article may
                // already hold the new article if a later call failed.
                if (wke.ErrorCode == "NOT_FOUND")
                {
                    alerts.ShowMessage(Localizer.Localize("Message_ContentNotFound"));
                }
                else if (wke.ErrorCode == "NO_ACCESS")
                {
                    alerts.ShowMessage(Localizer.Localize("Message_ContentNoPermission"));
                }

                throw;
            }

            // send notification messages
            if (!isReload)
            {
                OnPropertyChanged(nameof(IsLoaded));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(SectionsCount));
                OnPropertyChanged(nameof(TargetLabel));
            }

            Messenger.Value.Send(new ModelLoadedMessageArgs { Refreshed = isReload });

            // initial navigation path
            if (_targetSkillId != null)
            {
                // Navigation is deferred until the screen is active.
                WhenBecomeActive(() =>
                {
                    if (Find(_targetSkillId, out var section, out var skillIndex))
                    {
                        // Find gives a zero-based position in the filtered list; one is added
                        // before it is passed on.
                        navigation.ShowTechniqueGuideSkill(this, section, skillIndex + 1);
                    }

                    // Cleared whether or not the skill was found, so later reloads do not navigate
                    // again.
                    _targetSkillId = null;
                }, true);
            }
        });
    }
    /// <summary>
    /// Copies the three parameter values into the private overload.
    /// </summary>
    public void Initialize(Params parameters) => Initialize(parameters.Link, parameters.GroupId, parameters.SkillId);

    public void Initialize(object parameters)
    {
        // A non-Params argument makes the cast throw InvalidCastException.
        Initialize((Params)parameters);
    }

    /// <summary>
    /// The skill evaluation handler is registered here and unregistered only in the finalizer; the
    /// offline progress handlers are registered here, and the online ones in OnStart.
    /// </summary>
    private void Initialize(ObjectLink link, int? groupId = null, string skillId = null)
    {
        this._targetId = link.Id;
        this._targetSkillId = skillId;
        this._groupId = groupId;

        this.CaseLogsModel = ViewModelFactory.Instance.CaseLogs(link);

        // NOTE special case, 'Title' attribute doesn't make any sens for skill articles in context of technique guide navigation bar
        PassPeak.HasTitle = false;
        PassPeak.SetTechnique(link);

        EventManager.Instance.Register<SkillEvaluatedEvent>(this, this.OnSkillEvaluated);
        EventManager.Instance.RegisterOffline<ArticleViewModel.ProgressChanged>(this, this.EvidenceSelfProgressChanged);
        EventManager.Instance.RegisterOffline<VideoViewModel.ProgressChanged>(this, this.VideoSelfProgressChanged);
    }

    /// <summary>
    /// Online progress handlers are added on start and removed in OnStop, pairing with PassPeak
    /// monitoring.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();

        PassPeak.StartMonitoring();

        EventManager.Instance.Register<ArticleViewModel.ProgressChanged>(this, this.EvidenceSelfProgressChanged);
        EventManager.Instance.Register<VideoViewModel.ProgressChanged>(this, this.VideoSelfProgressChanged);
    }

    protected override void OnStop()
    {
        EventManager.Instance.Unregister<ArticleViewModel.ProgressChanged>(this, this.EvidenceSelfProgressChanged);
        EventManager.Instance.Unregister<VideoViewModel.ProgressChanged>(this, this.VideoSelfProgressChanged);

        PassPeak.FinishMonitoring();

        base.OnStop();
    }

    ~TechniqueGuideViewModel()
    {
        EventManager.Instance.Unregister<SkillEvaluatedEvent>(this, this.OnSkillEvaluated);
    }

    // IList emulation
    public int GetSkillsCount(int section) => IsLoaded ? this.GetSkillsCount(ActiveSections.ElementAt(section)) : 0;

    /// <summary>
    /// Section name by position among active sections; ElementAt throws for an index outside the
    /// filtered list.
    /// </summary>
    public string this[int section] => IsLoaded ? ActiveSections.ElementAt(section).Name : null;

    /// <summary>
    /// Skill by position within the active skills of an active section.
    /// </summary>
    public Skill this[int section, int skillIndex] => IsLoaded ? GetActiveSkills(ActiveSections.ElementAt(section)).ElementAt(skillIndex) : null;

    /// <summary>
    /// Walks the active sections, subtracting each section's active skill count. Example: counts 3
    /// and 2, global 4: the first check, 4-0 &lt; 3, fails and first becomes 3; then 4-3 = 1 &lt; 2
    /// returns the second skill of the second section. An index past the end returns null.
    /// </summary>
    public Skill GetByGlobalIndex(int global)
    {
        if (IsLoaded)
        {
            var first = 0;

            foreach (var section in ActiveSections)
            {
                var count = GetSkillsCount(section);

                if (global - first < count)
                {
                    return GetActiveSkills(section).ElementAt(global - first);
                }

                first += count;
            }
        }

        return null;
    }

    public bool Find(Skill skill, out int section, out int skillIndex) => this.Find(skill.Id, out section, out skillIndex);

    /// <summary>
    /// Positions are within the filtered lists. Both outs stay 0 on failure, so only the return
    /// value tells a miss from the first skill.
    /// </summary>
    public bool Find(string skillId, out int section, out int skillIndex)
    {
        skillIndex = 0;
        section = 0;

        if (IsLoaded)
        {
            var itm = 0;
            foreach (var current in ActiveSections)
            {
                var skill_index = 0;
                foreach (var skill in GetActiveSkills(current))
                {
                    if (string.Equals(skillId, skill.Id))
                    {
                        section = itm;
                        skillIndex = skill_index;
                        return true;
                    }

                    ++skill_index;
                }

                ++itm;
            }
        }

        return false;
    }

    public bool FindNearestActiveSkill(Skill skill, out int section, out int skillIndex) => this.FindNearestActiveSkill(skill, out section, out skillIndex, out _);

    /// <summary>
    /// Scans every section unfiltered while remembering the position of the last active skill seen.
    /// Once the target has been passed, the first active skill at or after it is returned, and same
    /// is true only when that skill is the target itself. Example: A active, B out of target, C
    /// active with the filter on; for B, A sets (0,0), B clears nearest, and C sets (0,1) and
    /// returns. If the target is never seen, the last active skill is reported.
    /// </summary>
    public bool FindNearestActiveSkill(Skill skill, out int section, out int skillIndex, out bool same)
    {
        section = -1;
        skillIndex = -1;
        same = false;

        if (IsLoaded)
        {
            var nearest = true;
            var section_index = 0;
            foreach (var _section in _article.Sections)
            {
                var section_has_active_skill = false;
                var skill_index = 0;

                foreach (var _skill in _section.Skills)
                {
                    var skill_is_active = !FilterNotTargetSkills || !_skill.VisibleButOutOfTarget;
                    var skill_is_current = string.Equals(skill.Id, _skill.Id);

                    if (skill_is_active)
                    {
                        section = section_index;
                        skillIndex = skill_index;

                        section_has_active_skill = true;
                        same = skill_is_current;

                        ++skill_index;
                    }

                    if (nearest && skill_is_current)
                    {
                        nearest = false;
                    }

                    // skill is found and it's active
                    if (!nearest && skill_is_active)
                    {
                        return true;
                    }
                }

                if (section_has_active_skill)
                {
                    // The section index moves on only after a section that contributed an active
                    // skill.
                    ++section_index;
                }
            }
        }

        // True whenever any active skill was recorded, even if the target skill was not found.
        return section >= 0 && skillIndex >= 0;
    }

    /// <summary>
    /// Updates loaded data in place without reloading and raises no property notifications. Item
    /// types other than the two below are ignored.
    /// </summary>
    public void ProcessChanges(List<BusinessLogic.SelfMastery.SelfProgressResult> changes)
    {
        foreach (var change in changes)
        {
            switch (change.ItemType)
            {
                case Data.Common.ItemType.Evidence:
                    {
                        var skill = Find(change.Id);

                        if (skill != null) // NOTE theoretically cant be null, if obtains sm status of article that belongs to this tgv
                        {
                            // Skill lookup is unfiltered, so skills hidden by the filter are
                            // updated too.
                            skill.SmProgress = change.Progress;

                            var evidenceSmAction = skill.SkillActions.FirstOrDefault(x => x.ActionType == ProcedureSkillUserActionTypeEnum.SelfMasteryEvidence);

                            if (evidenceSmAction != null)
                            {
                                evidenceSmAction.Progress = change.Progress;
                                // Example: progress 100 marks the action completed; 99 leaves it
                                // incomplete.
                                evidenceSmAction.Completed = change.Progress >= 100;
                            }
                        }
                    }
                    break;

                case Data.Common.ItemType.TechniqueGuide:
                    {
                        // Only applies when the change refers to this article.
                        if (this._article.Id == change.Id)
                        {
                            this._article.SmProgress = change.Progress;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Unfiltered search over every skill; returns null before loading or when no skill matches.
    /// </summary>
    private Skill Find(string skillId)
    {
        if (IsLoaded)
        {
            foreach (var section in _article.Sections)
            {
                foreach (var skill in section.Skills)
                {
                    if (string.Equals(skillId, skill.Id))
                    {
                        return skill;
                    }
                }
            }
        }
        return null;
    }

    protected int GetSkillsCount(TechniqueGuideSection section) => this.GetActiveSkills(section).Count();

    /// <summary>
    /// An empty section yields an empty sequence.
    /// </summary>
    protected IEnumerable<Skill> GetActiveSkills(TechniqueGuideSection section) => section.Skills.Where(x => !FilterNotTargetSkills || !x.VisibleButOutOfTarget);

    /// <summary>
    /// Returns "SubSpeciality &gt; Chapter" for the first subspeciality with a chapter listing the
    /// target topic. Otherwise it falls back to the article's speciality name.
    /// </summary>
    private static string GetTargetTitle(string targetId, List<MapSpecialityNode> subSpecialities, BusinessLogic.SkillMaster.TechniqueGuide article)
    {
        foreach (var subSpec in subSpecialities)
        {
            var chapter = subSpec.Sections
                                 .SelectMany(x => x.Chapters)
                                 .FirstOrDefault(x => x.Topics.Any(t => t.Id == targetId));

            if (chapter != null)
            {
                return $"{subSpec.SubSpeciality.Name} > {chapter.Name}";
            }
        }

        // return specialty name if article isn't found
        return article.Speciality.Name;
    }

    private void OnSkillEvaluated(SkillEvaluatedEvent evt)
    {
        // && binds tighter than ||. The event matches when both group ids are absent, or when the
        // text of the group id equals the local one. Example: local 5 matches "5"; an absent local
        // id gives an empty string, which matches an event group id of "".
        if (string.IsNullOrEmpty(evt.GroupId) && _groupId == null
         || evt.GroupId == _groupId.ToString())
        {
            // Reloads only for skills in this article, searched without the filter.
            if (IsLoaded && Find(evt.SkillId) != null)
            {
                Load.ExecuteIfNotRunning(false);
            }
        }
    }

    private void EvidenceSelfProgressChanged(ArticleViewModel.ProgressChanged args)
    {
        if (IsLoaded)
        {
            // PMIDs are compared as strings with the event's PmId; a skill with no PMID list
            // counts as empty.
            if (_article.Sections.SelectMany(x => x.Skills).SelectMany(x => x.EvidencesPmids ?? new List<int>()).Any(x => x.ToString() == args.PmId))
            {
                Load.ExecuteIfNotRunning(false);
            }
        }
    }

    private void VideoSelfProgressChanged(VideoViewModel.ProgressChanged args)
    {
        // Converted once so it can be compared with the string ids of the videos.
        string videoid = args.VideoId.ToString();
        if (IsLoaded)
        {
            // A skill with no video list counts as empty.
            if (_article.Sections.SelectMany(x => x.Skills).SelectMany(x => x.Videos ?? new List<VideoContent>()).Any(x => x.Id == videoid))
            {
                Load.ExecuteIfNotRunning(false);
            }
        }
    }

    #region IHasTypedPayload Members
    /// <summary>
    /// Holds the pending target skill id so a restored screen can still navigate to it.
    /// </summary>
    private class Payload : IPayload
    {
        public string TargetSkillId { get; set; }
    }

    public IPayload GetPayload() => new Payload
    {
        TargetSkillId = this._targetSkillId
    };

    public void SetPayload(IPayload payload)
    {
        // Payloads of any other type are ignored and leave the pending id unchanged.
        if (payload is not Payload p)
        {
            return;
        }

        this._targetSkillId = p.TargetSkillId;
    }
    #endregion

    /// <summary>
    /// Reports a fixed analytics screen name, independent of the loaded article.
    /// </summary>
    public Infrastructure.Analytics.Screen GetScreenInfo()
    {
        return new Infrastructure.Analytics.Screen { Name = Infrastructure.Resources.Analytics.TechniqueGuideScreen };
    }
}
