/*
 * Stacks a field description above a multiline text input. Both are styled from one form-item
 * style and bound to the same text field view model. The input gets the view model's behaviors
 * except TitleAsPlaceholder, applies them with the caller's subscriptions, and is exposed through
 * Input to satisfy IInputLayout.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;

public class EditTextMultilineWithDescriptionView : LinearLayout, IInputLayout
{
    public EditTextMultilineWithDescriptionView(
        Context context,
        EditTextFieldViewModel vm,
        FormItemStyle<LabelStyle> style,
        CompositeDisposable subscriptions,
        int minimumHeightDp = 250,
        EditTextMultilineView input = null,
        int maxChars = 0) : base(context)
    {
        Orientation = Android.Widget.Orientation.Vertical;

        new FieldDescriptionView(context, vm, subscriptions)
            .WithStyle(style)
            .AddInto(this, x => x.WidthOfParent().HeightOfSelf());

        // A caller-supplied input takes precedence, and minimumHeightDp and maxChars apply only when
        // none is given. TitleAsPlaceholder is removed because the description view already shows the
        // title.
        Input = (input ?? new EditTextMultilineView(context, maxLength: maxChars, minimumHeightDp: minimumHeightDp))
                .WithStyle(style)
                .BehaviorFor(vm)
                .Without<TitleAsPlaceholder>()
                .Apply(subscriptions);
        // A 3 dp top margin separates the input from the description. The width fills the parent
        // and the height follows the input's own content.
        Input.AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginTop(3.Dp()));
    }

    /// <summary>
    /// Holds the input view, whether the caller supplied it or it was created here.
    /// </summary>
    public View Input { get; }
}
