/*
 * Backs the screen for one skill inside a technique guide, addressed by section and skill index.
 * Initialize must run first: it binds the shared TechniqueGuideViewModel, whose messenger this
 * model reuses, and builds three async operations. Self-progress and tag edits update the Step at
 * once, queue its index, and restart a delayed operation that saves the queue one step at a time
 * and re-queues whatever was not saved. The bindable SelfProgress and IsTagged lists are built
 * once the guide has loaded, either immediately or from its Load.Done event.
 */
namespace Nornetix.Core.Presentation.TechniqueGuide;

using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.GlobalEvents;
using Nornetix.Core.Presentation.Skills.Evaluation;

public class SkillViewModel : ViewModel, IScreen, ITrackable
{
    private readonly ITechniqueGuideService _tgservice;
    private readonly ISelfMasteryService _selfMastery;
    private readonly IContentService _content;

    private TechniqueGuideViewModel _tgmodel;
    private bool? _markedAsReaded;

    /// <summary>
    /// Step indexes marked active through MakeStepActive; held only in memory.
    /// </summary>
    private readonly HashSet<int> _activatedSteps = new();

    /// <summary>
    /// The messenger comes from the owning TechniqueGuideViewModel and is shared with it, so this
    /// model does not dispose it.
    /// </summary>
    protected override bool DisposeMessanger => false;

    public override Lazy<IExtendedMessenger> Messenger => TechniqueGuide.Messenger;

    public TechniqueGuideViewModel TechniqueGuide => _tgmodel;

    public int SectionIndex { get; private set; }
    public int SkillIndex { get; private set; }
    /// <summary>
    /// Sums skills over every section, e.g. sections of 3 and 4 skills give 7.
    /// </summary>
    public int TotalSkillsCount
    {
        get
        {
            var count = 0;
            for (var i = 0; i < TechniqueGuide.SectionsCount; i++)
            {
                count += TechniqueGuide.GetSkillsCount(i);
            }

            return count;
        }
    }

    /// <summary>
    /// Zero-based position of this skill across all sections: the skills of earlier sections plus
    /// SkillIndex. With sections of 3 and 4 skills, section 1 skill 2 gives 3 + 2 = 5.
    /// </summary>
    public int GlobalSkillIndex
    {
        get
        {
            var index = 0;
            for (var i = 0; i < TechniqueGuide.SectionsCount && i < SectionIndex; i++)
            {
                index += TechniqueGuide.GetSkillsCount(i);
            }

            return index + SkillIndex;
        }
    }

