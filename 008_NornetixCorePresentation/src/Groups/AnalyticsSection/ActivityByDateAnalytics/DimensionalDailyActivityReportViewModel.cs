/*
 * Wraps one chart model with a dimension so it can serve as an item in a selection menu. Chart
 * members and Fetch pass straight through to the wrapped model, while the display text comes from
 * the localized dimension label.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    public class DimensionalDailyActivityReportViewModel : IDailyActivityReportChartViewModel, ILocalizable
    {
        private readonly IDailyActivityReportChartViewModel chart;
        private readonly Localizable<Dimension> dimension;

        public DimensionalDailyActivityReportViewModel(Dimension dimension, IDailyActivityReportChartViewModel chart)
        {
            this.chart = chart;
            // Looks up the localizable label for the given dimension once, at construction.
            this.dimension = new LocalizableDimensions()[dimension];
            CurrentDimension = dimension;
        }

        public void Fetch()
        {
            chart.Fetch();
        }
        public Dimension CurrentDimension { get; }
        public IGoogleChartViewModel Chart => chart.Chart;
        public ITextButtonViewModelV2 Prev => chart.Prev;
        public ITextButtonViewModelV2 Next => chart.Next;
        public SelectFieldViewModel<Localizable<DailyActivityTimeRange>> DisplayedTime => chart.DisplayedTime;

        public string ToLocalizedString()
        {
            return dimension.ToLocalizedString();
        }

        /// <summary>
        /// Identity rests on CurrentDimension alone, so two wrappers of the same dimension around
        /// different charts compare equal. GetHashCode uses the same field to stay consistent with
        /// Equals.
        /// </summary>
        protected bool Equals(DimensionalDailyActivityReportViewModel other)
        {
            return CurrentDimension.Equals(other.CurrentDimension);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is DimensionalDailyActivityReportViewModel a && Equals(a);
        }

        public override int GetHashCode()
        {
            return CurrentDimension.GetHashCode();
        }
    }
}
