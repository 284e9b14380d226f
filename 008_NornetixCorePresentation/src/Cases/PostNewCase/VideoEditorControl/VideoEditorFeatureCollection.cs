/*
 * Turns a list of video editor features into one flat set of buttons, each tagged with the editor
 * state under which it appears. In state None the bar shows each feature's start button plus Done.
 * While a feature's operation runs, it shows Cancel, Undo when allowed, the feature's own actions
 * and Apply. Every change of editor.State shows exactly the buttons whose tag equals the new
 * state.
 */
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Extensions;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.VideoEditorControl
{
    /// <summary>
    /// Builds the context buttons for every video editor feature and shows only those whose
    /// operation matches the editor's current state; Done ends the editing through result.
    /// </summary>
    public class VideoEditorFeatureCollection
    {
        private readonly CompositeEnumerable<Record> all;

        public VideoEditorFeatureCollection(
            Subject<Unit> result,
            VideoEditor editor,
            CompositeDisposable subscriptions,
            params IVideoEditorFeature[] features)
        {
            all = new CompositeEnumerable<Record>();

            // For features A and B the list holds A's start, Cancel, Undo, actions and Apply, then
            // the same for B, and Done last. Only the start buttons and Done carry None.
            foreach (var videoEditorFeature in features)
            {
                all.Add(new Record(
                    VideoEditor.Operation.None,
                    new TextButtonViewModel(videoEditorFeature.Title, () => editor.Perform(videoEditorFeature.Operation)),
                    ButtonStyle.Primary));

                all.Add(new Record(
                    videoEditorFeature.Operation,
                    new TextButtonViewModel("Cancel", editor.Cancel),
                    ButtonStyle.DangerousV2));

                if (videoEditorFeature.CanUndo)
                {
                    all.Add(new Record(
                        videoEditorFeature.Operation,
                        new TextButtonViewModel("Undo", editor.Undo),
                        ButtonStyle.Primary));
                }

                foreach (var action in videoEditorFeature.Actions)
                {
                    all.Add(new Record(videoEditorFeature.Operation, action, ButtonStyle.Primary));
                }

                all.Add(new Record(
                    videoEditorFeature.Operation,
                    new TextButtonViewModel("Apply", editor.ApplyChanges),
                    ButtonStyle.PrimaryGreen));
            }

            all.Add(new Record(
                VideoEditor.Operation.None,
                new TextButtonViewModel("Done", () => result.OnNext(Unit.Default)),
                ButtonStyle.PrimaryGreen));

            // The collection is built once with every button and its style. Afterwards only the
            // visible subset changes.
            Buttons = new ButtonViewModelCollection(all.Select(x => (x.Button, x.Style)).ToArray());

            editor.State.Subscribe(state =>
            {
                // Selection keeps insertion order, so in state None the shown set is each
                // feature's start button followed by Done.
                IButtonViewModel[] buttons = all.Where(x => x.Operation == state).Select(x => x.Button).ToArray();

                Buttons.Show(buttons);
            }).InScopeOf(subscriptions);
        }

        public ButtonViewModelCollection Buttons { get; }

        /// <summary>
        /// Operation is the editor state under which Button is shown; Style is the look it was
        /// registered with.
        /// </summary>
        private record Record(VideoEditor.Operation Operation, TextButtonViewModel Button, ButtonStyle Style);
    }
}