    public int StepsCount => Skill?.Steps?.Count ?? 0;
    public bool HasVideo => Skill?.Videos?.Count > 0;
    public bool HasTest => false;
    public bool CanRequestEvaluation => Skill?.CanSeeRequestEvaluation ?? false;
    public bool CanViewHistory => Skill?.CanSeeSkillHistory ?? false;
    public int Progress => Skill?.SmProgress ?? 0;
    public VideoContent Video => Skill?.Videos?.FirstOrDefault();
    /// <summary>
    /// True only when the user has none of the five mastery-status permissions.
    /// </summary>
    public bool ShowRestrictionBanner => !UserHasPermission(UserPermission.ViewOwnFacultyMseStatus) &&
                                         !UserHasPermission(UserPermission.ViewOwnTaskProgressStatus) &&
                                         !UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus) &&
                                         !UserHasPermission(UserPermission.ViewEvidenceSelfMasteryStatus) &&
                                         !UserHasPermission(UserPermission.ViewVideoSelfMasteryStatus);
    
    public bool ShowVideo => UserHasPermission(UserPermission.ViewVideoSelfMasteryStatus);
    
    public bool ShowEvidenceMastery => UserHasPermission(UserPermission.ViewEvidenceSelfMasteryStatus);

    public bool ShowTechniqueGuideMasteryProgress => UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus);
    
    public bool ShowSelfProgress => UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus);
    
    public bool ShowTaskProgress => UserHasPermission(UserPermission.ViewOwnTaskProgressStatus);

    /// <summary>
    /// Indexes the Steps list by position, not by Step.Index.
    /// </summary>
    public Step this[int index] => Skill?.Steps[index];

    public SkillUserActionState this[ProcedureSkillUserActionTypeEnum actionType] => Skill?.SkillActions?.FirstOrDefault(x => x.ActionType == actionType);

    /// <summary>
    /// Null until Initialize, and whenever the indices fall outside the guide, e.g. SectionIndex 2
    /// in a guide with two sections.
    /// </summary>
    public Skill Skill
    {
        get
        {
            if (_tgmodel == null || SectionIndex >= _tgmodel.SectionsCount || SkillIndex >= _tgmodel.GetSkillsCount(SectionIndex))
            {
                return null;
            }

            return _tgmodel[SectionIndex, SkillIndex];
        }
    }

    /// <summary>
    /// Reads a pending local choice first, otherwise the Completed flag of the Reviewed action. The
    /// setter is ignored when the skill has no Reviewed action, so no value is held that MarkAsRead
    /// would not send.
    /// </summary>
    public bool MarkedAsRead
    {
        get => _markedAsReaded ?? (this[ProcedureSkillUserActionTypeEnum.Reviewed]?.Completed ?? false);
        set
        {
            if (this[ProcedureSkillUserActionTypeEnum.Reviewed] != null)
            {
                _markedAsReaded = value;
            }
        }
    }

    public IAsyncOperation MarkAsRead { get; private set; }
    public IAsyncOperation ChangeSelfProgress { get; private set; }
    public IAsyncOperation ChangeTagState { get; private set; }

    /// <summary>
    /// Step indexes waiting to be saved; duplicates are allowed here and removed when a run takes
    /// the batch.
    /// </summary>
    private List<int> _changeProgressQueue = new List<int>();
    private List<int> _changeTagQueue = new List<int>();

    public List<SelfProgressModel> SelfProgress { get; private set; }

    public List<RemoteProperty<bool>> IsTagged { get; private set; }

    public SkillViewModel(ITechniqueGuideService tgservice, ISelfMasteryService selfMastery, IContentService content)
    {
        _tgservice = tgservice;
        _selfMastery = selfMastery;
        _content = content;
    }

    internal void Initialize(TechniqueGuideViewModel tgmodel, int section, int skill)
    {
        _tgmodel = tgmodel;
        SectionIndex = section;
        SkillIndex = skill;

        MarkAsRead = new AsyncOperation(async ct =>
        {
            if (this[ProcedureSkillUserActionTypeEnum.Reviewed] != null)
            {
                try
                {
                    // Sends the pending value; clearing the override afterwards lets the getter
                    // fall back to the model's Reviewed action.
                    await _tgservice.MarkAsRead(TechniqueGuide.Id, Skill.Id, MarkedAsRead, ct);
                    _markedAsReaded = null;
                    EventManager.Instance.Send(new SkillEvaluatedEvent
                    {
                        GroupId = TechniqueGuide.GroupId.ToString(),
                        SkillId = Skill.Id
                    });
                }
                catch (Exception e)
                {
                    // On failure the local choice is dropped and a refresh message is sent so
                    // bound views re-read the model's value.
                    _markedAsReaded = null;
                    Messenger.Value.Send(new TechniqueGuideViewModel.ModelLoadedMessageArgs()
                    {
                        Refreshed = true
                    });

                    ExceptionHandler.Handle(e);
                }
            }
        });

        ChangeSelfProgress = new AsyncOperation(
            async ct =>
            {
                // Let it settle down
                await Task.Delay(300, ct);
                // Each new edit cancels the running operation and starts another, so a burst of
                // edits less than 300 ms apart ends in one save pass.
                if (ct.IsCancellationRequested) return;

                // Takes the whole queue as one batch. Duplicates collapse: edits to steps 2, 3, 2
                // save steps 2 and 3 once each, using the latest SmProgress already stored on each
                // Step.
                var indeces = _changeProgressQueue.Distinct().ToList();
                _changeProgressQueue.Clear();

                try
                {
                    // Steps are saved one at a time in queue order, and cancellation stops between
                    // saves; steps not yet saved are put back in the queue.
                    foreach (var step in indeces)
                    {
                        if (ct.IsCancellationRequested)
                        {
                            // Re-queues the current step and all after it, e.g. batch 2, 3, 5
                            // cancelled before 3 puts back 3 and 5 for the next run.
                            _changeProgressQueue.AddRange(indeces.SkipWhile(x => x != step));
                            break;
                        }
                        await SaveProgress(step, ct);
                    }

                    if (!ct.IsCancellationRequested)
                    {
                        // Only a pass that finished without cancellation tells the guide's
                        // listeners to refresh.
                        Messenger.Value.Send(new TechniqueGuideViewModel.ModelLoadedMessageArgs
                        {
                            Refreshed = true
                        });
                    }
                }
                catch (Exception e)
                {
                    ExceptionHandler.Handle(e);
                    // The whole batch is put back, including steps saved before the failure, so a
                    // later run resends them.
                    _changeProgressQueue.AddRange(indeces);
                }
            });
        ChangeTagState = new AsyncOperation(
            async ct =>
            {
                // Let it settle down
                await Task.Delay(100, ct);
                if (ct.IsCancellationRequested) return;

                var indeces = _changeTagQueue.Distinct().ToList();
                _changeTagQueue.Clear();

                try
                {
                    foreach (var step in indeces)
                    {
                        if (ct.IsCancellationRequested)
                        {
                            _changeTagQueue.AddRange(indeces.SkipWhile(x => x != step));
                            break;
                        }
                        await SaveTag(step, ct);
                    }
                }
                catch (Exception e)
                {
                    ExceptionHandler.Handle(e);
                    _changeTagQueue.AddRange(indeces);
                }
            });

        // Steps exist only after the guide loads, so the bindable lists are built now or when
        // loading finishes.
        if (_tgmodel.IsLoaded)
        {
            SetbindableProgressModels();
        }
        else
        {
            _tgmodel.Load.Done += Load_Done;
        }
    }

    private void Load_Done(object sender, EventArgs e)
    {
        // Unsubscribes first so the lists are built only once for this subscription.
        _tgmodel.Load.Done -= Load_Done;
        SetbindableProgressModels();
    }

    private void SetbindableProgressModels()
    {
        // One SelfProgressModel per step, seeded from the step's saved progress. A user change
        // runs UpdateProgress on a pool thread, which queues the save. Without the technique-guide
        // mastery permission the control is disabled with a reason.
        SelfProgress = Skill?.Steps.Select(x =>
        {
            var model = new SelfProgressModel(new StandardProgressValueIterator(), (value, ct) => 
                Task.Run(() => UpdateProgress(x.Index, value), ct))
            {
                Disabled = !UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus),
                DisableReason = "Techniques Mastery Tracking is not enabled under your account."
            };

            model.SetValue(x.SmProgress);
            return model;
        }).ToList();

        // Each RemoteProperty mirrors a step's Tagged flag and routes changes through
        // UpdateTagState.
        IsTagged = Skill?.Steps.Select(x =>
        {
            var value = new RemoteProperty<bool>((value, ct) => Task.Run(() => UpdateTagState(x.Index, value), ct)) {WarnOnError = true};
            value.SetValue(x.Tagged);
            return value;
        }).ToList();
    }

    protected override void OnStart()
    {
        base.OnStart();

        TechniqueGuide.Start();
    }

    protected override void OnStop()
    {
        base.OnStop();
        
        TechniqueGuide.Stop();
    }
    
    public void UpdateProgress(Step step, int progress)
    {
        UpdateProgress(step.Index, progress);
    }

    public void UpdateProgress(int index, int progress)
    {
        // Looks the step up by Step.Index; an unknown index does nothing. The new value is written
        // to the Step before the save is queued, so the model holds it even if the save later
        // fails.
        var step = Skill.Steps.FirstOrDefault(x => x.Index == index);

        if (step != null)
        {
            if (ChangeSelfProgress.IsRunning.Value)
            {
                ChangeSelfProgress.Cancel();
            }
            
            step.SmProgress = progress;
            _changeProgressQueue.Add(step.Index);
            ChangeSelfProgress.Run(false);
        }
    }

    public void UpdateTagState(Step step, bool state)
    {
        UpdateTagState(step.Index, state);
    }

    private void UpdateTagState(int index, bool state)
    {
        var step = Skill.Steps.FirstOrDefault(x => x.Index == index);

        if (step != null)
        {
            if (ChangeTagState.IsRunning.Value)
            {
                ChangeTagState.Cancel();
            }
            
            step.Tagged = state;
            _changeTagQueue.Add(step.Index);
            ChangeTagState.Run(false);
        }
    }

    public void MakeStepActive(Step step, bool state)
    {
        if (state)
        {
            _activatedSteps.Add(step.Index);
        }
        else if (!state)
        {
            _activatedSteps.Remove(step.Index);
        }
    }

    public bool IsStepActive(Step step)
    {
        return _activatedSteps.Contains(step.Index);
    }

    private async Task SaveProgress(int index, CancellationToken ct)
    {
        // Guide and skill ids are parsed as integers; a non-numeric id throws, which the calling
        // operation catches before re-queuing the batch.
        var assessmentId = int.Parse(TechniqueGuide.Id);
        var skillId = int.Parse(Skill.Id);

        // Assumes step Index N sits at list position N - 1, e.g. Index 1 is Steps[0].
        var result = await _selfMastery.SaveSkillStep(assessmentId, skillId, index, Skill.Steps[index - 1].SmProgress, ct);
        if (!ct.IsCancellationRequested)
        {
            // The service result is applied to the guide only when the pass was not cancelled.
            TechniqueGuide.ProcessChanges(result);
        }
    }

    private async Task SaveTag(int index, CancellationToken ct)
    {
        var assessmentId = int.Parse(TechniqueGuide.Id);
        var skillId = int.Parse(Skill.Id);

        await _content.SetSkillStepTag(assessmentId, skillId, index, Skill.Steps[index - 1].Tagged, ct);
    }

    public bool EvaluationPrerequisitesMet()
    {
        // With no skill or no prerequisites defined, evaluation is treated as allowed.
        if (this.Skill == null || this.TechniqueGuide?.SkillEvaluationPrerequisites == null)
        {
            return true;
        }

        return SkillEvaluationPrerequisites.PrerequisitesMet(this.TechniqueGuide?.SkillEvaluationPrerequisites, this.Skill);
    }
    
    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Analytics.TechniqueGuideSkillScreen
        };
    }
}
