/*
 * Moves a question's self-mastery percentage automatically in response to events on one
 * QuestionViewModel, and keeps the progress colors, hint text and answer-typing requirement in
 * step with it. The constructor subscribes to the target's events. Answer submission and
 * explanation reading compute a new level and message. SetAutoProgress saves that level through
 * the mastery service, and NotifyProgressUpdated then writes the level and message back to the
 * target. The flags responseExpanded, lastAnswerIsWrong, emphasizeWrongAnswer and gaveUp carry
 * state between events and feed RefreshState.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Enums;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Notes;

namespace Nornetix.Core.Presentation.QBank.Questions
{
    public class AutoMastery : IDisposable
    {
        private readonly ISelfMasteryService masteryService;
        private readonly IAutoMasteryTooltips tooltips;
        private readonly QuestionViewModel target;
        /// <summary>
        /// Set to true on the first expansion of the response and never reset, so later collapse or
        /// expand events are ignored and answer typing stays off.
        /// </summary>
        private bool responseExpanded;
        private bool lastAnswerIsWrong;
        private bool emphasizeWrongAnswer;
        /// <summary>
        /// True only while NotifyProgressUpdated writes an automatic value, so OnProgressChanged
        /// can tell that change apart from any other.
        /// </summary>
        private bool updating;
        private bool gaveUp;

        public AutoMastery(ISelfMasteryService masteryService, IAutoMasteryTooltips tooltips, QuestionViewModel target)
        {
            this.masteryService = masteryService;
            this.tooltips = tooltips;
            this.target = target;
            // Shows the default hint for the starting level before any event arrives; RefreshState
            // sets the colors and typing requirement right after.
            target.SelfProgress.Hint = tooltips.For(target.SelfProgress.Value);
            RefreshState();

            target.SelfProgress.ProgressChanged += OnProgressChanged;
            target.ResponseExpanded.Changed += OnResponseExpandCollapse;
            target.AnswerSubmitted += OnAnswerSubmitted;
            target.ExplanationRead += OnExplanationRead;
            target.GiveUp += OnGiveUp;
            target.NoteSet.Notes.Events().CollectionChanged += OnNotesCollectionChanged;
            target.NoteSet.Highlights.Events().CollectionChanged += OnNotesCollectionChanged;
            target.NoteSet.NoteReinforced += OnNoteReinforced;
        }

        private void OnProgressChanged(object sender, EventArgs args)
        {
            // A change not made by NotifyProgressUpdated, such as the user setting the level,
            // clears the wrong-answer emphasis and give-up state and replaces the hint with the
            // default one for the new value; automatic changes keep the hint chosen for them.
            if (!updating)
            {
                emphasizeWrongAnswer = false;
                gaveUp = false;
                target.SelfProgress.Hint = tooltips.For(target.SelfProgress.Value);
            }

            RefreshState();
        }

        private void OnResponseExpandCollapse(object sender, bool args)
        {
            if (responseExpanded)
            {
                // don't need it any more since this method doesn't depend on question until response is expanded
                return;
            }

            if (target.ResponseExpanded.Value == false)
            {
                // not ready yet, it will take more time for response to expand
                return;
            }

            responseExpanded = true;
            // Read-only questions never get the wrong-answer emphasis, and the last answer counts
            // as wrong only when both the selected and the correct answer are known and differ.
            emphasizeWrongAnswer = !target.ReadOnly;
            lastAnswerIsWrong = target.SelectedAnswer.Value.HasValue && target.Question.Answer.HasValue
                             && target.SelectedAnswer.Value != target.Question.Answer;
            RefreshState();
        }

        private void OnAnswerSubmitted(object sender, EventArgs args)
        {
            // Refreshes first, so typing and colors reflect the submission even when no responses
            // are recorded and the method returns without changing progress.
            RefreshState();

            if (target.QuestionCount.HasResponses() == false)
            {
                return;
            }

            int value;
            string message;

            // A review response leaves the level as it is; only a real take can move it.
            if (target.QuestionCount.LastResponseIsReview())
            {
                (value, message) = OnReviewMade();
            }
            else
            {
                (value, message) = OnTakeMade();
            }

            SetAutoProgress(value, message);
        }

        private (int, string) OnReviewMade()
        {
            // isCorrect can be null, in which case the timeout message leaves out whether the last
            // take was correct.
            var isCorrect = target.QuestionCount.IsLastTakeCorrectIfAny();
            var last = target.SelfProgress.Value;
            return (last, tooltips.AnswerTimeoutMessage(isCorrect, last));
        }

        private (int, string) OnTakeMade()
        {
            return target.QuestionCount.LastResponseIsCorrect() ? OnCorrectTakeMade() : OnWrongTakeMade();
        }

        private (int, string) OnCorrectTakeMade()
        {
            var config = target.Question.AutoUpdateProgressConfig;

            var last = target.SelfProgress.Value;
            var value = last;
            string message = null;

            // Levels between the listed ones, and 100, match no case and are kept with a null
            // message. Example: with Mastery60CorrectResponsesThreshold 3, a correct take at 40
            // with two correct in a row inside Mastery60Window stays at 40 with the
            // ForRightAnswerAt40(2) text, while a third moves it to 60.
            switch (last)
            {
                // Any level under 40, including 0 and 20, jumps straight to 40 on a correct take.
                case < 40:
                    value = 40;
                    break;

                case 40:
                {
                    var count = target.QuestionCount
                                      .EnumerateCorrectResponsesInRow(config.Mastery60Window)
                                      .Count();

                    if (count >= config.Mastery60CorrectResponsesThreshold)
                    {
                        value = 60;
                    }
                    else
                    {
                        message = tooltips.ForRightAnswerAt40(count);
                    }

                    break;
                }

                case 60:
                {
                    // Unlike the 40 case, no message is set here, so staying at 60 falls back to
                    // the default hint for 60.
                    var stats = target.QuestionCount.EnumerateCorrectResponsesInRow(config.Mastery80Window);
                    if (stats.HasCountGreaterThanOrEqualTo(config.Mastery80CorrectResponsesThreshold))
                    {
                        value = 80;
                    }

                    break;
                }

                case 80:
                {
                    // if user is here he already typed the right answer
                    if (!gaveUp)
                    {
                        value = 100;
                    }

                    break;
                }
            }

            return (value, message);
        }

        private (int, string) OnWrongTakeMade()
        {
            var last  = target.SelfProgress.Value;
            var value = last;
            string message = null;

            // Only levels below 20 are raised, and a wrong take never lowers progress. The message
            // is picked by the level before the take, so a first wrong take at 0 moves to 20 and
            // gets the same text as reaching 20.
            if (last < 20)
            {
                value = 20;
            }

            message ??= tooltips.ForWrongAnswerAt(last);
            return (value, message);
        }

        private void OnExplanationRead(object sender, EventArgs args)
        {
            // Reading the explanation only counts at 40 with known response counts; for example,
            // three or more correct in a row jumps to 80, and fewer moves to 60.
            if (target.SelfProgress.Value == 40 && target.QuestionCount != null)
            {
                var value = target.QuestionCount.CorrectInRow >= 3 ? 80 : 60;
                SetAutoProgress(value, null);
            }
        }

        private void OnGiveUp(object sender, EventArgs args)
        {
            gaveUp = true;
            // Clearing the selection together with setting gaveUp makes RefreshState drop the
            // answer-typing requirement, and it stops a later correct take at 80 from reaching
            // 100.
            target.SelectedAnswer.Set(null);
            RefreshState();
        }

        private void OnNotesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions count, and only the first item of the change is inspected; it is cast
            // to a NoteContainer holding a QuestionNote, and any other item makes the cast throw.
            if (e.Action != NotifyCollectionChangedAction.Add)
            {
                return;
            }

            var note = (QuestionNote)((NoteContainer)e.NewItems[0]).Note;
            if (note.IsPreferendSection)
            {
                // A question without an identifier is reported with the identifier's default
                // value.
                target.HighlightsSelfMasteryManager.AddedNoteOrHighlightBy(NoteType.TestQuestion, target.Question.Identifier.GetValueOrDefault());
                target.HighlightsSelfMasteryManager.NextSelfMasteryLevelIfNeeded();
            }
        }

        private void OnNoteReinforced(object sender, NotesCollection.NoteArgs e)
        {
            var note = (QuestionNote)e.Item.Note;
            if (note.IsPreferendSection)
            {
                target.HighlightsSelfMasteryManager.AddedNoteOrHighlightBy(NoteType.TestQuestion, target.Question.Identifier.GetValueOrDefault());
                target.HighlightsSelfMasteryManager.NextSelfMasteryLevelIfNeeded();
            }
        }

        private void RefreshState()
        {
            // Answer typing is required only at 80 or 100, on an editable question that supports
            // it, before the response is expanded and unless the user gave up.
            target.RequiresAnswerTyping = target.SupportsAnswerTyping && !target.ReadOnly
                                       && (target.SelfProgress.Value == 80 || target.SelfProgress.Value == 100)
                                       && !responseExpanded
                                       && !gaveUp;

            // The first color pair is used at exactly 20, or when a wrong last answer is
            // emphasized after expansion; every other state uses the second pair.
            var emphasizeReasonForPercentageBeingLowerThan60Percents =
                target.SelfProgress.Value == 20 || (emphasizeWrongAnswer && lastAnswerIsWrong);

            target.SelfProgress.Color = emphasizeReasonForPercentageBeingLowerThan60Percents
                ? Color.FromHexString("#DD5F5F")
                : Color.FromHexString("#61B096");

            target.SelfProgress.HintColor = emphasizeReasonForPercentageBeingLowerThan60Percents
                ? Color.FromHexString("#F3DADA")
                : Color.FromHexString("#E8F3F0");
        }

        private void SetAutoProgress(int value, string message)
        {
            // A null message becomes the default hint for the target level, which is itself null
            // for values other than 0, 20, 40, 60, 80 and 100.
            message ??= tooltips.For(value);

            // When the level does not change, nothing is saved and only the hint is updated
            // locally.
            if (target.SelfProgress.Value == value)
            {
                NotifyProgressUpdated(value, message);
                return;
            }

            // A question without an identifier has no item to save it under, so only its local
            // value changes.
            if (target.Question.Identifier is not { } identifier)
            {
                NotifyProgressUpdated(value, message);
                return;
            }

            // The new value is saved first and written to the target only after the service call
            // completes, on the UI scheduler. On failure the error goes to ExceptionHandler, and
            // the local level and hint stay as they were.
            masteryService.AutoUpdate(identifier, ItemType.Question, value)
                          .ToObservable()
                          .ObserveOn(Schedulers.UI)
                          .Subscribe(data => { NotifyProgressUpdated(value, message); },
                                     e => ExceptionHandler.Handle(e, false));
        }

        private void NotifyProgressUpdated(int value, string message)
        {
            // The flag keeps OnProgressChanged, if SetValue raises it, from resetting state and
            // overwriting the message set on the next line.
            updating = true;
            target.SelfProgress.SetValue(value);
            target.SelfProgress.Hint = message;
            updating = false;
        }

        public void Dispose()
        {
            // Detaches the handlers on the target's progress, response, answer, explanation and
            // give-up events.
            if (target != null)
            {
                target.SelfProgress.ProgressChanged -= OnProgressChanged;
                target.ResponseExpanded.Changed -= OnResponseExpandCollapse;
                target.AnswerSubmitted -= OnAnswerSubmitted;
                target.ExplanationRead -= OnExplanationRead;
                target.GiveUp -= OnGiveUp;
            }
        }
    }
}
