/*
 * Maps a RadioGroup's checked state to child indices, for reading, setting and observing the
 * selection.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Android.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    public static class RadioGroupExtensions
    {
        public static int GetCheckedButtonIndex(this RadioGroup radioGroup)
        {
            var checkedButtonId = radioGroup.CheckedRadioButtonId;

            // -1 means no button is checked and is passed through as the index.
            if (checkedButtonId == -1) return -1;

            var checkedButton = radioGroup.FindViewById(checkedButtonId);

            if (checkedButton == null) return -1;

            // This counts every child of the group. CheckButtonAt counts only RadioButton
            // children, so the two indices match only when every child is a RadioButton.
            return radioGroup.IndexOfChild(checkedButton);
        }

        public static void CheckButtonAt(this RadioGroup radioGroup, int index)
        {
            // An index out of range yields -1, and checking -1 clears the selection.
            var nextButtonId = radioGroup.Children()
                .OfType<RadioButton>()
                .ElementAtOrDefault(index)?.Id ?? -1;

            radioGroup.Check(nextButtonId);
        }

        /// <summary>
        /// The index of the checked button (as GetCheckedButtonIndex gives it) on each change.
        /// </summary>
        public static IObservable<int> ObserveCheckedChanged(this RadioGroup radioGroup)
        {
            // Subscribing adds the handler and disposing removes it.
            return Observable.FromEventPattern<RadioGroup.CheckedChangeEventArgs>(
                    h => radioGroup.CheckedChange += h,
                    h => radioGroup.CheckedChange -= h)
                .Select(_ => radioGroup.GetCheckedButtonIndex());
        }
    }
}
