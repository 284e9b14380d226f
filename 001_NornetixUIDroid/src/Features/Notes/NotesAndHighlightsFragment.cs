/*
 * Builds the notes and highlights screen from an inflated layout and ties its controls to the view
 * model. OnCreateView finds the selector, count label, Remove all button and list; OnViewCreated,
 * which Android runs after it, creates the adapter and the bindings, so those fields are set
 * before they are read. The bindings push the model's index, count and busy state to the views,
 * while the selector's own handler writes the user's choice back. OnDestroyView detaches and
 * destroys the adapter.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Notes;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Notes
{
    /// <summary>
    /// The user's notes or highlights (the selector switches the kind), their count, Remove all,
    /// and the list of NotesAndHighlightsAdapter, paged as it scrolls, where a note's text is edited
    /// (UpdateNoteCommand).
    /// </summary>
    [NavigatableFragment(typeof(NotesAndHighlightsViewModel))]
    public class NotesAndHighlightsFragment : BaseViewModelFragment2<NotesAndHighlightsViewModel>, INavigationItemHost
    {
        private SegmentedControl selector;
        private TextView count;
        private Button removeAll;
        private RecyclerView list;
        private NotesAndHighlightsAdapter adapter;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_notes_and_highlights, container, false);
            selector = view.FindViewById<SegmentedControl>(Resource.Id.notes_type_selector);
            count = view.FindViewById<TextView>(Resource.Id.notes_count);
            removeAll = view.FindViewById<Button>(Resource.Id.notes_remove_all);
            list = view.FindViewById<RecyclerView>(Resource.Id.notes_list);
            list.SetLayoutManager(new LinearLayoutManager(Context));
            // Index 0 is the notes segment and 1 the highlights one; SelectedTypeIndex is pushed
            // to and read from the selector in these terms.
            selector.SetSegments(new[] { GetString(Resource.String.notes_notes), GetString(Resource.String.notes_highlights) });
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A note's text edited in its row is saved by the model.
            adapter = new NotesAndHighlightsAdapter(ViewModel) { UpdateNoteAction = ViewModel.UpdateNoteCommand.Execute };
            list.SetAdapter(adapter);

            Bindings.Add(this.SetBinding(() => ViewModel.SelectedTypeIndex)
                .WhenSourceChanges(() => selector.SelectedIndex = ViewModel.SelectedTypeIndex));
            Bindings.Add(this.SetBinding(() => ViewModel.NotesOrHighlightsCount)
                .WhenSourceChanges(() => count.Text = ViewModel.NotesOrHighlightsCount.ToString()));
            // Remove all is disabled while the model is busy and enabled again once it is not.
            Bindings.Add(this.SetBinding(() => ViewModel.IsBusy)
                .WhenSourceChanges(() => removeAll.Enabled = !ViewModel.IsBusy));
            Bindings.Add(removeAll.SetCommandEx(ViewModel.RemoveAllCommand));

            // Subscribed after the first push of the index, so only the user's choice writes back.
            selector.CheckedChange += (sender, e) =>
            {
                // A negative SelectedIndex is not written back, so the model keeps the kind it
                // had.
                if (selector.SelectedIndex >= 0)
                    ViewModel.SelectedTypeIndex = selector.SelectedIndex;
            };
        }

        public override void OnDestroyView()
        {
            // The list lets go of the adapter before the adapter is destroyed; adapter is null
            // only if OnViewCreated never ran.
            list.SetAdapter(null);
            adapter?.Destroy();
            base.OnDestroyView();
        }
    }
}
