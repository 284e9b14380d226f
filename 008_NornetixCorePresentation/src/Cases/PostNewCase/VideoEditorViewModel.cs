/*
 * Screen model for editing a video. It builds a VideoEditor, connects crop and gray-out features
 * to it, and shows their buttons. When the editor reports that an operation is done, the model
 * calls the Crop or GrayOut delegate that was set on it, with rectangles taken from the editor
 * canvases, and the busy flag is passed in while the call runs. Initialize takes the source video
 * path and forwards every processed path back to the caller through the parameters' Result
 * subject.
 */
using System.Reactive;
using System.Reactive.Subjects;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.VideoEditorControl;
using Nornetix.Core.Presentation.Cases.PostNewCase.VideoEditorControl.Features;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;
using Nornetix.Core.Presentation.Skia.Math;
using Nornetix.CrossCutting.Logging;
using SkiaSharp;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class VideoEditorViewModel : ReactiveViewModel, ILoadable, ITitleProvider, IHasInitializer<VideoEditorViewModel.Parameters>, ITrackable
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private readonly BehaviorSubject<bool> isBusy = new(false);

    /// <summary>
    /// Passed by reference, so the caller keeps the same Result subject and receives the processed
    /// paths on it.
    /// </summary>
    public class Parameters : IPassByReference
    {
        public bool HasParameters { get; set; }
        public string? VideoPath { get; set; }
        public Subject<string> Result { get; } = new();
    }

    public Subject<Unit> Result { get; } = new();
    public Subject<string> ProcessedVideoPath { get; } = new();

    public VideoEditorViewModel()
    {
        Editor = new VideoEditor(Subscriptions);
        Editor.Done
            .InScopeOf(Subscriptions)
            .Subscribe(OnDone);

        // Result is given to the features so they can signal on it; buttons come only from the two
        // features listed here.
        var features = new VideoEditorFeatureCollection(Result, Editor, Subscriptions,
            new CropFeature(),
            new GrayOutFeature());

        Buttons = features.Buttons;
    }

    public ButtonViewModelCollection Buttons { get; }
    public VideoEditor Editor { get; }

    public string? OriginVideoPath { get; private set; }

    /// <summary>
    /// Both delegates default to doing nothing, so finishing an operation has no effect until they
    /// are replaced.
    /// </summary>
    public Func<SKRect, Task> Crop { get; set; } = _ => Task.CompletedTask;
    public Func<SKRect[], Task> GrayOut { get; set; } = _ => Task.CompletedTask;

    private void OnDone(VideoEditor.Operation operation)
    {
        switch (operation)
        {
            case VideoEditor.Operation.Crop:
                // Reads the cropping rectangle at the moment Done fires, not at the moment the
                // operation was started.
                IAsyncMethod.Create(ct => Crop(Editor.CropperCanvas.CroppingRect.Rect)).ShowLoader(isBusy).InvokeAsync();
                break;
            case VideoEditor.Operation.GrayOut:
                // Each drawn shape that has a frame is turned into a rectangle in the coordinate
                // system of the main bitmap's image frame, so GrayOut receives bitmap-relative
                // areas instead of canvas ones.
                IAsyncMethod.Create(ct =>
                    {
                        logger.DebugOnly(() => $"GrayOut: {Editor.MainCanvas.MainBitmap.ImageFrame.ToFormattedString()}");
                        return GrayOut(Editor.MainCanvas.Draws
                            .OfType<IWithFrame>()
                            .Select(x => new ParentCoordinateSystemRect(new PredefinedRect(x.Frame), Editor.MainCanvas.MainBitmap.ImageFrame).Rect)
                            .ToArray());
                    })
                    .ShowLoader(isBusy)
                    .InvokeAsync();
                break;
        }
    }

    public IObservable<bool> IsBusy => isBusy;

    public void Initialize(Parameters parameters)
    {
        // Without parameters, OriginVideoPath stays null and processed paths are not forwarded
        // anywhere.
        if (parameters.HasParameters)
        {
            OriginVideoPath = parameters.VideoPath;
            ProcessedVideoPath
                .Subscribe(x =>
                {
                    parameters.Result.OnNext(x);
                })
                .InScopeOf(Subscriptions);
        }
    }

    public void Initialize(object parameters)
    {
        // Any object that is not a Parameters instance makes the cast throw InvalidCastException.
        Initialize((Parameters)parameters);
    }

    public string Title => "Edit Video";
    public Screen GetScreenInfo()
    {
        return new Screen(Nornetix.Core.Infrastructure.Resources.Analytics.VideoEditor);
    }
}
