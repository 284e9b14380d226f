/*
 * Stacks a field description above a Male/Female selector in one vertical column for a gender
 * field. Both children bind to the same view model and add their subscriptions to the caller's
 * collection. The full form-item style goes to the description, and only its Input part goes to
 * the selector.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    public class SelectGenderWithDescriptionView : LinearLayout
    {
        public SelectGenderWithDescriptionView(Context context, FieldViewModel<Gender> vm, FormItemStyle<ViewStyle> style, CompositeDisposable subscriptions) : base(context)
        {
            Orientation = Orientation.Vertical;
            // Added first so the description appears above the selector at full width.
            new FieldDescriptionView(context, vm, subscriptions)
                .WithStyle(style)
                .AddInto(this, x => x.WidthOfParent().HeightOfSelf());

            // WithStyle is called before BindWith because binding relies on the stored style. The
            // selector has a fixed height of 24dp and sits 11dp below the description.
            new SelectGenderFieldView(context)
                .WithStyle(style.Input)
                .BindWith(vm, subscriptions)
                .AddInto(this, x =>
                    x.WidthOfParent()
                     .Height(24.Dp())
                     .MarginTop(11.Dp()));
        }
    }
}
