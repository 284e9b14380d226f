/*
 * Backs a single flashcard view. Identity must be set first, since Tenant, Id and CardSetId all
 * read it and its setter also points Rating at the card. Load fetches the card, the user's
 * attributes and, if permitted, the notes together, then seeds SelfProgress, IsTagged, IsTossed
 * and Rating from the results; repetition intervals arrive separately on the UI scheduler.
 * Commands delete, flip, record a mastery response or navigate the breadcrumb, and the remote
 * properties push each change back to the server. A shared lifecycle proxy, set through
 * SetLifecycle, feeds error handling and the notes collection.
 */
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.Topics.Models;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Interface;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Notes;
using Nornetix.Core.Presentation.Topics;
using Microsoft.Toolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Cards
{
    public class CardObject : ObservableObject
    {
        /// <summary>
        /// Created once and handed to NoteSet in the constructor, so later SetLifecycle calls
        /// re-target it rather than replace it, and NoteSet and ResponseCommand both see the
        /// current lifecycle.
        /// </summary>
        private readonly LifecycleProxy lifecycle = new LifecycleProxy();

        private CardIdentity identity;
        private bool _isBusy;

        public CardObject(IApiService api, ISelfMasteryService masteryService, IContentService contentService, INavigationService navigation, IAlertPresenter alerts, IRemoteDocuments documents, ITopicNotesService notesService)
        {
            Load = new AsyncOperation(async ct =>
            {
                // Once Card has been set, later runs return at once, so a loaded card is not
                // fetched again.
                if (Card != null)
                {
                    return;
                }

                // The intervals request is not awaited: it runs alongside the rest, and its result
                // or error arrives on the UI scheduler, possibly after Load has finished.
                api.Cards.GetCardIntervals(Tenant, Id, ct).ToObservable().ObserveOn(Schedulers.UI).Subscribe(SetIntervals, ex =>
                {
                    ExceptionHandler.Handle(ex, false);
                });

                var attributesTask = contentService.GetAttibutes(ItemType.FlashCard, Id.ToString(), ct);
                var cardTask = api.Cards.GetCard(Tenant, Id, ct);

                // Without the note permission, a completed empty list takes the place of the
                // request, so WhenAll and SetNotes run the same way and NoteSet is set to empty.
                Task<IList<TopicNote>> notesTask = NotesEnabled ? notesService.GetTopicCardNotes(Id, ct) : Task.FromResult<IList<TopicNote>>(Array.Empty<TopicNote>());
                // If any of the three requests fails, WhenAll throws and none of the state below
                // is set; reading Result afterwards does not block because all three tasks have
                // completed.
                await Task.WhenAll(attributesTask, cardTask, notesTask);

                // Missing attribute values default to no progress, not tagged, not tossed and a
                // vote of 0, which Rating treats as not yet rated.
                ContentUserAttributes attibutes = attributesTask.Result;
                SelfProgress.SetValue(attibutes.Progress ?? 0);
                IsTagged.SetValue(attibutes.IsTagged ?? false);
                IsTossed.SetValue(attibutes.IsTossed ?? false);

                Card card = cardTask.Result;
                Rating.Set(attibutes.Rating ?? 0, card.Rating);

                // Card has a private auto-property setter that raises nothing, so the change is
                // announced by hand.
                Card = card;
                OnPropertyChanged(nameof(Card));

                IList<TopicNote> notes = notesTask.Result;
                SetNotes(card, notes);
            });

            RemoveCommand = new RelayCommand(() =>
            {
                alerts.ConfirmAsync("Сonfirm delete", "Ok", "Cancel").ToObservable().ObserveOn(Schedulers.UI).Subscribe(result =>
                {
                    // Only the exact answer Ok proceeds; any other result leaves the card
                    // untouched.
                    if ("Ok".Equals(result))
                    {
                        IsBusy = true;
                        api.Cards.DeleteCard(Tenant, Id, CancellationToken.None).ToObservable().ObserveOn(Schedulers.UI).Subscribe(code =>
                        {
                            // The deletion callback runs only for an OK status code.
                            if (code == HttpStatusCode.OK)
                            {
                                IsBusy = false;
                                // This reads Card.Topic; a missing card or topic gives a topic id of 0.
                                AfterDeletingCard?.Invoke(new TopicCardDeletedMessage(){ CardId = Id, TopicId = Convert.ToInt32(Card?.Topic?.Id) });
                            }
                        }, ex =>
                        {
                            ExceptionHandler.Handle(ex, false);
                        });

                    }
                }, e =>
                {
                    ExceptionHandler.Handle(e, false);
                });
                return;
            });

            ResponseCommand = new RelayCommand<int>(async mastery =>
            {
                // Listeners are told of the response before it is saved, so they see it even when
                // the save fails.
                OnResponseMade?.Invoke(mastery);

                try
                {
                    await masteryService.SetCardMastery(Id, mastery, CardSetId);
                }
                catch (Exception ex)
                {
                    // On failure SelfProgress keeps its old value, because the update below is
                    // skipped.
                    ExceptionHandler.Handle(ex, lifecycle.Active);
                    return;
                }

                SelfProgress.SetValue(mastery);
            });

            // The breadcrumb is read from Card each time the command runs, so it uses whichever
            // card Load last stored.
            NavigateToBreadcrumbEntryAt = Breadcrumb.CreateNavigateCommand(() => Card.Breadcrumb, navigation);
            // Errors are reported and tracked; no local state changes either way.
            Flip = new RelayCommand(async () =>
            {
                try
                {
                    await api.Cards.FlipCard(Tenant, Id, CancellationToken.None);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex, false);
                    ErrorWatcher.TrackError(ex);
                }
            });

            SelfProgress = new SelfProgressModel(new StandardProgressValueIterator(), async (value, ct) =>
            {
                await masteryService.Save(Id, ItemType.FlashCard, value, ct);
            });

            IsTagged = new RemoteProperty<bool>(async (isTagged, ct) =>
            {
                await contentService.SetTag(ItemType.FlashCard, Id.ToString(), isTagged, ct);
            });

            IsTossed = new RemoteProperty<bool>(async (tossed, ct) =>
            {
                // OnToss fires before the server call, so listeners hear of the toss even if
                // TossCard then fails.
                OnToss?.Invoke(tossed);
                await api.Cards.TossCard(Tenant, Id, tossed, ct);
            });

            Rating = new CardRatingModel(api);

            NoteSet = new NotesCollection(new TopicNotesEngine(notesService), lifecycle, alerts, documents);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetAndRaiseIfChanged(ref _isBusy, value);
        }

        public CardIdentity Identity
        {
            get => identity;
            internal set
            {
                identity = value;
                // Keeps Rating aimed at the same card; Rating already exists here because the
                // constructor creates it.
                Rating.SetCard(identity.Tenant, identity.CardId);
            }
        }

        public string Tenant => Identity.Tenant;
        public int Id => Identity.CardId;
        public int? CardSetId => Identity.CardSetId;

        public IAsyncOperation Load { get; }

        public Action<TopicCardDeletedMessage> AfterDeletingCard
        {
            get => afterDeletingCard;
            set
            {
                SetAndRaiseIfChanged(ref afterDeletingCard, value);
            }
        }

        public Card Card { get; private set; }
        public CardIntervals RepetitionIntervals { get; private set; }
        public SelfProgressModel SelfProgress { get; }
        public RemoteProperty<bool> IsTagged { get; }
        public RemoteProperty<bool> IsTossed { get; }
        public CardRatingModel Rating { get; }

        /// <summary>
        /// False when there is no membership or it lacks the note permission; Load checks this on
        /// each run.
        /// </summary>
        public bool NotesEnabled => App.Session.Membership?.HasPermission(UserPermission.NoteSystem) ?? false;
        public NotesCollection NoteSet { get; }

        public IRelayCommand<int> ResponseCommand { get; }
        public IRelayCommand RemoveCommand { get; }
        public IRelayCommand<int> NavigateToBreadcrumbEntryAt { get; }
        public IRelayCommand Flip { get; }

        internal Action<int> OnResponseMade { get; set; }

        internal Action<bool> OnToss
        {
            get;
            set;
        }


        public Action<TopicCardDeletedMessage> afterDeletingCard;

        /// <summary>
        /// Updates the proxy shared with NoteSet and error handling, and gives Rating the same
        /// lifecycle for its own error reports.
        /// </summary>
        public void SetLifecycle(ILifecyle lifecycle)
        {
            this.lifecycle.SetLifecycle(lifecycle);
            Rating.SetLifecycle(lifecycle);
        }


        private void SetIntervals(IDictionary<int, CardInterval> data)
        {
            // Looks up the label for one mastery level, returning an empty string when the server
            // sent none.
            string GetLabelFor(int mastery, IDictionary<int, CardInterval> data)
            {
                if (!data.TryGetValue(mastery, out var i))
                {
                    return string.Empty;
                }

                return i.Label;
            }

            // Only keys 20, 40, 60, 80 and 100 are read; for example, data holding just keys 40
            // and 90 gives Mastery40 its label, leaves the other four empty and ignores 90.
            RepetitionIntervals = new CardIntervals()
            {
                Mastery20 = GetLabelFor(20, data),
                Mastery40 = GetLabelFor(40, data),
                Mastery60 = GetLabelFor(60, data),
                Mastery80 = GetLabelFor(80, data),
                Mastery100 = GetLabelFor(100, data),
            };

            OnPropertyChanged(nameof(RepetitionIntervals));
        }

        private void SetNotes(Card card, IList<TopicNote> data)
        {
            // Each note is converted together with the card, so notes can carry the card's
            // specialty and topic as their path.
            NoteSet.Set(data.Select(n => ConvertNote(card,n)));
        }

        internal static TopicNoteContainer ConvertNote(Card card, ITopicNote note)
        {
            // The cast requires the note to be the business-logic TopicNote; any other ITopicNote
            // implementation throws InvalidCastException.
            var co = new TopicNoteContainer((BusinessLogic.Topics.Models.TopicNote)note);
            // Only IsNote true adds a path; false or null leaves the container as built. A card
            // without a topic passes a null title.
            if (note.IsNote == true)
            {
                co.WithPath(card.Specialty, card.Topic?.Title, string.Empty);
            }

            return co;
        }
    }
}
