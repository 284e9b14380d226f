using Android.Content;
using Android.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls
{
    public class SeparatorView : FrameLayout
    {
        public SeparatorView(Context context, ViewStyle style = null) : base(context)
        {
            if (style == null) style = ViewStyle.LightSeparator;

            var separator = new Android.Views.View(context);
            separator.ApplyStyle(style);
            // The line matches the frame's width, so its length is set by how the frame itself is
            // sized.
            separator.AddInto(this, x => x.WidthOfParent().Height(1.Dp()));
        }
    }
}
