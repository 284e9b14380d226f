/*
 * Holds one CME survey and the user's draft answers. Initialize creates a load operation and a
 * save operation, and both report progress through the OnOperation events tagged with an
 * ActionType. Views read and write answers through the two-index indexer, which edits the survey's
 * DraftAnswer in place and raises UserReplied. SaveDraft and Submit share the save operation, and
 * the _isdraft flag chooses both the service call and the action type reported. A submit sends a
 * SubmitMessage through the messenger whether it succeeds or fails, so a tracker showing the same
 * survey can reload.
 */
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Microsoft.Toolkit.Mvvm.Messaging;
using AnalyticScreens = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.Groups;

public class CmeSurveyViewModel : ViewModel, IHasInitializer<int>, IEnumerable<CmeSurveyQuestion>, ITrackable
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private ICmeSurveyService _cmeSurveyService;
    private readonly IMessenger _messenger;

    public event Action<ActionType> OnOperationStart;
    public event Action<ActionType> OnOperationCompleted;
    public event Action<ActionType> OnOperationSucceed;
    public event Action<ActionType> OnOperationFailed;
    public event Action UserReplied;

    public enum ActionType
    {
        Load,
        SaveDraft,
        Submit
    }

    private int _cmeId;
    private IAsyncOperation _load;
    private IAsyncOperation _save;
    private CmeSurvey _survey;
    /// <summary>
    /// Set by SaveDraft or Submit just before the save runs. Save and the save start and end
    /// handlers read it to pick the call and the ActionType.
    /// </summary>
    private bool _isdraft;
    private bool _userInfoReviewed;

    public bool Loading => _load?.IsRunning.Value ?? false;

    /// <summary>
    /// Loaded only says that a survey object exists. Questions may still be null, which
    /// QuestionsCount and enumeration treat as empty.
    /// </summary>
    public bool Loaded => _survey != null;

    public string Title => _survey?.Title;

    public User UserInfo => _survey?.User;

    public bool UserInfoReviewed
    {
        // The getter always returns true. The stored value matters only to the setter, where it
        // decides when UserReplied fires.
        get => true;
        set
        {
            var originalValue = _userInfoReviewed;
            // A review counts only when every question has an answer, and the event fires only on
            // a change from false to true. For example, setting true with 2 unanswered questions
            // stores false and raises nothing.
            _userInfoReviewed = value && NotRepliedCount == 0;
            if (originalValue == false && _userInfoReviewed)
            {
                UserReplied?.Invoke();
            }
        }
    }

    public int QuestionsCount => _survey?.Questions?.Count ?? 0;
    public int NotRepliedCount
    {
        get
        {
            if (_survey == null) return 0;
            // Without draft answers, every question counts as unanswered.
            if (_survey.DraftAnswer == null || _survey.DraftAnswer.Answers == null) return _survey.Questions?.Count ?? 0;

            // A question counts as answered only when its draft answer holds at least one option;
            // a comment alone does not count. For example, 3 questions, one with a chosen option
            // and one with only a comment, give 2.
            return _survey.Questions.Count(
                x => !_survey.DraftAnswer.Answers.Any(a => a.Id == x.Id && a.Options?.Count > 0));
        }
    }

    public CmeSurveyQuestion this[int index]
    {
        get
        {
            // The range check also covers an unloaded survey: QuestionsCount is then 0, so any
            // index throws.
            if (index < 0 || index >= QuestionsCount)
            {
                throw new ArgumentOutOfRangeException();
            }

            return _survey.Questions[index];
        }
    }

   
    /// <summary>
    /// optionIndex runs over the question's options. The value one past the last option,
    /// Options.Count, addresses the question's free-text comment instead.
    /// </summary>
    public string this[int questionIndex, int optionIndex]
    {
        get
        {
            var question = this[questionIndex];
            var answer = _survey?.DraftAnswer?.Answers?.FirstOrDefault(x => x.Id == question.Id);

            if (optionIndex == question.Options.Count)
            {
                return answer?.Comment;
            }

            var option = question.Options[optionIndex];

            // Option and List questions report whether the option's id is selected as "True" or
            // "False", or null when there is no answer. Values questions return the string stored
            // at the option's position, or an empty string when the answer has no values yet.
            return question.QuestionType switch
            {
                CmeSurveyQuestionType.Option or CmeSurveyQuestionType.List => answer?.Options?.Any(x => x == option.Id.ToString()).ToString(),
                CmeSurveyQuestionType.Values => answer?.Options?.Count == 0 ? "" : answer?.Options?[optionIndex],
                _ => null,
            };
        }
        set
        {
            if (_survey == null) return;

            // Any edit clears the stored review, so a later true assignment can raise UserReplied
            // again.
            UserInfoReviewed = false;
            var question = this[questionIndex];

            // The draft, its answer list and this question's answer are created on first write, so
            // edits work on a survey that has no saved draft.
            if (_survey.DraftAnswer == null) _survey.DraftAnswer = new CmeSurveyResults();
            if (_survey.DraftAnswer.Answers == null) _survey.DraftAnswer.Answers = new List<CmeSurveyAnswer>();

            var answer = _survey.DraftAnswer.Answers.FirstOrDefault(x => x.Id == question.Id);
            if (answer == null)
            {
                _survey.DraftAnswer.Answers.Add(answer = new CmeSurveyAnswer { Id = question.Id });
            }
            if(answer.Options == null) answer.Options = new List<string>();

            // Comment writes return here, before UserReplied is raised.
            if (optionIndex == question.Options.Count)
            {
                answer.Comment = value;
                return;
            }

            var option = question.Options[optionIndex];
            switch (question.QuestionType)
            {
                case CmeSurveyQuestionType.Option:
                    // bool.Parse accepts only true or false, in any letter case, and throws
                    // otherwise. For single-choice questions, a true value replaces any earlier
                    // selection and a false value changes nothing.
                    if (bool.Parse(value))
                    {
                        answer.Options.Clear();
                        answer.Options.Add(option.Id.ToString());
                    }
                    break;
                case CmeSurveyQuestionType.List:
                    // Multi-choice answers keep a set of option ids: true adds the id once, and
                    // false removes it.
                    if (bool.Parse(value))
                    {
                        var val = option.Id.ToString();
                        if (!answer.Options.Contains(val)) answer.Options.Add(val);
                    }
                    else
                    {
                        var val = option.Id.ToString();
                        if (answer.Options.Contains(val)) answer.Options.Remove(val);
                    }
                    break;
                case CmeSurveyQuestionType.Values:
                    // A values answer holds one string per option, created as empty strings on
                    // first write. For example, setting index 1 to "5" on a three-option question
                    // gives "", "5", "".
                    if (answer.Options.Count == 0)
                    {
                        answer.Options = question.Options.Select(x => "").ToList();
                    }
                    answer.Options[optionIndex] = value;
                    break;
            }

            UserReplied?.Invoke();
        }
    }

    public CmeSurveyViewModel(ICmeSurveyService cmeSurveyService, IMessenger messenger)
    {
        _cmeSurveyService = cmeSurveyService;
        _messenger = messenger;
    }

    public void Initialize(object parameters)
    {
        Initialize((int)parameters);
    }

    public void Initialize(int cmeId)
    {
        // Initialize must run before Load, SaveDraft or Submit, since those use the operations
        // created here.
        _cmeId = cmeId;
        _load = AsyncOperation.Create(ct => Load(ct));
        _load.Start += Weak.EventHandler(this, me => new EventHandler(me._load_Start));
        _load.End += Weak.EventHandler<CmeSurveyViewModel, AsyncOperationArgs>(this, (me, sender, args) =>
        {
            me._load_End(sender, args);
        });

        _save = AsyncOperation.Create(ct => Save(ct));
        _save.Start += Weak.EventHandler(this, me => new EventHandler(me._save_Start));
        _save.End += Weak.EventHandler<CmeSurveyViewModel, AsyncOperationArgs>(this, (me, sender, args) =>
        {
            me._save_End(sender, args);
        });
    }

    public void Submit()
    {
        // A running save is cancelled before the new one starts. The flag is set before Execute so
        // that the start handler reports the right action.
        _save.Cancel();
        _isdraft = false;
        _save.Execute();
    }

    public void SaveDraft()
    {
        _save.Cancel();
        _isdraft = true;
        _save.Execute();
    }

    public int GetNextNotReplied()
    {
        if (_survey == null) return 0;
        if (_survey.DraftAnswer == null || _survey.DraftAnswer.Answers == null) return 0;
        // Returns the index of the first question without a chosen option, or the last index when
        // all are answered. With no draft it returns 0, the first question.
        var questions = _survey.Questions.FirstOrDefault(
                    x => !_survey.DraftAnswer.Answers.Any(a => a.Id == x.Id && a.Options?.Count > 0));

        return questions != null ? _survey.Questions.IndexOf(questions) : (QuestionsCount - 1);
    }

    public void Load()
    {
        _load.Cancel();
        _load.Execute();
    }

    private async Task Load(CancellationToken ct)
    {
        _survey = await _cmeSurveyService.GetById(_cmeId, ct);
    }

    private void _load_End(object sender, AsyncOperationArgs e)
    {
        // Completed is raised on every end, before Succeed or Failed.
        OnOperationCompleted?.Invoke(ActionType.Load);
        if (e.Success())
        {
            OnOperationSucceed?.Invoke(ActionType.Load);
        }
        else
        {
            OnOperationFailed?.Invoke(ActionType.Load);
        }
    }

    private void _load_Start(object sender, EventArgs e)
    {
        OnOperationStart?.Invoke(ActionType.Load);
    }

    private async Task Save(CancellationToken ct)
    {
        if (_isdraft)
        {
            logger.Debug("Saving survey as draft.");
            // Sends the current DraftAnswer, which the indexer setter has been editing in place.
            await _cmeSurveyService.SaveDraft(_cmeId, _survey.DraftAnswer, ct);
        }
        else
        {
            logger.Debug("Saving survey.");
            try
            {
                await _cmeSurveyService.Submit(_cmeId, _survey.DraftAnswer, ct);
                logger.Debug("Saved survey.");
            }
            catch (Exception e)
            {
                logger.Debug("Saving failed. " + e);
                // Rethrowing lets the save operation end as failed, so _save_End shows the retry
                // prompt.
                throw;
            }
            finally
            {
                logger.Debug("Notified survey processed.");
                // Runs after success and failure alike, carrying the id passed to Initialize as
                // SurveyId.
                _messenger.Send(new SubmitMessage { SurveyId = _cmeId });
            }
        }
    }

    private void _save_End(object sender, AsyncOperationArgs e)
    {
        if (e.Success())
        {
            OnOperationCompleted?.Invoke(_isdraft ? ActionType.SaveDraft : ActionType.Submit);
            OnOperationSucceed?.Invoke(_isdraft ? ActionType.SaveDraft : ActionType.Submit);
        }
        else
        {
            // On failure the user chooses. Try Again reports the action as failed, while Exit
            // Survey reports it as succeeded, so listeners treat leaving as a finished save.
            var prompt = new Cases.PostNewCase.Prompt
            {
                Message = "Your survey results are not " + (!_isdraft ? "submitted" : "saved") + ". " + e.Exception.Message,
                Positive = new Cases.PostNewCase.Button("Try Again", () =>
                {
                    OnOperationCompleted?.Invoke(_isdraft ? ActionType.SaveDraft : ActionType.Submit);
                    OnOperationFailed?.Invoke(_isdraft ? ActionType.SaveDraft : ActionType.Submit);
                })
            };
            prompt.Negative = new Cases.PostNewCase.Button("Exit Survey", () =>
            {
                OnOperationCompleted?.Invoke(_isdraft ? ActionType.SaveDraft : ActionType.Submit);
                OnOperationSucceed?.Invoke(_isdraft ? ActionType.SaveDraft : ActionType.Submit);
            });

            prompt.Show(ObjectFactory.Instance.Get<IAlertPresenter>());
        }
    }

    private void _save_Start(object sender, EventArgs e)
    {
        OnOperationStart?.Invoke(_isdraft ? ActionType.SaveDraft : ActionType.Submit);
    }

    public IEnumerator<CmeSurveyQuestion> GetEnumerator()
    {
        // Enumeration needs a loaded survey. A loaded survey with null questions enumerates as
        // empty.
        if (_survey == null) throw new InvalidOperationException();
        return (_survey.Questions ?? new List<CmeSurveyQuestion>()).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        if (_survey == null) throw new InvalidOperationException();
        return (_survey.Questions ?? new List<CmeSurveyQuestion>()).GetEnumerator();
    }

    public class SubmitMessage
    {
        public int SurveyId { get; init; }
    }

    public Screen GetScreenInfo()
    {
        return new Screen { Name = AnalyticScreens.CmeSurvey };
    }
}
