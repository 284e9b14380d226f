/*
 * Holds one month of the faculty dashboard, set up by FacultyDashboardViewModel.BuildSections.
 * Only Expanded raises a change notice, and only when its value changes.
 */
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Presentation.Extensions;
using System.Collections.Generic;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Evalmaster.FacultyDashboard
{
    public class Section : ObservableObject
    {
        private bool _expanded;

        public Section(IEnumerable<Evaluation> evaluations)
        {
            // Copying into a list runs the lazy query from BuildSections once, so the Evaluation
            // objects are created here and not again on each enumeration.
            Evaluations = new List<Evaluation>(evaluations);
        }

        public MonthOfYear Period { get; internal set; }
        public string Title => Period.AsMonthStringWithYear();
        public bool IsOpen { get; internal set; }
        public string TimeFrame { get; internal set; }

        public bool Expanded
        {
            get => _expanded;
            internal set => SetAndRaiseIfChanged(ref _expanded, value);
        }

        public ICommand Toggle { get; internal set; }
        public ICommand CreateEvaluation { get; internal set; }
        public IReadOnlyList<Evaluation> Evaluations { get; }
    }
}
