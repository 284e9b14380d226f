/*
 * Lays out the image metadata form as a vertical stack of five fields spaced 8 dp apart, each
 * bound to a property of ImageMetadataFormViewModel. The caller supplies the CompositeDisposable
 * that holds every binding. The caller also supplies the FragmentManager, which the drop-down and
 * date picker fields receive.
 */
using System.Collections.Generic;
using Android.Content;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Java.Lang;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase;

public class ImageMetadataView : VerticalStackView
{
    /// <summary>
    /// Bindings go into the caller's subscriptions rather than a set owned by this view, so their
    /// lifetime follows that set.
    /// </summary>
    public ImageMetadataView(Context context, 
        ImageMetadataFormViewModel vm,
        System.Reactive.Disposables.CompositeDisposable subscriptions, 
        FragmentManager fragmentManager) : base(context)
    {
        Spacing = 8.Dp();
        // Both multiline text inputs use the OptionalInput style.
        Items = new List<Android.Views.View>
        {
            new DropDownFieldView(Context)
                .BindWith(vm.ImageType, subscriptions, fragmentManager),
            new DropDownFieldView(Context)
                .BindWith(vm.OperationType, subscriptions, fragmentManager),
            new DatePickerFieldView(Context)
                .BindWith(vm.ImageDate, subscriptions, fragmentManager),
            new EditTextMultilineWithDescriptionView(Context, vm.ContentDescription, FormItemStyle.OptionalInput, subscriptions),
            new EditTextMultilineWithDescriptionView(Context, vm.Comments, FormItemStyle.OptionalInput, subscriptions),
        };
    }
}
