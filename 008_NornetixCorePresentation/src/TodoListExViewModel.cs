/*
 * Holds a to-do list of tickets for a group, lets the user reorder and open them, and keeps the
 * list current as evaluations are acted on elsewhere. Tickets come from the tickets service and
 * pass through SetTicketsOrdered into one shared collection, which every sort, load and message
 * handler rewrites. The lifecycle sets the order of calls: OnStartup registers the message
 * receivers, OnStart triggers the first load, and OnDestroy unregisters the receivers. Refreshing
 * only works after a first load has succeeded.
 */
using System;
using System.Linq;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Tickets;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Evalmaster;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Skills.Evaluation;

namespace Nornetix.Core.Presentation
{
    public class TodoListExViewModel : ViewModel, 
        IHasInitializer<ObjectLink>, IScreen, ITrackable
    {
        private readonly INavigationService _navigation;
        private readonly GalaSoft.MvvmLight.Messaging.IMessenger _messenger;
        
        private bool _ticketsLoaded;
        private TicketSortMode _sortMode;
        
        private readonly SimpleDynamicCollection<Ticket> _collection = new();
        private MessageReceiver<EvaluationActionMessage> _evaluationActionReceiver;
        private MessageReceiver<GradeSkillEvaluationMessage> _gradeSkillEvaluationReceiver;

        public TodoListExViewModel(
            ITicketsService service,
            INavigationService navigation, 
            GalaSoft.MvvmLight.Messaging.IMessenger messenger)
        {
            _navigation = navigation;
            _messenger = messenger;

            // Returns early once loaded, so repeated starts don't fetch again. The flag is set
            // only after the data is in the collection, so a load that throws or is cancelled
            // leaves it false and a later OnStart tries again.
            LoadTickets = new AsyncOperation(async ct =>
            {
                if (TicketsLoaded)
                {
                    return;
                }
                    
                var data = await service.LoadTickets(ct);
                SetTicketsOrdered(data);
                    
                TicketsLoaded = true;
            });

            // Does nothing before the first load, so a sort change made early does not start a
            // fetch.
            RefreshTickets = new AsyncOperation(async ct =>
            {
                if (TicketsLoaded)
                {
                    var data = await service.LoadTickets(ct);
                    SetTicketsOrdered(data);
                }
            });
        }

        public void Initialize(ObjectLink parameters)
        {
            Group = parameters;
        }

        /// <summary>
        /// Casts the untyped parameter; an argument of any other type throws InvalidCastException
        /// here.
        /// </summary>
        public void Initialize(object parameters)
        {
            Initialize((ObjectLink) parameters);
        }

        public string Title => Localizer.Localize("To_Do");
        
        public ObjectLink Group { get; private set; }

        public bool TicketsLoaded
        {
            get => _ticketsLoaded;
            private set => SetAndRaiseIfChanged(ref _ticketsLoaded, value);
        }

        public IAsyncOperation LoadTickets { get; }

        public IAsyncOperation RefreshTickets { get; }

        public IDynamicCollection<Ticket> Tickets => _collection;
        
        public TicketSortMode SortMode
        {
            get => _sortMode;
            set
            {
                // Reorders the current items at once, then re-executes the refresh so freshly
                // fetched data is sorted by the new mode too.
                if (SetAndRaiseIfChanged(ref _sortMode, value))
                {
                    SetTicketsOrdered(Tickets);
                    RefreshTickets.ReExecute();
                }
            }
        }

        protected override void OnStartup()
        {
            // The receivers are kept in fields so that OnDestroy can unregister the same
            // instances.
            _evaluationActionReceiver = new MessageReceiver<EvaluationActionMessage>(this, m => HandleMessage(m));
            _messenger.Register(_evaluationActionReceiver);
            
            _gradeSkillEvaluationReceiver = new MessageReceiver<GradeSkillEvaluationMessage>(this, m => HandleMessage(m));
            _messenger.Register(_gradeSkillEvaluationReceiver);
        }

        protected override void OnStart()
        {
            if (!TicketsLoaded)
            {
                LoadTickets.ExecuteIfNotRunning();
            }
        }

        protected override void OnDestroy()
        {
            _messenger.Unregister(_evaluationActionReceiver);
            _messenger.Unregister(_gradeSkillEvaluationReceiver);
        }

        public void OpenTicket(Ticket ticket)
        {
            // Ticket types other than skill and monthly evaluations have no screen and show a
            // not-implemented error instead.
            if (ticket.Type == TicketType.SkillEvaluation)
            {
                _navigation.ShowSkillTicket(ticket.SkillTicket.Id);
            } 
            else if (ticket.Type == TicketType.MonthlyEvaluation)
            {
                _navigation.ShowMonthlyEvaluation(ticket.MonthlyTicket.Id);
            } 
            else
            {
                ExceptionHandler.ShowNotImplementedError();
            }
        }

        private void HandleMessage(EvaluationActionMessage message)
        {
            // FindIndex gives a negative index when no monthly ticket has this id, so messages
            // about tickets not in the list are ignored.
            var index = _collection.FindIndex(x => 
                x.Type == TicketType.MonthlyEvaluation && 
                x.MonthlyTicket.Id == message.EvaluationId);

            if (index >= 0)
            {
                // Decline is checked before Save, so a message with both flags set removes the
                // ticket. Saving stamps a draft tag with the message date and re-sorts, because
                // the Drafts mode depends on that tag.
                if (message.Decline || message.Submit)
                {
                    _collection.RemoveAt(index);
                }
                else if (message.Save)
                {
                    _collection[index].MonthlyTicket.DraftTag = new DraftResultsTag { Date = message.Date };
                    SetTicketsOrdered(_collection);
                }
            }
        }

        private void HandleMessage(GradeSkillEvaluationMessage message)
        {
            var index = _collection.FindIndex(x => 
                x.Type == TicketType.SkillEvaluation && 
                x.SkillTicket.Id == message.EvaluationId);

            if (index >= 0)
            {
                _collection.RemoveAt(index);
            }
        }

        /// <summary>
        /// Date puts the newest first and Sender sorts by full name. Drafts sorts on key 0 for
        /// tickets with a draft tag and 1 otherwise, then newest first: an older draft A comes
        /// before a newer non-draft B. Any other mode keeps the input order.
        /// </summary>
        private void SetTicketsOrdered(System.Collections.Generic.IEnumerable<Ticket> tickets)
        {
            if (SortMode == TicketSortMode.Date)
            {
                tickets = tickets.OrderByDescending(x => x.CreatedOn);
            }
            else if (SortMode == TicketSortMode.Sender)
            {
                tickets = tickets.OrderBy(x => x.Sender.User.GetFullName());
            }
            else if (SortMode == TicketSortMode.Drafts)
            {
                tickets = tickets.OrderBy(x => x.MonthlyTicket?.DraftTag == null ? 1 : 0).ThenByDescending(x => x.CreatedOn);
            }

            // ToArray takes a snapshot before Load replaces the contents, which matters when the
            // source is the collection itself.
            _collection.Load(tickets.ToArray());
        }

        /// <summary>
        /// Reports this screen to analytics under the group to-do name.
        /// </summary>
        Screen ITrackable.GetScreenInfo()
        {
            return new Screen
            {
                Name = Nornetix.Core.Infrastructure.Resources.Analytics.GroupTodo
            };
        }
    }
}
