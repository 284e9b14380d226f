/*
 * Observable progress pair used by the study plan screens: Completion, Total and a Loading flag,
 * each raising a change notification only when its value changes. The extension methods map outer
 * and inner readings onto Completion and Total, from either a Percentage or a float.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Microsoft.Toolkit.Mvvm.ComponentModel;

 namespace Nornetix.Core.Presentation.StudyPlans
 {
    public class Meter : ObservableObject
    {
        private int completion;
        private int total;

        public int Completion
        {
            get { return completion; }
            set { SetAndRaiseIfChanged(ref completion, value); }
        }

        public int Total
        {
            get { return total; }
            set { SetAndRaiseIfChanged(ref total, value); }
        }

        private bool loading;

        public bool Loading
        {
            get { return loading; }
            set { SetAndRaiseIfChanged(ref loading, value); }
        }

    }


    public static class MeterExtensions
    {
        /// <summary>
        /// The outer reading is stored in Completion.
        /// </summary>
        public static void SetOuter(this Meter meter, Percentage percentage)
        {
            meter.Completion = percentage.From0To100Value;
        }
        /// <summary>
        /// The inner reading is stored in Total.
        /// </summary>
        public static void SetInner(this Meter meter, Percentage percentage)
        {
            meter.Total = percentage.From0To100Value;
        }

        public static void SetOuter(this Meter meter, float from0To100)
        {
            // The cast truncates toward zero, so 42.9 becomes 42 and -0.5 becomes 0.
            meter.Completion = (int)from0To100;
        }
        public static void SetInner(this Meter meter, float from0To100)
        {
            meter.Total = (int)from0To100;
        }

        public static int GetOuter(this Meter meter)
        {
            return meter.Completion;
        }
        public static int GetInner(this Meter meter)
        {
            return meter.Total;
        }
    }
}
