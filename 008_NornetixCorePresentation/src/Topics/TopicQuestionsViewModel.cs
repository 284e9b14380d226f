/*
 * Loads the linked questions of one topic and exposes them as a list addressed by position,
 * optionally narrowed by a complexity/importance breakdown filter. _questions keeps every loaded
 * question in load order, _questionsMap finds them by identifier, and _map lists the identifiers
 * currently visible, so Index and Count refer to positions in _map. Question view models are
 * created lazily per identifier and cached in _models, even before loading finishes, and Load then
 * fills them in. GetPayload and SetPayload carry the filter selection and Index across recreation,
 * and SetPayload must run before Load for the saved state to be applied.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.CrossCutting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuestionsSet = Nornetix.Core.Data.Qbank.QuestionsSet;

namespace Nornetix.Core.Presentation.Topics;

public class TopicQuestionsViewModel : ViewModel, IHasTypedPayload
{
    private Dictionary<int, TopicLinkedQuestionViewModel> _models;
    private readonly List<LinkedQuestion> _questions = new();
    private Dictionary<int, LinkedQuestion> _questionsMap = new();
    private readonly List<int> _map = new();
    private int _index;
    private Payload state;

    public TopicQuestionsViewModel(ObjectLink topic)
    {
        Topic = topic;
        // -1 means no question is selected; Load sets the real position once questions exist.
        Index = -1;

        _models = new Dictionary<int, TopicLinkedQuestionViewModel>();

        var service = ObjectFactory.Instance.Get<ITopicsService>();
        Load = new AsyncOperation(async ct =>
        {
            // Guards against appending the questions a second time, since the lists below are
            // added to rather than replaced.
            if (IsLoaded) return;
                
            var questions = await service.GetQuestions(Topic.Id);
            ContentBreakdown breakdown = null;
            // The breakdown is fetched only when Links has a breakdown URL. Without it no filter
            // is built and _map keeps every question.
            var url = Links?.BreakdownUrl;
            if (url != null)
                breakdown = await ObjectFactory.Instance.Get<IApiService>().Misc.GetContentBreakdown(url.ToString(), ct);
                
            _questions.AddRange(questions);
            // If two questions share an identifier, the later one wins in the lookup while both
            // stay in _questions and _map.
            _questions.ForEach(q => _questionsMap[q.Identifier] = q);
            _map.AddRange(questions.Select((q, i) => q.Identifier));

            // Models handed out by QuestionById before loading were created without a question;
            // this loop fills them now.
            foreach (var kvp in _models)
            {
                var id = kvp.Key;
                // A model requested for an identifier that is not among the loaded questions stays
                // empty.
                if (_questionsMap.TryGetValue(id, out var question))
                    kvp.Value.SetQuestion(question);
            }

            if (breakdown != null)
            {
                Filter = new BreakdownFilter(ProgressColors.Question);
                Filter.Set(breakdown);
                // The saved selection is restored only when a state exists and its filter was not
                // in target-only mode. A null state or null filter compares as not equal to false
                // and is skipped.
                if (state?.Filter?.TargetOnly == false)
                    Filter.SetSelectedSegments(state.Filter.Selection);
                // The handler is subscribed after the saved selection is restored, so the restore
                // itself does not reach OnFilterChanged.
                Filter.BreakdownSelection.Changed += OnFilterChanged;
                BuildIndexMap();
            }

            IsLoaded = true;
            OnPropertyChanged(nameof(IsLoaded));

            Loaded?.Invoke(this, EventArgs.Empty);
            // Index is set after Loaded fires. A saved Index is used as is; otherwise it becomes
            // the first question, or -1 when none are visible. QuestionAt returns null for any
            // position outside _map.
            Index = state?.Index ?? (Count > 0 ? 0 : -1);
        });
    }

    public ObjectLink Topic { get; }

    public QuestionsSet Links { get; internal set; }

    public int Index
    {
        get => _index;
        set => SetAndRaiseIfChanged(ref _index, value);
    }

    public int Count => _map.Count;

    public IAsyncOperation Load { get; }

    public bool IsLoaded { get; private set; }

    public bool HasBreakdown => Links?.BreakdownUrl != null;

    public BreakdownFilter Filter { get; private set; }

    public event EventHandler Loaded;
    public event EventHandler Updated;

    public TopicLinkedQuestionViewModel QuestionAt(int index)
    {
        if (index < 0 || index >= _map.Count) return null;
            
        var id = _map[index];
        return QuestionById(id);
    }

    /// <summary>
    /// Returns the cached model for an identifier or creates one. An identifier not among the
    /// loaded questions still gets a cached model with no question, which Load fills if that
    /// question arrives.
    /// </summary>
    public TopicLinkedQuestionViewModel QuestionById(int id)
    {
        _models.TryGetValue(id, out var model);

        if (model == null)
        {
            model = new TopicLinkedQuestionViewModel(Topic);
            if (_questionsMap.TryGetValue(id, out var question))
                model.SetQuestion(question);
            _models[id] = model;
        }

        return model;
    }
        
    /// <summary>
    /// Searches all loaded questions, so a question hidden by the filter still counts.
    /// </summary>
    public bool HasQuestion(int identifier) => _questions.Any(q => q.Identifier == identifier);

    protected override void OnStart()
    {
        if (IsLoaded) return;
        Load.ExecuteIfNotRunning();
    }

    protected override void OnDestroy()
    {
        // Destroys every model created through QuestionById, including ones never shown.
        foreach (var model in _models.Values)
            model.Destroy();
    }

    /// <summary>
    /// Filter is non-null here because this is called only from BuildIndexMap, which runs after
    /// Filter is created.
    /// </summary>
    private bool MatchesFilter(LinkedQuestion question)
    {
        if (Filter.TargetOnly) return question.InScope;
        if (Filter.IsSegmentSelected(Level.All, EvidenceType.All)) return true;
        // Missing level ids become -1. For example, a question with complexity 2 and no importance
        // matches when segment (2, EvidenceType.All), (Level.All, -1) or (2, -1) is selected.
        var complexity = question.ComplexityLevelId ?? -1;
        var importance = question.ImportanceLevelId ?? -1;
        return Filter.IsSegmentSelected(complexity, EvidenceType.All) || Filter.IsSegmentSelected(Level.All, importance) || Filter.IsSegmentSelected(complexity, importance);
    }

    private async void OnFilterChanged(object sender, EventArgs args)
    {
        // Task.Yield resumes the rest of the handler later instead of inside the filter's Changed
        // notification.
        await Task.Yield();
        // Resetting to -1 first makes the final assignment differ from the previous value even
        // when the index was already 0. It also keeps Index off stale positions while _map is
        // rebuilt and Updated is raised.
        Index = -1;
        BuildIndexMap();
        Updated?.Invoke(this, EventArgs.Empty);
        Index = _map.Count > 0 ? 0 : -1;
    }

    private void BuildIndexMap()
    {
        _map.Clear();
        for (var i = 0; i < _questions.Count; i++)
        {
            if (MatchesFilter(_questions[i]))
                _map.Add(_questions[i].Identifier);
        }
    }

    /// <summary>
    /// Filter is null when no breakdown was loaded, and then only Index is saved.
    /// </summary>
    public IPayload GetPayload() => new Payload { Filter = Filter == null ? null : new FilterState { TargetOnly = Filter.TargetOnly, Selection = Filter.BreakdownSelection.GetSelectedSegments().ToList() }, Index = Index };
    /// <summary>
    /// Anything other than this class's Payload is stored as null, so Load falls back to its
    /// defaults.
    /// </summary>
    public void SetPayload(IPayload payload) => state = payload as Payload;

    private class Payload : IPayload
    {
        public FilterState Filter { get; set; }
        public int Index { get; set; }
    }

    private class FilterState
    {
        public bool TargetOnly { get; set; }
        public List<(int Complexity, int Importance)> Selection { get; set; }
    }
}
