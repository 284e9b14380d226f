/*
 * Shows three link buttons for the sources camera, gallery and files, stacked vertically 8dp
 * apart. Enabled taps come out of SourceChosen as the matching AttachmentSource. BindWith ties the
 * links' enabled state and a red border to a field, and WithStyle styles the stack and each link
 * separately. All click subscriptions live in the given scope.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls
{
    /// <summary>
    /// The three ways to pick a file (camera, gallery, files), one link each; SourceChosen tells
    /// which the user tapped. Bound to a field, it shows a red border while the field is invalid.
    /// </summary>
    public class PickerView : VerticalStackView
    {
        /// <summary>
        /// Fed by all three links. The view only reports the choice; starting the pick is up to the
        /// subscriber.
        /// </summary>
        private readonly Subject<AttachmentSource> sourceChosen = new();
        private readonly AppCompatButton camera;
        private readonly AppCompatButton gallery;
        private readonly AppCompatButton files;

        public PickerView(Context context, CompositeDisposable subscriptions) : base(context)
        {
            Spacing = 8.Dp();
            SetGravity(GravityFlags.Center);
            camera = Link(context, AttachmentSource.Camera, subscriptions);
            gallery = Link(context, AttachmentSource.Gallery, subscriptions);
            files = Link(context, AttachmentSource.FileSystem, subscriptions);
            // Items sets the stack's children in this order: camera, gallery, files.
            Items = new View[] { camera, gallery, files };
        }

        public IObservable<AttachmentSource> SourceChosen => sourceChosen;

        public string CameraTitle
        {
            get => camera.Text;
            set => camera.Text = value;
        }

        public string GalleryTitle
        {
            get => gallery.Text;
            set => gallery.Text = value;
        }

        public string FilesTitle
        {
            get => files.Text;
            set => files.Text = value;
        }

        public PickerView BindWith(FieldViewModel viewModel, CompositeDisposable subscriptions)
        {
            viewModel.IsInvalid
                .MakeRedBorderIfValidationFailed(this, ViewStyle.ContentPicker)
                .InScopeOf(subscriptions);
            // All three links are enabled or disabled together.
            viewModel.Enabled
                .Subscribe(enabled => camera.Enabled = gallery.Enabled = files.Enabled = enabled)
                .InScopeOf(subscriptions);
            return this;
        }

        /// <summary>
        /// The picker's background and one look for each of its three links.
        /// </summary>
        public PickerView WithStyle(PickerV2Style style)
        {
            this.ApplyStyle(style);
            camera.ApplyStyle(style.Camera);
            gallery.ApplyStyle(style.Gallery);
            files.ApplyStyle(style.Files);
            return this;
        }

        private AppCompatButton Link(Context context, AttachmentSource source, CompositeDisposable subscriptions)
        {
            var link = new AppCompatButton(context).ApplyStyle(ButtonStyle.Link);
            // Clicks on a disabled link are dropped here, so SourceChosen never reports a source
            // while the field is disabled.
            link.ObserveClick()
                .Where(_ => link.Enabled)
                .Subscribe(_ => sourceChosen.OnNext(source))
                .InScopeOf(subscriptions);
            return link;
        }
    }
}
