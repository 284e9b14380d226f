/*
 * Resolves to a Uri and also carries the PassAnalytics string constant.
 */
using System;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts
{
    public interface IUri
    {
        Uri Resolve();

        public const string PassAnalytics = "pass_analytics";
    }
}
