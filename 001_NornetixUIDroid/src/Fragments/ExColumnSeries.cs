/*
 * A column series that draws a value label only on a column whose value is positive and exactly
 * equals the chosen value, which is set in the constructor and can be changed later.
 */
using OxyPlot;
using OxyPlot.Series;

namespace Nornetix.UI.Droid.Fragments
{
    public class ExColumnSeries : ColumnSeries
    {
        private double valueToRender;

        public ExColumnSeries(double valueToRender)
        {
            this.valueToRender = valueToRender;
        }

        public void SetValueToRender(double value)
        {
            valueToRender = value;
        }

        protected override void RenderLabel(IRenderContext rc, OxyRect clippingRect, OxyRect rect, double value, int i)
        {
            // The match is exact, so with 5.0 chosen a column of 4.99 gets no label, and a chosen
            // value of zero or less shows no label at all.
            if (value > 0 && value.Equals(valueToRender))
                base.RenderLabel(rc, clippingRect, rect, value, i);
        }
    }
}
