/*
 * Builds the reinforcement form in code and keeps it in step with the view model's Reinforcement
 * along two paths. Each Add helper puts its controls in the column and registers a refresh action
 * in show; when Reinforcement changes, every action writes the new values into its control. User
 * edits go the other way: each number field and picker writes straight into the current
 * Reinforcement or its FlashcardIntervalSettings as it changes. Nothing is written while
 * Reinforcement is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.LearningGoals;

/// <summary>
/// Last learning goals step: how many cards and questions come back each day and how often, the
/// intervals for new cards by mastery, restarting either queue, resetting to the defaults and
/// saving; its view model is taken from the parent LearningGoalsFragment.
/// </summary>
public class LearningGoalsReinforcementFragment : BaseViewModelFragmentWithoutCleanup<LearningGoalsReinforcementViewModel>
{
    /// <summary>
    /// Holds one entry per number field or interval picker, in creation order; buttons add none.
    /// Replaying all of them refreshes the whole form.
    /// </summary>
    private readonly List<Action<ReinforcementInfo>> show = new();

    public override View CreateView()
    {
        var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

        // The order of these calls is the order of the controls on screen.
        AddNumber(root, "Cards per day", r => r.ReinforcementCardsPerDay, (r, v) => r.ReinforcementCardsPerDay = v);
        AddNumber(root, "Cards repetition frequency", r => r.RepetitionFrequencyCards, (r, v) => r.RepetitionFrequencyCards = v);
        AddButton(root, "Restart cards", () => ViewModel.RestartStartDayCards.Execute(null));
        AddNumber(root, "Questions per day", r => r.ReinforcementQuestionsPerDay, (r, v) => r.ReinforcementQuestionsPerDay = v);
        AddNumber(root, "Questions repetition frequency", r => r.RepetitionFrequencyQuestions, (r, v) => r.RepetitionFrequencyQuestions = v);
        AddButton(root, "Restart questions", () => ViewModel.RestartStartDayQuesions.Execute(null));

        AddInterval(root, "20%", ViewModel.NewCardMastery20Intervals, s => s.NewCardInterval20, (s, v) => s.NewCardInterval20 = v);
        AddInterval(root, "40%", ViewModel.NewCardMastery40Intervals, s => s.NewCardInterval40, (s, v) => s.NewCardInterval40 = v);
        AddInterval(root, "60%", ViewModel.NewCardMastery60Intervals, s => s.NewCardInterval60, (s, v) => s.NewCardInterval60 = v);
        AddInterval(root, "80%", ViewModel.NewCardMastery80Intervals, s => s.NewCardInterval80, (s, v) => s.NewCardInterval80 = v);

        AddButton(root, ViewModel.ResetToDefaultButton.Title, () => ViewModel.ResetToDefaultButton.Operation.ExecuteIfNotRunning());
        AddButton(root, ViewModel.SaveAndContinueButton.Title, () => ViewModel.SaveAndContinueButton.Operation.ExecuteIfNotRunning());

        var scroll = new ScrollView(Context);
        scroll.AddView(root);
        return scroll;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        Bindings.Add(
            this.SetBinding(() => ViewModel.Reinforcement).WhenSourceChanges(() =>
            {
                if (ViewModel.Reinforcement != null)
                    show.ForEach(s => s(ViewModel.Reinforcement));
            }),
            this.SetBinding(() => ViewModel.IsBusy).WhenSourceChanges(() => View.SetBusy(ViewModel.IsBusy)));
    }

    /// <summary>
    /// The model is not created here but read from the parent LearningGoalsFragment, so both
    /// fragments share one instance.
    /// </summary>
    public override LearningGoalsReinforcementViewModel CreateModelInstance() => (ParentFragment as LearningGoalsFragment).ViewModel.LearningGoalsReinforcement;

    private void AddNumber(LinearLayout root, string title, Func<ReinforcementInfo, int> get, Action<ReinforcementInfo, int> set)
    {
        root.AddView(new TextView(Context) { Text = title });
        var input = new EditText(Context) { InputType = InputTypes.ClassNumber };
        input.AfterTextChanged += (sender, args) =>
        {
            // Text that does not parse as an int, such as an empty field, is ignored, and the
            // stored value stays as it was.
            if (ViewModel.Reinforcement != null && int.TryParse(input.Text, out var value))
                set(ViewModel.Reinforcement, value);
        };
        root.AddView(input);
        show.Add(r => input.Text = get(r).ToString());
    }

    /// <summary>
    /// The picker lists the labels of the offered intervals; the interval kept is the key of the
    /// label picked.
    /// </summary>
    private void AddInterval(LinearLayout root, string mastery, Dictionary<string, string> intervals, Func<Sm2FlashcardIntervalSettings, int> get, Action<Sm2FlashcardIntervalSettings, int> set)
    {
        // The keys are copied once so that picker index i maps to keys[i], while intervals.Values
        // gives the label shown at the same index; both come from the same dictionary, so their
        // orders match.
        var keys = intervals.Keys.ToArray();
        root.AddView(new TextView(Context) { Text = $"New card interval at {mastery} mastery" });
        var picker = new NumberPicker(Context);
        picker.SetDisplayedValues(intervals.Values.ToArray());
        picker.MinValue = 0;
        picker.MaxValue = keys.Length - 1;
        picker.ValueChanged += (sender, args) =>
        {
            var settings = ViewModel.Reinforcement?.FlashcardIntervalSettings;
            if (settings != null)
                set(settings, int.Parse(keys[args.NewVal]));
        };
        root.AddView(picker);
        show.Add(r =>
        {
            if (r.FlashcardIntervalSettings != null)
                picker.Value = Math.Max(0, Array.IndexOf(keys, get(r.FlashcardIntervalSettings).ToString()));
        });
    }

    private void AddButton(LinearLayout root, string title, Action action)
    {
        var button = new Button(Context) { Text = title };
        button.Click += (sender, args) => action();
        root.AddView(button);
    }
}
