/*
 * Shows a rating prompt as a bottom sheet. The dialog fragment supplies only an empty full-size
 * container, and on first creation it places a nested body fragment there with the same
 * parameters. The body inflates the sheet layout, styles the confirm button and puts a circular
 * spinner on it. In OnViewStateRestored it sets the title, binds the rating bar two-way to the
 * view model's Value and wires the button to the Confirm command. While Confirm runs, the rating
 * is read-only, the button ignores clicks and the spinner shows.
 */
using Nornetix.Core.Presentation.Content;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Common;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.ProgressIndicator;
using Nornetix.Shared;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Content
{
    [NavigatableFragment(typeof(RateSheetViewModel))]
    public class RateSheetFragment : BottomSheetDialogFragment
    {
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // After recreation the child fragment manager has already restored the body, so a new
            // one is created only when none is found; otherwise a second body would be placed into
            // the same container.
            var body = ChildFragmentManager.FindFragmentById(Resource.Id.body) as RateSheetBodyFragment;
            if (body == null)
            {
                body = new RateSheetBodyFragment();
                // The body receives this sheet's parameters, so its view model is built from the
                // same input the sheet was opened with.
                body.CopyParametersFrom(this);
                // CommitNow applies the transaction synchronously before OnCreate returns instead
                // of queueing it.
                ChildFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.body, body)
                    .CommitNow();
            }
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater,
            Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The container carries Resource.Id.body, the id the body transaction targets; -1 is
            // MATCH_PARENT for both width and height.
            return new Android.Widget.FrameLayout(Context)
            {
                Id = Resource.Id.body,
                LayoutParameters = new Android.Views.ViewGroup.LayoutParams(-1, -1)
            };
        }

        public class RateSheetBodyFragment : BaseViewModelFragment2<RateSheetViewModel>
        {
            private Android.Widget.TextView Title { get; set; }
            private Android.Widget.ImageView CloseButton { get; set; }
            private Android.Widget.RatingBar RatingBar { get; set; }
            private Android.Widget.TextView ConfirmButton { get; set; }

            private IndeterminateDrawable circle;

            public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater,
                Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
            {
                Android.Views.View view = inflater.Inflate(Resource.Layout.sheet_rate, container, false);

                Title = view.FindViewById<Android.Widget.TextView>(Resource.Id.title);
                CloseButton = view.FindViewById<Android.Widget.ImageView>(Resource.Id.closeButton);
                RatingBar = view.FindViewById<Android.Widget.RatingBar>(Resource.Id.bar);
                ConfirmButton = view.FindViewById<Android.Widget.TextView>(Resource.Id.confirmButton);

                ConfirmButton.Background = DrawableFactory.RoundCorners(
                    ColorFactory.Button("#E0EAFB".HexAsColor()), new DevicePoint(2f));
                ConfirmButton.SetTextColor(ColorFactory.Button("#4571A7".HexAsColor()));

                circle = IndeterminateDrawable.CreateCircularDrawable(Context,
                    new CircularProgressIndicatorSpec(Context, null)
                    {
                        IndicatorColors = new[] { "#4571A7".HexAsColor().ToArgb() },
                        TrackThickness = Context.GetPx(2f),
                        IndicatorSize = Context.GetPx(20f),
                    });
                // A negative padding equal to the spinner's own width pulls the right-hand
                // drawable back over the text area instead of adding its width after the text.
                ConfirmButton.CompoundDrawablePadding = -circle.IntrinsicWidth;
                ConfirmButton.SetCompoundDrawablesWithIntrinsicBounds(null, null, circle, null);

                return view;
            }

            public override void OnViewStateRestored(Android.OS.Bundle savedInstanceState)
            {
                base.OnViewStateRestored(savedInstanceState);

                // The title is read once here; later changes to ViewModel.Title are not bound.
                Title.Text = ViewModel.Title;

                Bindings.Add(new Binding[]
                {
                    this.SetBinding(() => ViewModel.Value, () => RatingBar.Rating, BindingMode.TwoWay)
                        .ObserveTargetEvent<Android.Widget.RatingBar.RatingBarChangeEventArgs>(nameof(RatingBar
                            .RatingBarChange)),
                    this.SetBinding(() => ViewModel.Confirm.IsRunning).WhenSourceChanges(IsRunning_Changed),
                });

                Bindings.Add(Nornetix.Shared.Helpers.BindingExtensions.SetCommandEx(ConfirmButton, ViewModel.Confirm));
            }

            /// <summary>
            /// Runs whenever Confirm.IsRunning changes, and all three controls follow the same
            /// flag: with true the bar only displays, taps are ignored and the spinner shows with
            /// its animation restarted (second argument true).
            /// </summary>
            private void IsRunning_Changed()
            {
                var isRunning = ViewModel.Confirm.IsRunning;
                RatingBar.IsIndicator = isRunning;
                ConfirmButton.Clickable = !isRunning;
                circle.SetVisible(isRunning, true);
            }
        }
    }
}
