/*
 * Builds the image editor screen for an ImageEditorViewModel. The screen has a Skia-drawn editor
 * body above a white footer row of buttons generated from the view model, plus a full-screen
 * loading view whose visibility follows IsBusy. CreateView also subscribes to the view model's
 * Result and navigates back when it emits, so a result closes the screen.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Java.Interop;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Services.KeepModelAlive;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    [KeepModelAlive]
    [NavigatableFragment(typeof(ImageEditorViewModel), HostInActivity = true)]
    public class ImageEditorFragment : ReactiveFragment<ImageEditorViewModel>
    {
        public override View CreateView()
        {
            // Any emitted value navigates back, whatever it holds. The subscription is scoped to
            // Subscriptions, the same set the footer button bindings use.
            ViewModel.Result.Subscribe(x =>
            {
                ObjectFactory.Instance.Get<INavigationService>().Back();
            }).InScopeOf(Subscriptions);

            return new LayeredLayout
            {
                Layers = new List<View>
                {
                    new ScreenLayout
                    {
                        // Nothing fills the header slot, so the screen shows no header.
                        Header = new Nothing(),
                        Body = new SkiaView(ViewModel.Editor),
                        Footer = new EquallyDistributedHorizontalStackView
                        {
                            Background = new ColorDrawable(Color.White),
                            Spacing = 1.Dp(),
                            Items = ViewModel.Buttons.Select(button =>
                                new AppCompatButton(Context)
                                    .BindWith(button.Button, Subscriptions)
                                    .ApplyStyle(button.Style))
                                .ToArray()
                        }
                    },
                    new FullScreenBlockLoadingView().BindVisibility(ViewModel.IsBusy)
                }
            };
        }
    }
}
