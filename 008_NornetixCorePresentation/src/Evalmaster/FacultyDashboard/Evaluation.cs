/*
 * Wraps a MonthlyEvaluationBrief as a read-only item for a faculty dashboard. It turns the period,
 * status, average score and draft tag into display strings and exposes a command that opens the
 * evaluation. The command navigates only when the evaluation is pending or in progress.
 */
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Extensions;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Evalmaster.FacultyDashboard
{
    public class Evaluation
    {
        private readonly MonthlyEvaluationBrief _data;
        private readonly INavigationService _navigation;

        public Evaluation(MonthlyEvaluationBrief data, INavigationService navigation)
        {
            _data = data;
            _navigation = navigation;

            var allowRun = data.Status == EvaluationStatus.Pending || data.Status == EvaluationStatus.InProgress;
            // Any other status still gets a command, so ShowCommand is never null, but running it
            // does nothing.
            ShowCommand = allowRun ? new RelayCommand(() => _navigation.Push<EvaluationViewModel>(_data.Id)) :
                new RelayCommand(() => { });
        }

        public string Id => _data.Id;

        public string Month => _data.Period.AsMonthString();

        public GroupMemberBrief Subject => _data.Subject;

        public EvaluationStatus Status => _data.Status;

        public string State => Status.GetStateMessage();

        /// <summary>
        /// A missing score gives a null string; otherwise one decimal place is shown, so 3.86
        /// displays as "3.9".
        /// </summary>
        public string AverageScore => _data.AverageScore?.ToString("F1");

        public string DraftTag => _data.DraftTag.GetDraftTagString();

        public ICommand ShowCommand { get; }
    }
}
