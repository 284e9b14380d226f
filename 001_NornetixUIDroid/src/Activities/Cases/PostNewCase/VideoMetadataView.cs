/*
 * Builds the metadata form for a video as a vertical stack spaced 8 dp. It holds drop-downs for
 * VideoType and OperationType, a date picker for VideoDate, and an optional multiline content
 * description limited to 250 characters. Each control binds to the matching field of the given
 * VideoMetadataFormViewModel and adds its subscriptions to the caller's CompositeDisposable. The
 * FragmentManager is passed to the drop-down and date bindings.
 */
using Android.Content;
using Android.Views;
using AndroidX.Activity;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    public class VideoMetadataView : VerticalStackView
    {
        public VideoMetadataView(Context context, VideoMetadataFormViewModel vm, CompositeDisposable subscriptions, FragmentManager fragmentManager) : base( context)
        {
            Spacing = 8.Dp();
            // The type argument on each drop-down's BindWith gives it the option type of the field
            // it edits: VideoType for VideoType, OperationType for OperationType. All three
            // pickers place their icon leading-to-trailing.
            Items = new List<Android.Views.View>
            {
                new DropDownFieldView(Context, iconAlignment: Alignment.LeadingToTrailing)
                    .BindWith<VideoType>(vm.VideoType, subscriptions, fragmentManager),
                new DropDownFieldView(Context, iconAlignment: Alignment.LeadingToTrailing)
                    .BindWith<OperationType>(vm.OperationType, subscriptions, fragmentManager),
                new DatePickerFieldView(Context, iconAlignment: Alignment.LeadingToTrailing)
                    .BindWith(vm.VideoDate, subscriptions, fragmentManager),
                new EditTextMultilineWithDescriptionView(Context, vm.ContentDescription, FormItemStyle.OptionalInput, subscriptions, 250),
            };
        }
    }
}
