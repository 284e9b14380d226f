/*
 * Builds an event agenda screen in code and shows one day's sessions as a flat list of text rows.
 * A change of the view model's day index, or of its day collection, reruns ShowDay. ShowDay picks
 * the day at that index, writes its date and replaces the adapter's rows with those built by
 * RowsOf. Speaker and attachment rows carry an action that runs the day's matching command, and a
 * tap runs it. The previous and next buttons only call the view model; the new day reaches the
 * screen through the DayIndex binding.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Presentation.Events;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Events;

/// <summary>
/// An event's agenda, one day at a time: the day's date between the previous and next day
/// buttons, then the day's sessions with their timeslots, speakers, cases, documents and links;
/// a tap on a speaker, case, document or link opens it.
/// </summary>
[NavigatableFragment(typeof(AgendaViewModel))]
public class AgendaFragment : BaseViewModelFragment2<AgendaViewModel>, INavigationItemHost
{
    private TextView date;
    private ListView list;
    private RowsAdapter adapter;

    public NavigationItem NavigationItem { get; } = new NavigationItem();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

        var bar = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
        var previous = new AppCompatButton(Context) { Text = GetString(Resource.String.event_agenda_previous_day) };
        previous.Click += (_, _) => ViewModel.PrevDay();
        bar.AddView(previous);
        bar.AddView(date = new AppCompatTextView(Context), new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1));
        var next = new AppCompatButton(Context) { Text = GetString(Resource.String.event_agenda_next_day) };
        next.Click += (_, _) => ViewModel.NextDay();
        bar.AddView(next);
        root.AddView(bar, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

        list = new ListView(Context) { Adapter = adapter = new RowsAdapter() };
        // Open is null for session and timeslot rows, and ?.Invoke makes taps on those rows do
        // nothing.
        list.ItemClick += (_, args) => adapter[args.Position].Open?.Invoke();
        root.AddView(list, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        return root;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
        // Both the index and the day list are watched. An index set before the days arrive would
        // otherwise show nothing until the index changed again.
        Bindings.Add(this.SetBinding(() => ViewModel.DayIndex).WhenSourceChanges(ShowDay));
        ((INotifyCollectionChanged)ViewModel.Days).CollectionChanged += DaysChanged;
    }

    /// <summary>
    /// The subscription on Days keeps this fragment reachable and would run ShowDay on views that
    /// are gone, so it ends with the view.
    /// </summary>
    public override void OnDestroyView()
    {
        ((INotifyCollectionChanged)ViewModel.Days).CollectionChanged -= DaysChanged;
        base.OnDestroyView();
    }

    private void DaysChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowDay();

    private void ShowDay()
    {
        var index = ViewModel.DayIndex;
        // An index outside Days, such as -1 or any index while Days is empty, gives no day: the
        // date is cleared and the list emptied.
        var day = index >= 0 && index < ViewModel.Days.Count ? ViewModel.Days[index] : null;
        date.Text = day?.FormattedDate;
        adapter.SetRows(day != null ? RowsOf(day) : new List<Row>());
    }

    /// <summary>
    /// The day's rows in order: each session, then its own attachments, then each timeslot with
    /// its speakers and attachments.
    /// </summary>
    private static List<Row> RowsOf(Day day)
    {
        var rows = new List<Row>();
        foreach (var session in day.Sessions)
        {
            // Times returns an empty string when there is no start time, and Trim then drops the
            // leading space. Example: where the formatter gives 9:00 and 10:00, a session named
            // Keynote shows "9:00 - 10:00 Keynote"; with no times it shows "Keynote".
            rows.Add(new Row($"{Times(day, session.StartTime, session.EndTime)} {session.Name}".Trim(), session.Location));
            AddAttachments(rows, day, session.Attachments);
            foreach (var timeslot in session.Timeslots)
            {
                rows.Add(new Row($"{Times(day, timeslot.StartTime, timeslot.EndTime)} {timeslot.Label}".Trim(), timeslot.Location));
                foreach (var speaker in day.GetTimeslotSpeakers(timeslot))
                {
                    // Each speaker gets its own link, which the row's action hands to
                    // ShowUserInfo. The loop variable is fresh on each pass, so every row opens
                    // its own speaker.
                    var link = new ObjectLink(speaker.Id, speaker.GetNameWithTitle());
                    rows.Add(new Row(link.Title, speaker.Specialty, () => day.ShowUserInfo.Execute(link)));
                }

                AddAttachments(rows, day, timeslot.Attachments);
            }
        }

        return rows;
    }

    private static void AddAttachments(List<Row> rows, Day day, Attachments attachments)
    {
        // A session or timeslot with null Attachments adds no rows. Cases, Documents and Links are
        // then read without null checks.
        if (attachments == null)
            return;
        foreach (var item in attachments.Cases)
            rows.Add(new Row(item.Title, null, () => day.ShowCase.Execute(item)));
        foreach (var item in attachments.Documents)
            rows.Add(new Row(item.Name, null, () => day.ShowDocument.Execute(item)));
        foreach (var item in attachments.Links)
            rows.Add(new Row(item.Title, item.Url, () => day.OpenLink.Execute(item)));
    }

    /// <summary>
    /// Without a start nothing is shown, even if there is an end; with only a start, just that one
    /// time.
    /// </summary>
    private static string Times(Day day, System.TimeSpan? start, System.TimeSpan? end) =>
        start.HasValue
            ? end.HasValue ? $"{day.TimeFormatter.Format(start.Value)} - {day.TimeFormatter.Format(end.Value)}" : day.TimeFormatter.Format(start.Value)
            : string.Empty;

    private class Row
    {
        public Row(string title, string detail, System.Action open = null)
        {
            Title = title;
            Detail = detail;
            Open = open;
        }

        public string Title { get; }

        public string Detail { get; }

        public System.Action Open { get; }
    }

    private class RowsAdapter : BaseAdapter
    {
        private List<Row> rows = new List<Row>();

        /// <summary>
        /// Clicks read rows through this indexer, since GetItem returns null.
        /// </summary>
        public Row this[int position] => rows[position];

        public void SetRows(List<Row> value)
        {
            // The given list replaces the old one as is; ShowDay builds a fresh list each time.
            rows = value;
            NotifyDataSetChanged();
        }

        public override int Count => rows.Count;

        public override Java.Lang.Object GetItem(int position) => null;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var row = rows[position];
            // Every row is a plain TextView, so any recycled view can be reused. The detail, when
            // present, goes on a second line under the title.
            var view = convertView as TextView ?? new TextView(parent.Context);
            view.Text = string.IsNullOrEmpty(row.Detail) ? row.Title : $"{row.Title}\n{row.Detail}";
            return view;
        }
    }
}
