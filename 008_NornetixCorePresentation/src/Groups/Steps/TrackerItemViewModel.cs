/*
 * Builds the display state of one tracker row. Exam rows come from a test item's Started,
 * Completed, Succeed and Required flags; survey and certificate rows come from a step state. Each
 * factory creates a row, sets its four flags together through Apply and then picks the action
 * button. Helper methods compose the exam subtitle from the question count, time limit, pass mark
 * and recommended date.
 */
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Groups.StepStates;
using Nornetix.CrossCutting.Extensions;
using TestItem = Nornetix.Core.BusinessLogic.Groups.TestItem;

namespace Nornetix.Core.Presentation.Groups.Steps;

public class TrackerItemViewModel
{
    public static TrackerItemViewModel Exam(TestItem item)
    {
        // For 10 questions, a TimeLimit of 5400, a MinScore of 70 and no date, the subtitle is "10
        // Questions; 1h 30m; 70% min;".
        TrackerItemViewModel result = new()
        {
            Title = item.Title,
            Subtitle = PrintQuestion(item) + PrintDuration(item) + PrintScore(item) + PrintRecDate(item)
        };


        // The not-started and started branches mirror each other. An unfinished item offers Take
        // before it is started and Resume after, and a completed item is highlighted only if it
        // was never marked as started.
        if (!item.Started)
        {
            if (!item.Completed)
            {
                result.Apply(
                    highlighted: true,
                    state: TrackerItemState.Waiting,
                    required: item.Required,
                    disabled: false
                );

                // An empty string is used for unfinished items, while a completed item without a
                // score gets null.
                result.Percent = "";

                // An optional item that has not been finished gets no button; a required one can
                // be taken.
                if (!item.Required)
                {
                    result.ActionButton = ActionButtonType.Nothing;
                }
                else
                {
                    result.ActionButton = ActionButtonType.Take;
                }
            }
            else
            {
                if (item.Succeed)
                {
                    result.Apply(
                        highlighted: true,
                        state: TrackerItemState.Succeed,
                        required: item.Required,
                        disabled: false
                    );

                    // A score of 85 is shown as "85%".
                    result.Percent = item.Score.HasValue ? $"{item.Score}%" : null;

                    // A passed item offers Review whether or not it is required.
                    result.ActionButton = ActionButtonType.Review;
                }
                else
                {
                    result.Apply(
                        highlighted: true,
                        state: TrackerItemState.Failed,
                        required: item.Required,
                        disabled: false
                    );

                    result.Percent = item.Score.HasValue ? $"{item.Score}%" : null;

                    // A failed optional item gets no button, while a failed required item can be
                    // tried again.
                    if (!item.Required)
                    {
                        result.ActionButton = ActionButtonType.Nothing;
                    }
                    else
                    {
                        result.ActionButton = ActionButtonType.TryAgain;
                    }
                }
            }
        }
        else
        {
            // Started items follow the same rules, but an unfinished required item resumes instead
            // of starting over.
            if (!item.Completed)
            {
                result.Apply(
                    highlighted: true,
                    state: TrackerItemState.Waiting,
                    required: item.Required,
                    disabled: false
                );

                result.Percent = "";

                if (!item.Required)
                {
                    result.ActionButton = ActionButtonType.Nothing;
                }
                else
                {
                    result.ActionButton = ActionButtonType.Resume;
                }
            }
            else
            {
                // Completed items on this branch are shown without highlight; their score and
                // buttons follow the same rules as the not-started branch.
                if (item.Succeed)
                {
                    result.Apply(
                        highlighted: false,
                        state: TrackerItemState.Succeed,
                        required: item.Required,
                        disabled: false
                    );

                    result.Percent = item.Score.HasValue ? $"{item.Score}%" : null;

                    result.ActionButton = ActionButtonType.Review;
                }
                else
                {
                    result.Apply(
                        highlighted: false,
                        state: TrackerItemState.Failed,
                        required: item.Required,
                        disabled: false
                    );

                    result.Percent = item.Score.HasValue ? $"{item.Score}%" : null;

                    if (!item.Required)
                    {
                        result.ActionButton = ActionButtonType.Nothing;
                    }
                    else
                    {
                        result.ActionButton = ActionButtonType.TryAgain;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The buttons a row can show. Nothing means no button is shown.
    /// </summary>
    public enum ActionButtonType
    {
        TakeSurvey,
        CertificateDownloaded,
        DownloadCertificate,
        Resume,
        Take,
        TryAgain,
        Review,
        Nothing
    }

    /// <summary>
    /// testIndex must be a valid position in tracker.TestItems.
    /// </summary>
    public static TrackerItemViewModel Exam(CmeSaeTrackerViewModel tracker, int testIndex)
    {
        return Exam(tracker.TestItems[testIndex]);
    }

    public static TrackerItemViewModel Survey(TrackerViewModel tracker)
    {
        // As captures the step state object in state, so its Value can be checked again below when
        // choosing the button.
        var result = CertificateOrSurvey(new SurveyStepState(tracker).As(out var state).Value);
        result.Title = Localizer.Localize("PoclStepSurvey");

        // A PoclTrackerViewModel never shows a survey button; otherwise the button appears only in
        // states other than Waiting and Passed.
        if (tracker is PoclTrackerViewModel)
        {
            result.ActionButton = ActionButtonType.Nothing;
        }
        else if (state.Value == StepState.Waiting || state.Value == StepState.Passed)
        {
            result.ActionButton = ActionButtonType.Nothing;
        }
        else
        {
            result.ActionButton = ActionButtonType.TakeSurvey;
        }

        return result;
    }

    public static TrackerItemViewModel Certificate(TrackerViewModel tracker)
    {
        // As with the survey, the step state is kept in state so that its Value decides the
        // button.
        var result = CertificateOrSurvey(new CertificateStepState(tracker).As(out var state).Value);
        result.Title = Localizer.Localize("PoclStepCertificate");

        // Apart from PoclTrackerViewModel and the Waiting state, a Passed certificate shows as
        // already downloaded, and any other state offers a download.
        if (tracker is PoclTrackerViewModel)
        {
            result.ActionButton = ActionButtonType.Nothing;
        }
        else if (state.Value == StepState.Waiting)
        {
            result.ActionButton = ActionButtonType.Nothing;
        }
        else if (state.Value == StepState.Passed)
        {
            result.ActionButton = ActionButtonType.CertificateDownloaded;
        }
        else
        {
            result.ActionButton = ActionButtonType.DownloadCertificate;
        }

        return result;
    }

    /// <summary>
    /// Sets up the shared part of survey and certificate rows. Waiting is shown disabled,
    /// ActiveMarked is highlighted but optional, Active is highlighted and required, and Passed
    /// shows success without highlight. Any other value leaves every flag false and State at its
    /// default.
    /// </summary>
    private static TrackerItemViewModel CertificateOrSurvey(StepState state)
    {
        TrackerItemViewModel result = new();

        switch (state)
        {
            case StepState.Waiting:
                result.Apply(
                    highlighted: false,
                    state: TrackerItemState.Waiting,
                    required: false,
                    disabled: true
                );
                break;

            case StepState.ActiveMarked:
                result.Apply(
                    highlighted: true,
                    state: TrackerItemState.Waiting,
                    required: false,
                    disabled: false
                );
                break;

            case StepState.Active:
                result.Apply(
                    highlighted: true,
                    state: TrackerItemState.Waiting,
                    required: true,
                    disabled: false
                );
                break;

            case StepState.Passed:
                result.Apply(
                    highlighted: false,
                    state: TrackerItemState.Succeed,
                    required: false,
                    disabled: false
                );
                break;
        }

        return result;
    }

    /// <summary>
    /// Takes all four flags in one call, so every branch has to state each one and none is left
    /// over from earlier.
    /// </summary>
    private void Apply(bool highlighted, TrackerItemState state, bool required, bool disabled)
    {
        IsHighlighted = highlighted;
        State = state;
        IsRequired = required;
        IsDisabled = disabled;
    }

    public TrackerItemState State { get; set; }
    public bool IsDisabled { get; set; }
    public bool IsRequired { get; set; }
    public bool IsHighlighted { get; set; }
    public string Title { get; set; }
    public string Subtitle { get; set; }
    public string Percent { get; set; }
    public ActionButtonType ActionButton { get; set; }

    private static string PrintQuestion(TestItem test)
    {
        return $"{test.QuestionsCount} Questions;";
    }

    private static string PrintDuration(TestItem test)
    {
        // TimeLimit is taken as seconds, and null counts as zero, so no time part is printed. For
        // 3725 the result is " 1h 2m 5s;". Each part starts with a space, so it follows the
        // previous segment's semicolon.
        var span = new TimeSpan(0, 0, test.TimeLimit ?? 0);
        string result = string.Empty;

        if (span.Hours > 0)
            result += $" {span.Hours}h";

        if (span.Minutes > 0)
            result += $" {span.Minutes}m";

        if (span.Seconds > 0)
            result += $" {span.Seconds}s";

        return string.IsNullOrEmpty(result) ? "" : result + ";";
    }

    private static string PrintScore(TestItem test)
    {
        // A MinScore of zero or less leaves the pass mark out of the subtitle.
        return test.MinScore > 0 ? $" {test.MinScore}% min;" : "";
    }

    private static string PrintRecDate(TestItem test)
    {
        // The date uses the current culture's short format and is added with no leading space or
        // trailing semicolon.
        return test.RecommendedDate is null ? "" : test.RecommendedDate.Value.ToShortDateString();
    }
}
