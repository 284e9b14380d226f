/*
 * Shows an event's overview as one RecyclerView whose rows are the nodes of a tree that the view
 * model builds. The fragment shows the load state on the view and rebuilds the tree each time
 * Event changes to a non-null value. The adapter makes one kind of holder per EventSections value
 * and binds each row by the type of its node's data. Buttons made with the holders run the view
 * model's commands: faculty and moderators opens the attendees, Register opens the header's link
 * and tracks it, and a course chair's row opens that chair's profile.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Events.EventModel;
using Nornetix.Core.Presentation.Events.EventModel.EventItems.Impl;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Sponsors;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Events
{
    /// <summary>
    /// An event's overview: its header, details, course chairs, the faculty and moderators button
    /// and its location, as sections of one list.
    /// </summary>
    [NavigatableFragment(typeof(OverviewViewModel))]
    public class OverviewFragment : BaseViewModelFragment2<OverviewViewModel>, INavigationItemHost
    {
        /// <summary>
        /// Built in OnCreateView. It is the fragment's only content.
        /// </summary>
        private RecyclerView recyclerView;
        /// <summary>
        /// Set in OnCreateView. The Event binding in OnViewCreated hands it each new tree.
        /// </summary>
        private Adapter adapter;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            recyclerView = new RecyclerView(Context);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            // The adapter is assigned in the same statement that installs it, because the
            // decoration below and the bindings in OnViewCreated both go through the field.
            recyclerView.SetAdapter(adapter = new Adapter(ViewModel));
            // A course chair's row opens the chair's profile.
            adapter.AddDecoration(CourseChairViewHolder.CreateClickInteraction(node =>
            {
                var chair = node.GetData<CourseChairItem>();
                // The profile link is made from the chair's UserId and FullName.
                ViewModel.ShowProfileInfo.Execute(new ObjectLink(chair.UserId, chair.FullName));
            }));
            return recyclerView.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Each change of the Load state is shown on the view through ShowStateOf.
            Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
            // A null Event leaves the current tree in place rather than clearing the list.
            Bindings.Add(this.SetBinding(() => ViewModel.Event).WhenSourceChanges(() =>
            {
                if (ViewModel.Event != null)
                    adapter.SetTree(ViewModel.BuildTree());
            }));
        }

        /// <summary>
        /// One row per section node; a node's type is its section's.
        /// </summary>
        private class Adapter : TreeAdapter
        {
            /// <summary>
            /// Used by the button handlers, which run the view model's commands.
            /// </summary>
            private readonly OverviewViewModel model;

            public Adapter(OverviewViewModel model)
            {
                this.model = model;
            }

            /// <summary>
            /// The view type is cast to EventSections, so the tree's node types are expected to be
            /// EventSections values. A section not named here gets a plain vertical text holder
            /// with no button.
            /// </summary>
            public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
            {
                switch ((EventSections)viewType)
                {
                    case EventSections.Label:
                        return SectionHeaderViewHolder.Create(parent);
                    case EventSections.CourseChair:
                        return CourseChairViewHolder.Create(parent);
                    case EventSections.FacultyAndModerators:
                        // The faculty button is made and wired once per holder. It runs
                        // ShowAttendees with a null parameter.
                        var button = new AppCompatButton(parent.Context) { Text = parent.Context.GetString(Resource.String.event_overview_faculty) };
                        button.Click += (_, _) => model.ShowAttendees.Execute(null);
                        return new TextHolder(button);
                    case EventSections.Header:
                        var register = new AppCompatButton(parent.Context) { Text = parent.Context.GetString(Resource.String.event_overview_register) };
                        // The header starts as a vertical layout holding only Register. SetTexts
                        // later inserts the texts above it.
                        var header = new TextHolder(new LinearLayout(parent.Context) { Orientation = Orientation.Vertical }, register);
                        // Register opens the registration page outside the app and tracks the lead.
                        register.Click += (_, _) =>
                        {
                            parent.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(header.Link)));
                            model.TrackLead.Execute(header.Link);
                        };
                        return header;
                    default:
                        return new TextHolder(new LinearLayout(parent.Context) { Orientation = Orientation.Vertical });
                }
            }

            /// <summary>
            /// Binding switches on the type of node.Data, not on the view type. Data of any other
            /// type binds nothing and leaves the holder as it was created.
            /// </summary>
            public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
            {
                switch (node.Data)
                {
                    case HeaderEventItem header:
                        var texts = (TextHolder)holder;
                        texts.Link = header.RegistrationLink;
                        // Both dates show the month name and day, and the end date adds its year.
                        // A missing city is null, and SetTexts drops it.
                        texts.SetTexts(header.Title, $"{header.DateFrom:MMMM d} - {header.DateTo:MMMM d, yyyy}", header.Location?.City);
                        // Register is shown only when there is a link to open.
                        texts.Button.Visibility = string.IsNullOrEmpty(header.RegistrationLink) ? ViewStates.Gone : ViewStates.Visible;
                        break;
                    case DetailsEventItem details:
                        ((TextHolder)holder).SetTexts(details.Description);
                        break;
                    case LabelEventItem label:
                        ((SectionHeaderViewHolder)holder).SetTitle(label.Name);
                        break;
                    case CourseChairItem chair:
                        var row = (CourseChairViewHolder)holder;
                        row.Name.Text = chair.FullName;
                        row.Specialty.Text = chair.Specialty;
                        row.City.Text = chair.City;
                        break;
                    case LocationEventItem location:
                        ((TextHolder)holder).SetTexts(location.Location?.Address, location.Location?.City);
                        break;
                }
            }
        }

        /// <summary>
        /// A row of plain texts, with a button under them where the section has one.
        /// </summary>
        private class TextHolder : RecyclerView.ViewHolder
        {
            private readonly LinearLayout texts;

            public TextHolder(View view, AppCompatButton button = null) : base(view)
            {
                // This is null for a view that is not a LinearLayout. Every holder made in this
                // file passes one.
                texts = view as LinearLayout;
                Button = button;
                // The button is added at creation, so it stays the last child. SetTexts inserts
                // text at index 0 and never moves it.
                if (button != null)
                    texts.AddView(button);
            }

            public AppCompatButton Button { get; }

            /// <summary>
            /// The registration link of the header now bound. It is set on bind and read when
            /// Register is tapped.
            /// </summary>
            public string Link { get; set; }

            /// <summary>
            /// Replaces every text view and keeps the button. AppCompatButton derives from Button
            /// rather than AppCompatTextView, so the removal filter skips it. The children are
            /// copied with ToList before removal so that removing does not disturb the enumeration.
            /// Non-empty values are inserted at index 0 in reverse, which leaves them in the order
            /// given. For example, ("A", null, "C") inserts C and then A, which gives [A, C,
            /// button].
            /// </summary>
            public void SetTexts(params string[] values)
            {
                foreach (var text in texts.Children().OfType<AppCompatTextView>().ToList())
                    texts.RemoveView(text);
                foreach (var value in values.Where(x => !string.IsNullOrEmpty(x)).Reverse())
                    texts.AddView(new AppCompatTextView(texts.Context) { Text = value }, 0);
            }
        }
    }
}
