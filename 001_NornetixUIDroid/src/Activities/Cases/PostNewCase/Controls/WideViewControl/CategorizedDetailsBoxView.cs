/*
 * Builds a box with a half-transparent title centred at the top and a content area filling the
 * space below it. The content view is chosen by the runtime type of the view model's content. Text
 * content gets a styled text view, and any other content gets an empty placeholder view.
 */
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl
{
    public class CategorizedDetailsBoxView : RelativeLayout
    {
        public CategorizedDetailsBoxView(Context context, ITitleWithContentBoxViewModel vm, WideViewStyle.TitleWithTextBoxStyle titleWithTextBoxStyle) : base(context)
        {
            // Alpha 0.5 draws the title at half opacity.
            var title = new AppCompatTextView(context)
            {
                Alpha = 0.5f
            };
            title.ApplyStyle(titleWithTextBoxStyle.Title);

            // The title sizes to its text and sits 6dp from the top, centred horizontally.
            title.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtTopOfParent(6.Dp()).CenterHorizontal());

            // The plain View fills the slot when the content is not ITextContent.
            var content = vm.Content is ITextContent textContent ? (Android.Views.View) new TextContentView(context, textContent, titleWithTextBoxStyle.Text) : new Android.Views.View(context);
            // The content's height comes from being anchored below the title and to the parent's
            // bottom, so its own height is ignored.
            content.AddInto(this, x => x.WidthOfParent().IgnoreHeight().Below(title).AtBottomOfParent());

            // The title text is taken from the view model once, so later changes to vm.Title are
            // not reflected.
            title.Text = vm.Title;
        }
    }
}
