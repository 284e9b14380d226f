/*
 * Builds a toolbar row with a Cancel and a Done text button pinned to the right edge, and exposes
 * both buttons through read-only properties that are set once in this constructor.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.DatePickerControls
{
    public class KeyboardToolbar : RelativeLayout
    {
        public KeyboardToolbar(Context context) : base(context)
        {
            HorizontalStackView stackView = new HorizontalStackView(context);
            stackView.Spacing = 8.Dp();

            // Each button is stored in its property inside the array initializer, so the same
            // instance sits in the stack and is reachable from outside.
            stackView.Items = new AppCompatButton[]
            {
            Cancel = new AppCompatButton(context).Make(x =>
            {
                x.Text = "Cancel";
                x.SetSupportAllCaps(false);
                x.ApplyStyle(ButtonStyle.Link);
            }),

            Done = new AppCompatButton(context).Make(x =>
            {
                x.Text = "Done";
                x.SetSupportAllCaps(false);
                // The with expression copies the link style and changes only its weight to bold.
                x.ApplyStyle(ButtonStyle.Link with { Weight = Weight.Bold });
            }),
            };

            // Added into this layout, sized to its own content, aligned right with a 16 dp offset.
            stackView.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtRightOfParent(16.Dp()));
        }

        public AppCompatButton Cancel { get; }

        public AppCompatButton Done { get; }
    }
}
