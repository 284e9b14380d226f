/*
 * Builds the editor's button bar from a list of features, tagging every button with the editor
 * operation during which it should be visible. Each feature contributes a title button tagged
 * None, which enters that feature. It also contributes Cancel, an optional Undo, its own actions
 * and Apply, all tagged with the feature's operation. A final Done button is tagged None. On each
 * editor.State value, only the buttons tagged with that state are shown, and IsBusy is true while
 * Done computes the final bitmap.
 */
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using SkiaSharp;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.ImageEditorFeatures
{
    public class ImageEditorFeatureCollection : ILoadable
    {
        private readonly CompositeEnumerable<Record> all;

        private readonly BehaviorSubject<bool> isBusy = new BehaviorSubject<bool>(false);
        public ImageEditorFeatureCollection(
            ImageEditor editor, 
            Subject<SKBitmap> result,    
            CompositeDisposable subscriptions, 
            params IImageEditorFeature[] features)
        {
            all = new CompositeEnumerable<Record>();

            foreach (var imageEditorFeature in features)
            {
                // Tagged None so that it appears in the idle state; pressing it asks the editor to
                // perform this feature's operation.
                Record record = new Record(
                    ImageEditor.Operation.None,
                    new TextButtonViewModel(imageEditorFeature.Title, () => editor.Perform(imageEditorFeature.Operation)),
                    ButtonStyle.Primary);

                all.Add(record);

                all.Add(new Record(
                    imageEditorFeature.Operation,
                    new TextButtonViewModel("Cancel", editor.Cancel),
                    ButtonStyle.DangerousV2));

                if (imageEditorFeature.CanUndo)
                {
                    all.Add(new Record(
                        imageEditorFeature.Operation,
                        new TextButtonViewModel("Undo", editor.Undo),
                        ButtonStyle.Primary));
                }

                // Feature actions sit between Undo and Apply, so in the Rotate state the order is
                // Cancel, Left, Right, Apply.
                foreach (var action in imageEditorFeature.Actions)
                {
                    all.Add(new Record(imageEditorFeature.Operation, action, ButtonStyle.Primary));
                }

                all.Add(new Record(
                    imageEditorFeature.Operation,
                    new TextButtonViewModel("Apply", editor.ApplyChanges),
                    ButtonStyle.PrimaryGreen));
            }

            all.Add(new Record(
                ImageEditor.Operation.None, 
                new TextButtonViewModel(
                    "Done", 
                    async () => 
                    {
                        isBusy.OnNext(true);
                        // editor.Result runs on the thread pool, so the bitmap is produced off the
                        // calling thread before the subject receives it.
                        SKBitmap bitmap = await Task.Run(() => editor.Result()); 
                        result.OnNext(bitmap);
                        isBusy.OnNext(false); 
                    }), 
                ButtonStyle.PrimaryGreen));

            // Every button is registered once up front, in the order added; state changes only
            // choose which of them to show.
            Buttons = new ButtonViewModelCollection(all.Select(x => (x.Button, x.Style)).ToArray());

            editor.State.Subscribe(state =>
            {
                ButtonViewModelCollection collection = Buttons;
                // For the None state, this selects every feature's title button plus Done.
                IButtonViewModel[] buttons = all.Where(x => x.Operation == state).Select(x => x.Button).ToArray();

                collection.Show(buttons);
            }).InScopeOf(subscriptions);
        }

        public ButtonViewModelCollection Buttons { get; }

        public IObservable<bool> IsBusy => isBusy;

        private record Record(ImageEditor.Operation Operation, TextButtonViewModel Button, ButtonStyle Style);
    }
}
