using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic.Tickets;
using Nornetix.Core.Presentation;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Adapters.PASS;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Groups
{
    /// <summary>
    /// The group member's to-do list: the evaluation requests waiting for the member, in the order
    /// the selector picks (date, sender, drafts first); a tap opens the request.
    /// </summary>
    [NavigatableFragment(typeof(TodoListExViewModel))]
    public class TodoListExFragment : BaseViewModelFragment2<TodoListExViewModel>, INavigationItemHost
    {
        private ListView list;
        private SegmentedControl sortSelector;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_todo_list, container, false);

            NavigationItem.Title = ViewModel.Title;

            sortSelector = view.FindViewById<SegmentedControl>(Resource.Id.todo_sort_selector);
            sortSelector.SetSegments(new[]
            {
                GetString(Resource.String.todo_sort_date),
                GetString(Resource.String.todo_sort_sender),
                GetString(Resource.String.todo_sort_drafts),
            });
            // Set before the handler is attached, so restoring the saved mode does not write it
            // back to the view model.
            sortSelector.SelectedIndex = (int)ViewModel.SortMode;
            sortSelector.CheckedChange += SortSelector_CheckedChange;

            list = view.FindViewById<ListView>(Resource.Id.todo_list);
            list.Adapter = new DynamicCollectionAdapter<Ticket, TicketViewHolder>(ViewModel.Tickets, Resource.Layout.item_ticket);
            list.ItemClick += List_ItemClick;

            var content = view.FindViewById(Resource.Id.todo_content);
            Bindings.Add(this.SetBinding(() => ViewModel.LoadTickets.State)
                             .WhenSourceChanges(() => content.ShowStateOf(ViewModel.LoadTickets)));

            return view;
        }

        public override void OnDestroyView()
        {
            // Both handlers are removed with the view, which is where they were added.
            list.ItemClick -= List_ItemClick;
            sortSelector.CheckedChange -= SortSelector_CheckedChange;
            base.OnDestroyView();
        }

        private void SortSelector_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // A negative index, as when no segment is checked, leaves the sort mode unchanged.
            if (sortSelector.SelectedIndex >= 0)
            {
                ViewModel.SortMode = (TicketSortMode)sortSelector.SelectedIndex;
            }
        }

        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The position indexes the same Tickets collection the adapter shows, so it matches
            // the tapped row as long as the two are in step.
            ViewModel.OpenTicket(ViewModel.Tickets[e.Position]);
        }
    }
}
