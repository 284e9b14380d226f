/*
 * Backs an image editing screen. The constructor builds the editor and a feature collection for
 * cropping, graying out and rotating, exposes the collection's buttons and mirrors its busy state
 * into isBusy. The features publish edited bitmaps on Result. When Initialize gets parameters
 * flagged as present, it forwards each result to the caller's own Result subject and loads the
 * supplied image into the editor. Without that flag the editor is not loaded, and results stay
 * within this model.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.ImageEditorFeatures;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Skia.Drawables;
using SkiaSharp;
using Resources = Nornetix.Core.Infrastructure.Resources;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class ImageEditorViewModel: ReactiveViewModel, IHasInitializer<ImageEditorViewModel.Parameters>, ITitleProvider, ILoadable, ITrackable
{
    /// <summary>
    /// Starts false and gives new IsBusy subscribers the latest flag immediately.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new(false);

    public Subject<SKBitmap> Result { get; } = new();
    public DemoDrawable DemoDrawable { get; } = new DemoDrawable();

    public ImageEditorViewModel()
    {
        Editor = new ImageEditor(Subscriptions);
        var featureCollection = new ImageEditorFeatureCollection(Editor, Result, Subscriptions,
            new CropFeature(), new GrayOutFeature(), new RotateFeature(Editor));
        featureCollection.IsBusy.AssignTo(isBusy).InScopeOf(Subscriptions);
        Buttons = featureCollection.Buttons;
    }

    public ButtonViewModelCollection Buttons { get; }
    public ImageEditor Editor { get; }

    public void Initialize(Parameters parameters)
    {
        // When HasParameters is false, nothing is forwarded and Editor.Init is never called.
        if (parameters.HasParameters)
        {
            // Result is a plain Subject, so only bitmaps emitted after this subscription reach the
            // caller.
            Result.Subscribe(x =>
            {
                parameters.Result.OnNext(x);
            }).InScopeOf(Subscriptions);
            Editor.Init(parameters.Image);
        }
    }

    public void Initialize(object parameters)
    {
        Initialize((Parameters)parameters);
    }

    public string Title => "Edit Image";
    public IObservable<bool> IsBusy => isBusy;

    public Screen GetScreenInfo()
    {
        return new Screen(Resources.Analytics.ImageEditor);
    }

    /// <summary>
    /// The caller keeps this instance and receives the edited bitmap through its Result subject.
    /// </summary>
    public class Parameters : IPassByReference
    {
        public bool HasParameters { get; set; }
        public SKBitmap Image { get; set; }
        public Subject<SKBitmap> Result { get; } = new();
    }
}
