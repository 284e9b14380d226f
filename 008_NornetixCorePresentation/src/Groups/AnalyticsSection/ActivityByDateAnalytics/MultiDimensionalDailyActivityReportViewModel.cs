/*
 * Groups several dimensional chart models under one report type and lets a menu pick which one is
 * shown. Selecting an item in the menu fetches that item's data, and Fetch reloads whichever item
 * is selected at the time. Title comes from ReportName, and equality and hashing use ReportType
 * only.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    public class MultiDimensionalDailyActivityReportViewModel : IMultiDimensionalDailyActivityReportViewModel
    {
        public string Title { get; }
        public DailyActivityReportType ReportType { get; }
        public SelectFieldViewModel<DimensionalDailyActivityReportViewModel> Menu { get; }
        public IReactiveEnumerable<DimensionalDailyActivityReportViewModel> Dimensions { get; }

        public MultiDimensionalDailyActivityReportViewModel(DailyActivityReportType reportType,
            CompositeDisposable subscriptions, params DimensionalDailyActivityReportViewModel[] dimensions)
        {
            ReportType = reportType;
            Title = new ReportName(reportType).ToString();
            Dimensions = new EditableCollection<DimensionalDailyActivityReportViewModel>(dimensions);
            // The default selection is the dimension equal to Units; First throws if none of the
            // given dimensions has it.
            Menu = new SelectFieldViewModel<DimensionalDailyActivityReportViewModel>(x=> 
                    x.Items.First(a => a.CurrentDimension == Dimension.Units))
                {
                    DataSource = new DataSource<DimensionalDailyActivityReportViewModel>(null, dimensions.ToArray())
                };
            
            // No DistinctUntilChanged is applied, so each non-null value the menu emits triggers
            // Fetch on that item.
            Menu.Value.WhereNotNull().Subscribe(x =>
            {
                x.Fetch();
            }).InScopeOf(subscriptions);
        }

        public void Fetch()
        {
            // Before the menu has a selection this does nothing.
            if (Menu.CurrentValue != null)
            {
                Menu.CurrentValue.Fetch();
            }
        }
        protected bool Equals(IDailyActivityReportViewModel other)
        {
            return ReportType.Equals(other.ReportType);
        }

        /// <summary>
        /// Compares ReportType with any object implementing IDailyActivityReportViewModel, not only
        /// with this class.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is IDailyActivityReportViewModel other && Equals(other);
        }

        public override int GetHashCode()
        {
            return ReportType.GetHashCode();
        }

        public virtual string ToLocalizedString()
        {
            return Title;
        }

        public override string ToString()
        {
            return ToLocalizedString();
        }
    }
}
