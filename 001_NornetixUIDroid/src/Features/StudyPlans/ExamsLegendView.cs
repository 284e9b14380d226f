using Android.Content;
using Android.Util;
using Android.Widget;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    /// <summary>
    /// Legend of the exam marks, laid out in rows and columns; the styling presets set its sizes.
    /// </summary>
    public class ExamsLegendView : LinearLayout
    {
        public ExamsLegendView(Context context) : base(context)
        {
        }

        public ExamsLegendView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int NumberOfRows { get; set; }

        public int IconSize { get; set; }

        public int TextSize { get; set; }

        public int ColumnSpacing { get; set; }

        public int RowSpacing { get; set; }
    }
}
