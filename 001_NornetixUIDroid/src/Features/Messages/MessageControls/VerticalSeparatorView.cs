/*
 * Draws a thin vertical line by hosting one styled child view inside a frame layout.
 */
using Android.Views;
using Android.Content;
using Android.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls
{
    public class VerticalSeparatorView : FrameLayout
    {
        public VerticalSeparatorView(Context context, ViewStyle customStyle = null) : base(context)
        {
            // A null style falls back to the shared separator style, so callers pass one only to
            // override it.
            var style = customStyle ?? ViewStyle.Separator;
            var veSeparator = new View(context)
            {
            };

            veSeparator.ApplyStyle(style);
            // The child is sized one dp wide and as tall as this frame, which makes the line
            // vertical.
            veSeparator.AddInto(this, px => px.Width(1.Dp()).HeightOfParent());
        }

    }
}
