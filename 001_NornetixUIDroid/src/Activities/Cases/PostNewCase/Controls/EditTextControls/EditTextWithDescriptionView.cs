/*
 * Stacks a description label above a framed edit text, both bound to the same view model and
 * subscription scope. The inner edit text is exposed through Input for IInputLayout users.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;

public class EditTextWithDescriptionView : LinearLayout
  , IInputLayout {
  /// <summary>
  /// Assigned inside the constructor by As(out input) while the FieldView content is built.
  /// </summary>
  private EditTextFieldView input;

  public View Input => input;

  public EditTextWithDescriptionView(Context context,
                              EditTextFieldViewModel vm,
                              FormItemStyle<LabelStyle> style,
                              CompositeDisposable subscriptions) : base(context) {
    Orientation = Orientation.Vertical;

    // Passes null where ViewWithCustomDescription passes its custom description text.
    new FieldDescriptionView(context, vm, subscriptions, null)
      .WithStyle(style)
      .AddInto(this, x => x
        .WidthOfParent()
        .HeightOfSelf());

    // The frame takes the input style and binds to vm. The inner edit text gets the behaviors for
    // vm minus the red-border and title-placeholder ones, and they are applied into subscriptions.
    // It sits 3dp below the description.
    new FieldView(context)
      .SetStyle(style.Input)
      .BindWith(vm, subscriptions)
      .Make(x => x.SetContent(new EditTextFieldView(context)
        .As(out input)
        .WithStyle(style.Input)
        .BehaviorFor(vm)
        .Without<MakeRedBorderIfValidationFailed>()
        .Without<TitleAsPlaceholder>()
        .Apply(subscriptions)))
      .AddInto(this, x => x
        .WidthOfParent()
        .HeightOfSelf()
        .MarginTop(3.Dp()));
  }
}
