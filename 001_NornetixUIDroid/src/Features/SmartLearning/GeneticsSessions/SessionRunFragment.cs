/*
 * Runs a session screen: it binds the load state, the elapsed time, the busy flag and the Complete
 * command, and shows whichever item the view model marks as current. Show tears down the previous
 * item's subscriptions and component, clears the frame and hides Next, then follows the new item's
 * NextItem and Component and makes the item active. ShowComponent picks a view by the component's
 * type and starts the component. Every subscription made for an item goes into itemScope, so the
 * next Show disposes them all at once.
 */
using System;
using System.Reactive.Disposables;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.Core.Presentation.SmartLearning.GeneticSessions;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.QBank;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.SmartLearning.GeneticsSessions
{
    /// <summary>
    /// A smart-learning session's run: the time spent, the current item (a question as the test's
    /// questions show, a card's question, or the wait for the next item), Next once the item has
    /// one, and Complete.
    /// </summary>
    [NavigatableFragment(typeof(SessionRunViewModel))]
    public class SessionRunFragment : BaseViewModelFragment2<SessionRunViewModel>, INavigationItemHost
    {
        private ViewGroup content;
        private TextView time;
        private FrameLayout itemFrame;
        private Button complete;
        private Button next;
        /// <summary>
        /// The item on screen. It may be a NextItem shown through Next before CurrentItem changes.
        /// </summary>
        private SessionItem shown;
        /// <summary>
        /// The component on screen. It is stopped before another one replaces it and when the view
        /// is destroyed.
        /// </summary>
        private ViewModel component;
        /// <summary>
        /// Holds every subscription of the shown item and its component. It is replaced on each
        /// Show because a disposed CompositeDisposable disposes anything added to it at once.
        /// </summary>
        private CompositeDisposable itemScope = new CompositeDisposable();

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            content = (ViewGroup)inflater.Inflate(Resource.Layout.fragment_session_run, container, false);
            time = content.FindViewById<TextView>(Resource.Id.session_time);
            itemFrame = content.FindViewById<FrameLayout>(Resource.Id.session_item);
            complete = content.FindViewById<Button>(Resource.Id.session_complete);
            next = content.FindViewById<Button>(Resource.Id.session_next);
            return content;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            Bindings.Add(this.SetBinding(() => ViewModel.TimeSpentFormatted)
                .WhenSourceChanges(() => time.Text = ViewModel.TimeSpentFormatted));
            // Every CurrentItem change runs Show again, replacing any item that Next had put on
            // screen.
            Bindings.Add(this.SetBinding(() => ViewModel.CurrentItem)
                .WhenSourceChanges(() => Show(ViewModel.CurrentItem)));
            Bindings.Add(this.SetBinding(() => ViewModel.Busy)
                .WhenSourceChanges(() => complete.Enabled = !ViewModel.Busy));
            Bindings.Add(complete.SetCommandEx(ViewModel.Complete));

            // The answered item's placeholder for the next one becomes the shown item; its load
            // replaces the current item once the next one comes.
            next.Click += (sender, e) =>
            {
                // Does nothing until the shown item has a NextItem. The button stays hidden until
                // then anyway.
                if (shown?.NextItem is { } following)
                    Show(following);
            };
        }

        public override void OnDestroyView()
        {
            // Show(null) disposes the item's subscriptions, stops the component and empties the
            // frame before the view is destroyed.
            Show(null);
            base.OnDestroyView();
        }

        private void Show(SessionItem item)
        {
            // The old subscriptions are disposed first, so changes to the old item's NextItem or
            // Component can no longer touch the views.
            itemScope.Dispose();
            itemScope = new CompositeDisposable();
            component?.Stop();
            component = null;
            itemFrame.RemoveAllViews();
            shown = item;
            next.Visibility = ViewStates.Gone;
            if (item == null)
                return;

            item.ObserveProperty(x => x.NextItem)
                .Subscribe(x => next.Visibility = x != null ? ViewStates.Visible : ViewStates.Gone)
                .InScopeOf(itemScope);
            item.ObserveProperty(x => x.Component)
                .Subscribe(ShowComponent)
                .InScopeOf(itemScope);
            // The item is activated only after the subscriptions exist, so a component or next
            // item set during activation is still seen.
            item.MakeActive();
        }

        private void ShowComponent(ViewModel model)
        {
            // Null or repeated components are ignored. The same component is never restarted, and
            // a null one leaves the current view in place.
            if (model == null || model == component)
                return;

            component?.Stop();
            itemFrame.RemoveAllViews();
            component = model;
            switch (model)
            {
                case QuestionViewModel question:
                    var page = LayoutInflater.From(Context).Inflate(Resource.Layout.fragment_question, itemFrame, false);
                    itemFrame.AddView(page);
                    // The question's bindings join itemScope, so they end together with the item.
                    new QuestionViewHolder(page).Bind(question, itemScope);
                    break;
                case SessionCardItemViewModel card:
                    var text = new TextView(Context);
                    itemFrame.AddView(text);
                    // A card with no Flashcard leaves the label empty.
                    card.Flashcard?.ObserveProperty(x => x.Card)
                        .Subscribe(x => text.Text = x?.Question)
                        .InScopeOf(itemScope);
                    // Starts the load only if none is already running.
                    card.Flashcard?.Load.ExecuteIfNotRunning();
                    break;
                case LoadingNextItemViewModel loading:
                    itemFrame.AddView(new ProgressBar(Context));
                    loading.Load.ExecuteIfNotRunning();
                    break;
            }
            // Each component is started after its view is in place. A component of an unmatched
            // type leaves the frame empty but is still started.
            model.Start();
        }
    }
}
