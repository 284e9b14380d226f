/*
 * Runs a video editing screen. It loads the source video's first frame into the view model's
 * editor, shows it in a Skia view above a row of bound buttons, and lays a progress bar over it.
 * The view model's Crop and GrayOut delegates point at methods here. Each one edits the video at
 * lastProcessedPath into a new temporary file, then reloads the editor with that file's first
 * frame, so successive edits build on each other. When the view model's Result fires, the newest
 * path is published and navigation goes back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.VideoEditorControl;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Skia.Math;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Features;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils;
using Nornetix.UI.Droid.Services.KeepModelAlive;
using SkiaSharp.Views.Android;
using System.Linq;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Helpers;
using Unit = System.Reactive.Unit;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor
{
    // /docs/04_40-Case-Posting.md.md#Editing-Photo
    [NavigatableFragment(typeof(Nornetix.Core.Presentation.Cases.PostNewCase.VideoEditorViewModel), HostInActivity = true)]
    [KeepModelAlive]
    public class VideoEditorFragment : ReactiveFragment<VideoEditorViewModel>
    {
        /// <summary>
        /// Progress target for the edits. It is assigned through As(out ...) in the same CreateView
        /// call that sets the Crop and GrayOut delegates.
        /// </summary>
        VideoProcessingProgressBarView progressBarView;

        /// <summary>
        /// Input for the next edit. It starts as the original video and changes only after an edit
        /// completes without throwing, so a failed edit leaves the previous result as the input.
        /// </summary>
        string lastProcessedPath;

        public override View CreateView()
        {
            // Each CreateView restarts the edit chain from the original video, whatever earlier
            // edits produced.
            lastProcessedPath = ViewModel.OriginVideoPath;
            ViewModel.Editor.Init(new FirstFrameBitmapUsingRetriever(ViewModel.OriginVideoPath).Bitmap.ToSKBitmap());
            // If no edit has succeeded when Result fires, ProcessedVideoPath receives the original
            // path. The subscription lives in the current subscription scope.
            ReactiveContext.InScopeOfCurrentSubscriptions(ViewModel.Result.Subscribe(_ =>
            {
                ViewModel.ProcessedVideoPath.OnNext(lastProcessedPath);
                ObjectFactory.Instance.Get<INavigationService>().Back();
            }));
            // These methods capture this fragment's progress bar and path state, which is why they
            // are assigned here, once the view exists.
            ViewModel.Crop = PerformCrop;
            ViewModel.GrayOut = PerformGrayOut;
            
            return new LayeredLayout
            {
                Layers = new List<View>
                {
                    new ScreenLayout
                    {
                        Header = new Nothing(),
                        Body = new SkiaView(ViewModel.Editor),
                        Footer = new EquallyDistributedHorizontalStackView
                        {
                            Background = new ColorDrawable(Android.Graphics.Color.White),
                            Spacing = 1.Dp(),
                            Items = ViewModel.Buttons.Select(button =>
                                    new AppCompatButton(Context).BindWith(button.Button, Subscriptions).ApplyStyle(button.Style))
                                .ToArray() //View-Models binding does occur here and below
                        }
                    },
                    new VideoProcessingProgressBarView(null).As(out progressBarView)
                }
            };
        }

        /// <summary>
        /// Crops the region given by the rectangle and logs the elapsed milliseconds. Any exception
        /// is caught and logged at debug level only, so the returned task still completes normally,
        /// and the editor and path stay as they were.
        /// </summary>
        async Task PerformCrop(SkiaSharp.SKRect arg)
        {
            try
            {
                var output = IFolderPath.Temporary.GetFilePath(new TempFileName()).Value;
                var time = DateTime.Now;
                await VideoEditorFeatures.Crop
                    (
                        new EditVideoOperation(lastProcessedPath, output),
                        new PredefinedRect(arg)
                    )
                    .TrackProgressIn(progressBarView)
                    .ToAsync()
                    .InvokeAsync();
                var timing = DateTime.Now - time;
                CurrentLogger.Instance.Debug($"Crop processed {timing.TotalMilliseconds:N}ms.");
                lastProcessedPath = output;
                // The editor is reinitialised from the new file's first frame, so further edits
                // are drawn over the edited video.
                ViewModel.Editor.Init(new FirstFrameBitmapUsingRetriever(lastProcessedPath).Bitmap.ToSKBitmap());
            }
            catch (Exception e)
            {
                CurrentLogger.Instance.Debug($"Crop processed failed. {e}");
            }
        }

        /// <summary>
        /// Works like PerformCrop, but every rectangle is wrapped as an IRect and all of them go to
        /// a single GrayOut call. One output file therefore carries every grayed region. An
        /// exception is likewise only logged.
        /// </summary>
        async Task PerformGrayOut(SkiaSharp.SKRect[] args)
        {
            try
            {
                var time = DateTime.Now;
                var output = IFolderPath.Temporary.GetFilePath(new TempFileName()).Value;
                await VideoEditorFeatures.GrayOut
                        (
                            new EditVideoOperation(lastProcessedPath, output),
                            args.Select(x => new PredefinedRect(x).CastTo<IRect>()).ToArray()
                        )
                        .TrackProgressIn(progressBarView)
                        .ToAsync()
                        .InvokeAsync();
                var timing = DateTime.Now - time;
                CurrentLogger.Instance.Debug($"Gray out processed {timing.TotalMilliseconds:N}ms.");
                // The input advances only after the whole gray-out has finished, just as it does
                // for a crop.
                lastProcessedPath = output;
                ViewModel.Editor.Init(new FirstFrameBitmapUsingRetriever(lastProcessedPath).Bitmap.ToSKBitmap());
            }
            catch (Exception e)
            {
                CurrentLogger.Instance.Debug($"Gray out failed. {e}");
            }
        }
    }
}
