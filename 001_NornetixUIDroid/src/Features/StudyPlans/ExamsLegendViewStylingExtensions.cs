/*
 * Two chainable presets set an ExamsLegendView's row count, icon and text size, and column and row
 * spacing from fixed values passed through the view context's GetPx; each returns the same view.
 */
using Nornetix.UI.Droid.Framework;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    public static class ExamsLegendViewStylingExtensions
    {
        public static ExamsLegendView TwoRows(this ExamsLegendView view)
        {
            var context = view.Context;

            view.NumberOfRows = 2;

            view.IconSize = context.GetPx(16);
            view.TextSize = context.GetPx(12);
            view.ColumnSpacing = context.GetPx(8);
            view.RowSpacing = context.GetPx(6);
            return view;
        }

        /// <summary>
        /// Keeps the two-row text size of 12 but raises icon size and both spacings.
        /// </summary>
        public static ExamsLegendView ThreeRows(this ExamsLegendView view)
        {
            var context = view.Context;

            view.NumberOfRows = 3;

            view.IconSize = context.GetPx(18);
            view.TextSize = context.GetPx(12);
            view.ColumnSpacing = context.GetPx(16);
            view.RowSpacing = context.GetPx(14);
            return view;
        }
    }
}
