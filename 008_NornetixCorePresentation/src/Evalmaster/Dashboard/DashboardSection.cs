/*
 * Groups the dashboard rows of one month, and the Toggle command flips Expanded, whose setter
 * raises a change notice only when the value actually changes.
 */
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Presentation.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace Nornetix.Core.Presentation.Evalmaster.Dashboard
{
    public class DashboardSection : ObservableObject
    {
        private bool _expanded;

        public DashboardSection()
        {
            Toggle = new RelayCommand(() =>
            {
                Expanded = !Expanded;
            });
        }

        public IList<DashboardItem> Items { get; internal set; } = new List<DashboardItem>();

        public string Title => Period.AsMonthStringWithYear();

        public MonthOfYear Period { get; internal set; }
        public bool Expanded
        {
            get => _expanded;
            internal set => SetAndRaiseIfChanged(ref _expanded, value);
        }
        public ICommand Toggle { get; }

        /// <summary>
        /// Returns the first row whose Type matches, or null when the month has no row of that
        /// kind; used when a submit message names a type.
        /// </summary>
        public DashboardItem ItemOfType(EvaluationType type) =>
            Items.FirstOrDefault(x => x.Type == type);
    }
}
