/*
 * Lays out a description label with caller-given text above a field view the caller has already
 * built, in a vertical column.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
public class ViewWithCustomDescription : LinearLayout {
  public ViewWithCustomDescription(Context context, View field,
                                   FieldViewModel vm,
                                   FormItemStyle<LabelStyle> style,
                                   CompositeDisposable subscriptions,
                                   string customDescription) : base(context) {
    Orientation = Orientation.Vertical;

    // The custom description string is forwarded as is to FieldDescriptionView together with the
    // view model and style.
    new FieldDescriptionView(context, vm, subscriptions, customDescription)
      .WithStyle(style)
      .AddInto(this, x => x
        .WidthOfParent()
        .HeightOfSelf());

    // The field gets no style or binding here, only full width, its own height and a 3dp top
    // margin.
    field.AddInto(this, x => x
      .WidthOfParent()
      .HeightOfSelf()
      .MarginTop(3.Dp()));
  }
}
