/*
 * Keeps bindable progress values for one record. Update copies self progress and achieved level,
 * recomputes the task percentage from the completed and total counts, and bumps Version so
 * listeners see every refresh, even one that changed nothing else.
 */
using System;
using Nornetix.Core.Presentation.Common;


#nullable enable

namespace Nornetix.Core.Presentation.PassPeak
{
    public class PatientCare: ObservableObject
    {
        /// <summary>
        /// These counts raise no change event of their own, so a binding sees them change only
        /// through TaskProgress or Version.
        /// </summary>
        private int _completed = 0;
        private int _total = 0;

        private int? _taskProgress;
        private int? _selfProgress;
        private float? _achievedLevel;
        private int _version;

        public int TasksTotal => _total;

        public int TasksCompleted => _completed;

        public int? TaskProgress { get => _taskProgress; private set => SetAndRaiseIfChanged(ref _taskProgress, value); }

        public int? SelfProgress { get => _selfProgress; internal set => SetAndRaiseIfChanged(ref _selfProgress, value); }

        public float? AchievedLevel { get => _achievedLevel; internal set => SetAndRaiseIfChanged(ref _achievedLevel, value); }

        public int Version { get => _version; internal set => SetAndRaiseIfChanged(ref _version, value); }

        internal void SetTaskProgress(int completed, int total)
        {
            _completed = completed;
            _total = total;
            // The decimal cast avoids integer division, and halves round away from zero: 1 of 8 is
            // 12.5, which gives 13, and 2 of 3 gives 67. A total of 0 gives null rather than
            // dividing by zero.
            TaskProgress = total != 0 ? (int)Math.Round(100 * (decimal)(_completed) / _total, MidpointRounding.AwayFromZero) : null;
        }

        internal void Update(Core.Data.PassPeak.PatientCare? data)
        {
            SelfProgress = data?.SelfProgress;
            AchievedLevel = data?.AchievedLevel;
            // A null record or missing task progress falls back to 0 of 0, which leaves
            // TaskProgress null.
            SetTaskProgress(data?.TaskProgress?.Completed ?? 0, data?.TaskProgress?.Total ?? 0);
            // The incremented value always differs from the old one, so this raises a change on
            // every call.
            Version++;
        }
    }
}
