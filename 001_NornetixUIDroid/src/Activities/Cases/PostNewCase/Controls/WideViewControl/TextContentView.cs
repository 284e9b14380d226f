/*
 * Builds a layout holding one centred text label for an ITextContent item. The label is styled
 * from the given LabelStyle, limited to two lines and added to this layout with size, centring and
 * 4 dp side-margin rules. It is then given the content's text.
 */
using Android.Content;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using AppCompatTextView = AndroidX.AppCompat.Widget.AppCompatTextView;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl
{
    public class TextContentView : RelativeLayout
    {
        public TextContentView(Context context, ITextContent content, LabelStyle labelStyle)
            : base(context)
        {
            var label = new AppCompatTextView(context);
            label.ApplyStyle(labelStyle);
            label.Gravity = Android.Views.GravityFlags.Center;
            // Text that needs more than two lines is cut off after the second line.
            label.SetMaxLines(2);

            label.AddInto(this, x => x.WidthOfParent().HeightOfSelf().CenterVertical()
                .MarginLeft(4.Dp()).MarginRight(4.Dp()));
            label.Text = content.Text;
        }
    }
}
