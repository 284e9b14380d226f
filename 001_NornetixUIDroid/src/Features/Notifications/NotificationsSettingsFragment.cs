/*
 * Shows the notification settings as a tree whose nodes are either a source title or a
 * NotificationChannelInfo. The adapter is made in OnCreateView with three callbacks wired to the
 * view model's commands: switch changes, subscribing, and the daily time. After the view is
 * created, the load state drives the loading display, and IsLoaded hands the view model's tree to
 * the adapter. Both of these run on the UI thread through the activity. Click and editor handlers
 * are attached once per holder and find their channel from the holder's position at the moment of
 * the event, so a recycled row always acts on the channel it currently shows.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic.NotificationSystem.Enums;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Presentation.Notifications.NotificationsSettings;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Notifications
{
    /// <summary>
    /// The notifications' settings: each source with its channels (the channel rows' holders by
    /// channel kind), a channel's switch turning it on or off.
    /// </summary>
    [NavigatableFragment(typeof(NotificationsSettingsViewModel))]
    public class NotificationsSettingsFragment : BaseViewModelFragment2<NotificationsSettingsViewModel>, INavigationItemHost
    {
        private RecyclerView recyclerView;
        private Adapter adapter;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            recyclerView = new RecyclerView(container.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };
            recyclerView.SetLayoutManager(new LinearLayoutManager(container.Context));
            // Each command's Execute is passed as an action; every callback receives the channel
            // object after the adapter has already changed it in place.
            adapter = new Adapter
            {
                OnSwitch = ViewModel.ChangeSubscribeState.Execute,
                OnSubscribe = ViewModel.SubsribeUserToChannel.Execute,
                OnDailyTime = ViewModel.UpdateStudyplanDailyTime.Execute,
            };
            recyclerView.SetAdapter(adapter);
            return recyclerView.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Both handlers post to the UI thread because the source may change off it; Activity?.
            // skips the update when the fragment has no activity.
            Bindings.Add(
                this.SetBinding(() => ViewModel.Load.State)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(() => View.ShowStateOf(ViewModel.Load))),
                this.SetBinding(() => ViewModel.IsLoaded)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(() => adapter.SetTree(ViewModel.Tree))));
        }

        /// <summary>
        /// Sources are headers; a channel row is made by its kind's holder, the kinds with no holder
        /// of their own by the pass channels' one (all share item_notifications_settings).
        /// </summary>
        private class Adapter : TreeAdapter
        {
            /// <summary>
            /// Invoked after the channel's Enabled has been set from the switch.
            /// </summary>
            public Action<NotificationChannelInfo> OnSwitch { get; set; }

            /// <summary>
            /// Invoked before SubscribeIsActive is set to true on the channel.
            /// </summary>
            public Action<NotificationChannelInfo> OnSubscribe { get; set; }

            /// <summary>
            /// Invoked only after a parsed time has replaced the channel's sending times.
            /// </summary>
            public Action<NotificationChannelInfo> OnDailyTime { get; set; }

            public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
            {
                // The view type is compared against both the node-type enum and channel ids. Any
                // channel without its own case, including the study plan's daily channel, gets the
                // pass channels' holder.
                switch (viewType)
                {
                    case (int)NotificationSettingTreeNodeType.NotificationSource:
                        return new SourceViewHolder(new TextView(parent.Context));
                    case (int)NotificationChannel.MessagingSystemNotifications:
                        return Channel(MessagingSystemNotificationsViewHolder.Create(parent), x => x.EnableNotificationChannel);
                    case (int)NotificationChannel.CaseVoteNotifications:
                        return Channel(CaseVoteNotificationsViewHolder.Create(parent), x => x.EnableNotificationChannel);
                    case (int)NotificationChannel.EventPublishVoteNotifications:
                        return Channel(EventPublishVoteNotificationsViewHolder.Create(parent), x => x.EnableNotificationChannel);
                    default:
                        return Channel(PassNotificationsViewHolder.Create(parent), x => x.EnableNotificationChannel);
                }
            }

            /// <summary>
            /// Wires a channel holder once, when it is created; no handler captures a channel, so
            /// each one looks it up by position when it fires.
            /// </summary>
            private T Channel<T>(T holder, Func<T, SwitchCompat> toggle) where T : RecyclerView.ViewHolder
            {
                toggle(holder).Click += (_, _) =>
                {
                    // NoPosition means the holder is not bound to a tree node right now, so the
                    // tap is ignored.
                    if (holder.BindingAdapterPosition == RecyclerView.NoPosition)
                    {
                        return;
                    }
                    var channel = Content(Tree.GetNode(holder.BindingAdapterPosition)).GetData<NotificationChannelInfo>();
                    // The channel object is changed in place before the callback, so a later
                    // rebind shows the new switch state from channel.Enabled.
                    channel.Enabled = toggle(holder).Checked;
                    OnSwitch?.Invoke(channel);
                };
                // A channel not subscribed to offers Subscribe; the study plan's daily reminder its time.
                var subscribe = holder.ItemView.FindViewById<Button>(Resource.Id.subscribe);
                subscribe.Click += (_, _) =>
                {
                    var channel = ChannelAt(holder);
                    if (channel == null)
                    {
                        return;
                    }
                    OnSubscribe?.Invoke(channel);
                    // Setting the flag keeps the button hidden on later rebinds; it is also hidden
                    // at once, without waiting for one.
                    channel.SubscribeIsActive = true;
                    subscribe.Visibility = ViewStates.Gone;
                };
                var time = holder.ItemView.FindViewById<EditText>(Resource.Id.daily_time);
                // Fires on the keyboard's editor action. For example "07:30" parses to 7 h 30 min
                // and is saved, while text that does not parse leaves the channel untouched and
                // sends nothing.
                time.EditorAction += (_, e) =>
                {
                    if (ChannelAt(holder) is { } channel && TimeSpan.TryParse(time.Text, out var sendingTime))
                    {
                        // Replaces the whole list of sending times with a single time.
                        channel.NotificationAutoSendingTimes = new[] { sendingTime };
                        OnDailyTime?.Invoke(channel);
                    }
                };
                return holder;
            }

            /// <summary>
            /// Every node carries an ITreeNode whose NodeContent holds either the source's title
            /// string or a NotificationChannelInfo.
            /// </summary>
            private static ITreeNodeContent Content(Node node) => node.GetData<ITreeNode>().NodeContent;

            /// <summary>
            /// Returns null while the holder has no position, which the subscribe and time handlers
            /// take as a signal to do nothing.
            /// </summary>
            private NotificationChannelInfo ChannelAt(RecyclerView.ViewHolder holder) => holder.BindingAdapterPosition == RecyclerView.NoPosition
                ? null
                : Content(Tree.GetNode(holder.BindingAdapterPosition)).GetData<NotificationChannelInfo>();

            public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
            {
                switch (holder)
                {
                    case SourceViewHolder source:
                        source.Title.Text = Content(node).GetData<string>();
                        break;
                    default:
                        // In this branch the node's content is read as a channel, so it runs for
                        // every holder that is not a source header.
                        var channel = Content(node).GetData<NotificationChannelInfo>();
                        var (name, toggle) = holder switch
                        {
                            MessagingSystemNotificationsViewHolder x => (x.NotificationsChannelName, x.EnableNotificationChannel),
                            CaseVoteNotificationsViewHolder x => (x.NotificationsChannelName, x.EnableNotificationChannel),
                            EventPublishVoteNotificationsViewHolder x => (x.NotificationsChannelName, x.EnableNotificationChannel),
                            PassNotificationsViewHolder x => (x.NotificationsChannelName, x.EnableNotificationChannel),
                            _ => (null, null),
                        };
                        name.Text = channel.DisplayName;
                        toggle.Checked = channel.Enabled;
                        // Subscribe stays visible until the channel's SubscribeIsActive is set.
                        holder.ItemView.FindViewById(Resource.Id.subscribe).Visibility = channel.SubscribeIsActive ? ViewStates.Gone : ViewStates.Visible;
                        var time = holder.ItemView.FindViewById<EditText>(Resource.Id.daily_time);
                        // Only the study plan's daily channel shows the time field. Every other
                        // row hides it and sets its text to null, so a recycled holder never shows
                        // a leftover time.
                        var daily = channel.NotificationChannelId == (short)NotificationChannel.StudyPlanDailyNotifications;
                        time.Visibility = daily ? ViewStates.Visible : ViewStates.Gone;
                        // The first time is formatted as hours and minutes, for example 7 h 30 min
                        // gives "07:30". An empty list gives TimeSpan.Zero, shown as "00:00", and
                        // a null list gives null text.
                        time.Text = daily ? channel.NotificationAutoSendingTimes?.FirstOrDefault().ToString(@"hh\:mm") : null;
                        break;
                }
            }
        }

        private class SourceViewHolder : RecyclerView.ViewHolder
        {
            /// <summary>
            /// The TextView is the whole item view, so the header row is just its title.
            /// </summary>
            public SourceViewHolder(TextView title) : base(title)
            {
                Title = title;
            }

            public TextView Title { get; }
        }
    }
}
