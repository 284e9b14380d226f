/*
 * Builds an image editor from a crop layer and an edit-and-move layer, switched by the State
 * subject. Crop shows only the cropper; every other operation shows only the main canvas and
 * forwards a mapped operation to it. Both layers are loaded with the same bitmap, and ApplyChanges
 * feeds the visible layer's result into both so they stay in step. Init, Perform, Cancel, Undo and
 * ApplyChanges push Invalidate after changing state.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.Crop;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Skia.Drawables;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl;

public class ImageEditor : CompositeDrawable 
{
    public enum Operation
    {
        None,
        Crop,
        Transform,
        GrayOut,
        DrawLine,
        Rotate
    }
    
    /// <summary>
    /// Being a BehaviorSubject, it delivers None to the constructor's subscriptions at once, so the
    /// editor starts with the cropper hidden and the main canvas visible.
    /// </summary>
    public BehaviorSubject<Operation> State { get; } = new(Operation.None);

    private readonly ImageCropper cropperCanvas;
    private readonly EditAndMoveImage mainCanvas;

    public ImageEditor(CompositeDisposable subscriptions) : base(subscriptions)
    {
        cropperCanvas = new ImageCropper(subscriptions);
        mainCanvas = new EditAndMoveImage(subscriptions);
        
        State.Select(x => x == Operation.Crop)
            .Subscribe(isCropVisible =>
            {
                cropperCanvas.IsVisible = isCropVisible;
            }).InScopeOf(subscriptions);
        
        State.Select(x => x != Operation.Crop)
            .Subscribe(isEditAndMoveVisible =>
            {
                mainCanvas.IsVisible = isEditAndMoveVisible;
            }).InScopeOf(subscriptions);

        // Crop maps to Undefined, which is not forwarded, so the hidden main canvas keeps its
        // previous operation. GrayOut is carried out as DrawBox.
        State.Select(x => x switch
            {
                ImageEditor.Operation.None => EditAndMoveImage.Operation.None,
                ImageEditor.Operation.Transform => EditAndMoveImage.Operation.Transform,
                ImageEditor.Operation.GrayOut => EditAndMoveImage.Operation.DrawBox,
                ImageEditor.Operation.DrawLine => EditAndMoveImage.Operation.DrawLine,
                ImageEditor.Operation.Rotate => EditAndMoveImage.Operation.Rotate,
                _ => EditAndMoveImage.Operation.Undefined
            })
            .Subscribe(op =>
            {
                if (op != EditAndMoveImage.Operation.Undefined)
                {
                    mainCanvas.CurrentOperation.OnNext(op);
                }
            }).InScopeOf(subscriptions);
        
        Children.Add(cropperCanvas);
        Children.Add(mainCanvas);
        
    }

    public void Init(SKBitmap bitmap)
    {
        mainCanvas.Set(bitmap);
        cropperCanvas.Set(bitmap);

        Invalidate.OnNext();
    }

    public void Perform(Operation operation)
    {
        State.OnNext(operation);
        Invalidate.OnNext();
    }

    public void Cancel()
    {
        State.OnNext(Operation.None);
        mainCanvas.Reset();
        cropperCanvas.Reset();

        Invalidate.OnNext();
    }
    
    /// <summary>
    /// Undo goes to whichever layer is visible, and visibility follows State.
    /// </summary>
    public void Undo()
    {
        if (mainCanvas.IsVisible)
        {
            mainCanvas.Undo();
        }
        else
        {
            cropperCanvas.Undo();
        }

        Invalidate.OnNext();
    }

    public void RotateClockwise()
    {
        mainCanvas.Rotate(true);
    }
    
    public void RotateCounterClockwise()
    {
        mainCanvas.Rotate(false);
    }

    public void ApplyChanges()
    {
        // In crop mode, the cropped bitmap becomes the main image and the cropper receives a copy
        // of the main canvas's edited bitmap. Otherwise, a single copy of the edited bitmap is
        // passed to both layers.
        if (cropperCanvas.IsVisible)
        {
            mainCanvas.Set(cropperCanvas.CroppedBitmap);
            cropperCanvas.Set(mainCanvas.EditedBitmap.Copy());
        }
        else
        {
            var result = mainCanvas.EditedBitmap.Copy();
            cropperCanvas.Set(result);
            mainCanvas.Set(result);
        }
        
        State.OnNext(Operation.None);
        Invalidate.OnNext();
    }

    public SKBitmap Result()
    {
        // The edited bitmap is returned without copying.
        return mainCanvas.EditedBitmap; 
    }
}
