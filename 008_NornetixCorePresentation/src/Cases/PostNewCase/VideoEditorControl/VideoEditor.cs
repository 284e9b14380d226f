/*
 * Composes a crop canvas and an edit-and-move canvas over the same bitmap and switches between
 * them through the State subject. Callers load a bitmap with Init and pick a tool with Perform.
 * They then end with ApplyChanges, which reports the current operation on Done, or with Cancel,
 * which resets both canvases. Result reads the edited bitmap from the main canvas. Init, Perform,
 * Cancel and Undo signal Invalidate after changing state.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.Crop;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Skia.Drawables;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.VideoEditorControl
{
    public class VideoEditor : CompositeDrawable
    {
        public enum Operation
        {
            None,
            Crop,
            GrayOut
        }

        public ImageCropper CropperCanvas { get; }
        public EditAndMoveImage MainCanvas { get; }

        #region Observables
        /// <summary>
        /// A BehaviorSubject replays its value to new subscribers, so the constructor's
        /// subscriptions run at once with None: cropper hidden, main canvas shown.
        /// </summary>
        public BehaviorSubject<Operation> State { get; } = new BehaviorSubject<Operation>(Operation.None);
        public Subject<Operation> Done { get; } = new Subject<Operation>();
        #endregion // Observables

        public VideoEditor(CompositeDisposable subscriptions) : base(subscriptions)
        {
            CropperCanvas = new ImageCropper(subscriptions);
            MainCanvas = new EditAndMoveImage(subscriptions);

            State
                .Select(x => x == Operation.Crop)
                .Subscribe(isCropVisible => CropperCanvas.IsVisible = isCropVisible)
                .InScopeOf(subscriptions);

            // Negation of the one above, so exactly one of the two canvases is visible for any
            // state.
            State
                .Select(x => x != Operation.Crop)
                .Subscribe(isEditAndMoveVisible => MainCanvas.IsVisible = isEditAndMoveVisible)
                .InScopeOf(subscriptions);

            State.Select(x =>
                {
                    return x switch
                    {
                        Operation.None => EditAndMoveImage.Operation.None,
                        Operation.GrayOut => EditAndMoveImage.Operation.DrawBox,
                        _ => EditAndMoveImage.Operation.Undefined,
                    };
                })
                .Subscribe(op =>
                {
                    // Crop maps to Undefined and is skipped, so the main canvas keeps whatever
                    // operation it had.
                    if (op != EditAndMoveImage.Operation.Undefined)
                    {
                        MainCanvas.CurrentOperation.OnNext(op);
                    }
                })
                .InScopeOf(subscriptions);

            Children.Add(CropperCanvas);
            Children.Add(MainCanvas);
        }

        public void Init(SKBitmap bitmap)
        {
            // Resetting to None first shows the main canvas and sets its operation to None before
            // the new bitmap is loaded.
            State.OnNext(Operation.None);
            MainCanvas.Set(bitmap);
            CropperCanvas.Set(bitmap);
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
            MainCanvas.Reset();
            CropperCanvas.Reset();
            Invalidate.OnNext();
        }

        public void Undo()
        {
            // MainCanvas is hidden only while State is Crop, so undo reaches the cropper in that
            // state alone.
            if (MainCanvas.IsVisible)
            {
                MainCanvas.Undo();
            }
            else
            {
                CropperCanvas.Undo();
            }

            Invalidate.OnNext();
        }

        public void ApplyChanges()
        {
            // Only reports the current operation; state and bitmaps are left unchanged.
            Done.OnNext(State.Value);
        }

        public SKBitmap? Result()
        {
            // Read from the main canvas only; may be null.
            return MainCanvas.EditedBitmap;
        }
    }
}
