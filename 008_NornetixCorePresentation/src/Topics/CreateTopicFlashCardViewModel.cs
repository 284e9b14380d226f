/*
 * Modal view model that creates a flash card from a topic bullet. Initialize copies the bullet and
 * topic details from Params and pre-fills the question with the bullet name. The Save button only
 * sets IsBusy and invokes the PrapareNewCardData callback assigned by the owner. Separately, the
 * SaveNewCard command takes a TopicCard, fills in its ids and question, saves it through the API
 * for the current tenant, broadcasts a TopicCardSavedMessage and closes the modal. Cancel and
 * Close both close through ModalHandle, which does nothing when unset.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Topics
{
    using Data.Common;
    using Presentation.Cases.PostNewCase;
    using Presentation.Cases.PostNewCase.Fields;
    using Presentation.Cases.PostNewCase.Validation;
    using Presentation.Common;

    public class CreateTopicFlashCardViewModel : ViewModel, IScreen, IModalViewModel, IHasInitializer<CreateTopicFlashCardViewModel.Params>
    {
        private readonly IMessenger messenger;
        private readonly IApiService api;
        public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

        public void CloseModel()
        {
            ModalHandle?.Close();
        }

        public ICommand Close { get; }
        public ICommand SaveNewCard { get; }

        /// <summary>
        /// The question is required and must be at least two characters long; Initialize replaces
        /// its empty starting value with the bullet name.
        /// </summary>
        public EditTextFieldViewModel Question { get; set; } = new("")
        
            { ValidationRules = { new FieldIsRequiredRule(), new FieldLengthShouldBeAtLeast(2) }};
        /// <summary>
        /// Assigned by the owner of this model. The Save button runs it and nothing else, so the
        /// card is stored only through SaveNewCard.
        /// </summary>
        public Action PrapareNewCardData { get; set; }
        
        public String BulletHtml { get; private set; }
        public String BulletId { get; private set; }
        public ObjectLink TopicLink { get; private set; }
        public String BulletName { get; private set; }
        public String SectionName { get; private set; }
        public String TableBulletId { get; private set; }
        public String ParentTableBulletId { get; private set; }
        private bool isBusy;
        
        public Boolean IsBusy { get => isBusy; set => SetAndRaiseIfChanged(ref isBusy, value); }

        public CreateTopicFlashCardViewModel(IApiService api, IMessenger messenger)
        {
            this.messenger = messenger;
            this.api = api;
            Close = new RelayCommand(CloseModel);
            SaveNewCard = new RelayCommand<TopicCard>(ExecuteSaveNewCard);
            
            CancelButton = new TextButtonViewModel
            {
                Title = "Cancel".ToUpper(),
                Operation = new AsyncOperation(ExecuteCloseModel)
            };

            SaveButton = new TextButtonViewModel
            {
                Title = "Save".ToUpper(),
                Operation = new AsyncOperation(PrepareNewCardDataAsync)
            };
        }
        
        /// <summary>
        /// Runs the async save as an observable so completion and errors return on the UI
        /// scheduler. Finally clears IsBusy on both success and failure, and errors go to
        /// ExceptionHandler instead of being rethrown.
        /// </summary>
        private void ExecuteSaveNewCard(TopicCard card)
        {
            IsBusy = true;

            ExecuteSaveNewCardAsync(card)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() =>
                {
                    IsBusy = false;
                })
                .Subscribe(
                    _ => { },
                    e =>
                    {
                        ExceptionHandler.Handle(e);
                    });
        }

        private async Task ExecuteSaveNewCardAsync(TopicCard card)
        {
            // When a parent table bullet is set, its id becomes the topic bullet; otherwise
            // BulletId is used. For example, an empty ParentTableBulletId selects BulletId.
            card.TopicBulletId = string.IsNullOrEmpty(ParentTableBulletId)
                ? BulletId
                : ParentTableBulletId;
            // TopicLink.Id must be numeric text; Convert.ToInt32 throws FormatException otherwise,
            // and the error reaches ExceptionHandler through the observable.
            card.TopicId = Convert.ToInt32(TopicLink.Id);
            card.Question = Question.CurrentValue;
            card.TopicBulletTableId = TableBulletId;
            var a = await this.api.Cards.SaveNewCard(Tenant.Current.Id,card,CancellationToken.None);
            // The message carries the card returned by the API, not the local instance.
            messenger.Send(new TopicCardSavedMessage() {TopicCard =a, TopicId = card.TopicId});
            // The modal closes only after a successful save; a failure leaves it open.
            CloseModel();
        }

        private async Task ExecuteCloseModel(CancellationToken ct)
        {
            CloseModel();
            await Task.CompletedTask;
        }

        private async Task PrepareNewCardDataAsync(CancellationToken ct)
        {
            // IsBusy is not reset here; it returns to false only when the Finally in
            // ExecuteSaveNewCard runs.
            IsBusy = true;
            PrapareNewCardData?.Invoke();
            await Task.CompletedTask;
        }

        public TextButtonViewModel CancelButton { get; }

        public TextButtonViewModel SaveButton { get; }

        /// <summary>
        /// Untyped entry point; an argument that is not Params throws InvalidCastException.
        /// </summary>
        public void Initialize(object parameters) => Initialize((Params)parameters);

        public void Initialize(Params parameters)
        {
            BulletName = parameters.BulletName;
            SectionName = parameters.SectionName;
            BulletHtml = parameters.BulletHtml;
            BulletId = parameters.BulletId;
            TopicLink = parameters.TopicLink;
            TableBulletId = parameters.TableBulletId;
            ParentTableBulletId = parameters.ParentTableBulletId;
            // Pre-fills the question after every other field has been copied.
            Question.Set(BulletName);
        }

        public class Params
        {
            public String BulletHtml { get; set; }
            public String TableBulletId { get; set; }
            public String ParentTableBulletId { get; set; }
            public String BulletName { get; set; }
            public String SectionName { get; set; }
            public String BulletId { get; set; }
            public ObjectLink TopicLink { get; set; }
        }
    }
}
