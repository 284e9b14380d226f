/*
 * PostingPoll keeps one poll of a case draft in two states: the current Poll value and an
 * initialValue that ResetToInitial restores. It talks to the server only through an IApiPoll.
 * Save, Fetch, Delete and Submit each copy value into apiPoll.Data, call the API, and read the
 * result back. The read methods set two flags: isSaved, which lets Save skip unchanged polls, and
 * fetched, which separates shallow from full data so Fetch loads details only once. Subjects
 * announce saves, deletions, attachments and changes. PostingPollCollection creates polls that
 * share the case-id lambda, loads shallow or full lists, syncs them into view models, and pushes
 * the ordering to the server.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.BusinessLogic;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.Core.Http;
using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{


    using Poll = Nornetix.Core.Data.Cases.PostNewCase.Poll;
    public class PostingPoll
        : INotifySave<PostingPoll>
        , INotifyDelete<PostingPoll>
        , INotifyAttach<PostingPoll>
        , INotifyChange<PostingPoll>
    {
        private readonly IApiPoll apiPoll;
        private Poll value = new() { IsActive = true };
        /// <summary>
        /// The blank template is a question with two empty options. After a save or any Read call,
        /// initialValue becomes the loaded value instead, so ResetToInitial returns to the last
        /// known server state.
        /// </summary>
        private Poll initialValue = new() { IsActive = true, Question = string.Empty, Options = [new() { Description = string.Empty } , new() { Description = string.Empty }] };
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        /// <summary>
        /// Serialises Fetch calls. A second caller waits, then sees fetched already true and
        /// returns without another API call.
        /// </summary>
        private readonly AsyncLock fetchLock = new();

        public PostingPoll(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
        {
            apiPoll = new CaseApiPoll(caseId, api, tenantProvider);
            // RelatedQuestions reads the poll id from value.Id on demand, and Options reads the
            // pollId field. ActivationStatus receives the Poll instance that exists at
            // construction, and later replacements of value are not seen through that reference.
            RelatedQuestions = new PostingCaseRelatedQuestionCollection(caseId, () => value.Id, api, tenantProvider);
            Options = new PostingOptionCollection(caseId, () => pollId, api, tenantProvider);
            ActivationStatus = new PollActivationStatus(caseId, value, api, tenantProvider);
        }

        /// <summary>
        /// With injected collaborators, pollId stays 0 and value stays the default until a save or
        /// read.
        /// </summary>
        public PostingPoll(IApiPoll poll, PostingOptionCollection options, PostingCaseRelatedQuestionCollection relatedQuestions, IActivationStatus activationStatus)
        {
            apiPoll = poll;
            RelatedQuestions = relatedQuestions;
            Options = options;
            ActivationStatus = activationStatus;
        }
        public Poll Data
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// Set true after Save or any server read. Cleared when form input actually changes value,
        /// or when a details view model is read.
        /// </summary>
        private bool isSaved;
        private readonly Subject<PostingPoll> saved = new();
        public IObservable<PostingPoll> Saved => saved;

        /// <summary>
        /// Starts false, becomes true after a full read or save, and drops back to false after a
        /// shallow read.
        /// </summary>
        private readonly BehaviorSubject<bool> fetched = new(false);
        public IObservable<bool> Fetched => fetched;




        private readonly Subject<PostingPoll> deleted = new();

        public IObservable<PostingPoll> Deleted => deleted;
        /// <summary>
        /// The server id as an int. It is 0 until the poll is saved or read.
        /// </summary>
        private int pollId;

        public PostingCaseRelatedQuestionCollection RelatedQuestions { get; }
        public PostingOptionCollection Options { get; }
        public IActivationStatus ActivationStatus { get; }
        public bool IsImported => value.IsImported;

        public IAsyncMethod Save()
        {
            return IAsyncMethod.Create(async (ct) => 
            {
                if (isSaved)
                {
                    logger.Debug("Poll was already saved, no need to save it again.");
                    return;
                }

                // The server returns the stored poll with its ids. value.Id.Value throws if no id
                // comes back.
                apiPoll.Data = value;
                await apiPoll.Save().InvokeAsync(ct);
                value = apiPoll.Data;
                pollId = value.Id.Value;


                // Each returned option is matched to a PostingOption by id, or a new one is
                // created, so option ids line up with the server after the first save.
                foreach (var option in value.Options)
                {
                    var optionData = Options.Option(option.Id.Value) ?? Options.New(option.Id.Value);
                    optionData.ReadDataFrom(option);
                }
                saved.OnNext(this);
                isSaved = true;
                fetched.OnNext(true);
                initialValue = value;
            }).Log($"Saving poll [{pollId}]{(value.IsImported ? "-[imported]" : "")}.");
        }

        public IAsyncMethod Fetch()
        {
            return IAsyncMethod.Create(async (ct) => {
                using (await fetchLock.LockAsync(ct))
                {
                    // Checked inside the lock so concurrent Fetch calls do not load twice.
                    if (fetched.Value) return;
                    apiPoll.Data = value;
                    await apiPoll.Fetch().InvokeAsync(ct);
                    ReadDataFrom(apiPoll.Data);
                }
            }).Log($"Fetching poll [{pollId}]{(value.IsImported ? "-[imported]" : "")}.");
        }
        public IAsyncMethod Delete()
        {
            return IAsyncMethod.Create(async (ct) =>
            {
                apiPoll.Data = value;
                await apiPoll.Delete().InvokeAsync(ct);
                deleted.OnNext(this);
            }).Log($"Deleting poll [{pollId}]{(value.IsImported ? "-[imported]" : "")}.");
        }

        public void ReadDataFrom(EditablePollViewModel poll)
        {
            // Works on a deep clone, so value is only replaced if something really differs. Blank
            // option texts are dropped first. For example, with inputs Yes, " ", No, Maybe, only
            // Yes, No, Maybe are written onto the options in order, and a new Option is created
            // where no existing one is left to update.
            var newValue = value.DeepClone();

            newValue.Question = poll.Question.CurrentValue;
            newValue.IsActive = poll.IsActive.CurrentValue;

            new WriteDataBasedOnOrder<EditableOptionViewModel, Data.Cases.PostNewCase.Option>
            {
                From = poll.Options.Where(x => !x.CurrentValue.IsNullOrWhiteSpaceString()),
                To = newValue.Options.ToSimpleList(),
                NewItem = (option, _) => new() { Description = option.CurrentValue },
                UpdateItem = (vm, option) => option.Description = vm.CurrentValue
            }.Invoke();

            // An unchanged form leaves isSaved true, so a later Save makes no API call.
            if (!newValue.DeepEquals(value))
            {
                isSaved = false;
                value = newValue;
            }
        }

        /// <summary>
        /// Shallow read: options are read shallowly, related questions are left alone, and fetched
        /// is set to false so a later Fetch loads the full poll.
        /// </summary>
        public void ReadShallowDataFrom(Poll poll)
        {
            pollId = poll.Id.Value;
            value = poll;

            foreach (var option in poll.Options)
            {
                var optionData = Options.Option(option.Id.Value) ?? Options.New(option.Id.Value);
                optionData.ReadShallowDataFrom(option);
            }
            ActivationStatus.ReadDataFrom(poll);
            isSaved = true;
            initialValue = value;
            fetched.OnNext(false);
        }

        /// <summary>
        /// Full read: options, related questions and activation status all come from this poll, and
        /// the poll counts as saved and fetched.
        /// </summary>
        public void ReadDataFrom(Poll poll)
        {

            pollId = poll.Id.Value;
            value = poll;

            foreach (var option in poll.Options)
            {
                var optionData = Options.Option(option.Id.Value) ?? Options.New(option.Id.Value);
                optionData.ReadDataFrom(option);
            }

            RelatedQuestions.ReadDataFrom(poll.RelatedQuestions);
            ActivationStatus.ReadDataFrom(poll);
            isSaved = true;
            initialValue = value;
            fetched.OnNext(true);
        }

        public void ReadDataFrom(PollDetailsViewModel poll)
        {
            var newValue = value.DeepClone();

            // Only the current user's chosen option is copied into the clone. Other options keep
            // whatever IsCurrentUserChoise they already had. Both First calls throw if the chosen
            // view model has no matching option.
            var chosenOptionViewModel = poll.Options.FirstOrDefault(option => option.IsCurrentUserChoise.Value);
            if (chosenOptionViewModel != null)
            {
                var chosenOption = Options.First(x => chosenOptionViewModel.IsIdentityOf(x));
                var optionData = newValue.Options.First(x => chosenOption.IdentifiedBy(x.Id.Value));
                optionData.IsCurrentUserChoise = true;
            }


            value = newValue;
            // isSaved is cleared even when no option was chosen.
            isSaved = false;
        }

        public void ResetToInitial()
        {
            // Only value is replaced. isSaved, pollId and the option models are left as they are.
            value = initialValue;
        }

        public void WriteDataInto(EditablePollViewModel pollViewModel, bool forceSet = false)
        {
            // An unsaved poll fills the form only when forceSet is true. IsCustom and the change
            // reset below run either way.
            if(value.Id is not null || forceSet)
            {
                // The id shows with a P prefix, so id 42 becomes "P42".
                pollViewModel.Id.OnNext($"P{value.Id}");
                pollViewModel.Question.Set(value.Question);

                foreach (var (item, index) in value.Options.Indexed())
                {
                    // Option view models are reused by position and added only when missing. Extra
                    // view-model options beyond value.Options are left in place.
                    var viewModel = pollViewModel.Options.ElementAtOrDefault(index) ?? pollViewModel.AddOption();
                    viewModel.Set(item.Description);
                }

                pollViewModel.Enabled.OnNext(!value.IsImported);
            }

            pollViewModel.IsCustom = !value.IsImported;

            // Resets the view model's Changed state after the values are written.
            pollViewModel.Changed.Reset();
        }

        public void WriteDataInto(PollDetailsViewModel pollViewModel)
        {
            pollViewModel.Question.OnNext(value.Question);
            pollViewModel.Id = $"P{value.Id}";
            pollViewModel.IsCustom = !value.IsImported;

            // Options are written in collection order. Set marks every option view model voted or
            // not from value.IsAnswered.
            new WriteDataBasedOnOrder<PostingOption, OptionDetailsViewModel>
            {
                From = Options,
                To = pollViewModel.Options,
                NewItem = (s, i) => pollViewModel.NewOption(s, i).Make(s.WriteDataInto),
                UpdateItem = (s, t) => s.WriteDataInto(t),
                Set = (t) => t.IsVoted.OnNext(value.IsAnswered)
            }.Invoke();

            RelatedQuestions.WriteDataInto(pollViewModel.Questions);
        }

        /// <summary>
        /// Adds the current value as is. ApplyNewOrder uses this to build the list it sends.
        /// </summary>
        public void WriteInto(List<Poll> target)
        {
            target.Add(value);
        }

        public void Attach()
        {
            attached.OnNext(this);
        }

        private readonly Subject<PostingPoll> attached = new();
        public IObservable<PostingPoll> Attached => attached;

        /// <summary>
        /// Unlike the other API methods, this one has no Log wrapper. It reads the returned poll
        /// back fully, which also marks it saved and fetched, then raises Changed.
        /// </summary>
        public IAsyncMethod Submit()
        {
            return IAsyncMethod.Create(async (ct) => 
            {
                apiPoll.Data = value;
                await apiPoll.Submit().InvokeAsync(ct);
                ReadDataFrom(apiPoll.Data);
                changed.OnNext(this);
            });
        }

        private readonly Subject<PostingPoll> changed = new();
        public IObservable<PostingPoll> Changed => changed;
    }


    public class PostingPollCollection : PostingItemCollection<PostingPoll>, ILoadable
    {
        private readonly Func<int?> caseId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;

        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        private readonly BehaviorSubject<bool> isBusy = new(false);

        public PostingPollCollection(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
            :base(null, null)
        {
            this.caseId = caseId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public PostingPoll New()
        {
            return New(() => new PostingPoll(caseId, api, tenantProvider));
        }

        public PollTemplate New(int pollTemplateId)
        {
            // The template gets this collection so it can work with the case's polls.
            return new PollTemplate(pollTemplateId, caseId, api, tenantProvider, this);
        }

        public void WriteDataInto(PollsViewModel pollsViewModel)
        {
            // Two separate passes keep the editable list and the detailed list each matched to the
            // polls, using their own RelatesTo rules.
            new Synchronize<PostingPoll, EditablePollViewModel>()
            {
                From = this,
                To = pollsViewModel.EditablePolls,
                New = pollsViewModel.NewEditablePoll,
                RelatesTo = (poll, vm) => vm.RelatesTo(poll)
            }.Invoke();

            new Synchronize<PostingPoll, PollDetailsViewModel>()
            {
                From = this,
                To = pollsViewModel.DetailedPolls,
                New = (poll) => pollsViewModel.NewDetailedPoll(poll),
                RelatesTo = (poll, vm) => vm.Poll.Equals(poll)
            }.Invoke();

            // If the collection is empty or every poll is imported, a blank editable poll backed
            // by a fresh PostingPoll is appended, so the form always offers one custom poll.
            if (!this.Any(x => !x.IsImported))
            {
                pollsViewModel.EditablePolls.Add(pollsViewModel.NewEditablePoll(New()));
            }
        }

        public void WriteDataInto(ReferencesViewModel referencesViewModel)
        {
            new Synchronize<PostingPoll, PollDetailsViewModel>()
            {
                From = this,
                To = referencesViewModel.Polls,
                New = referencesViewModel.New,
                RelatesTo = (poll, vm) => vm.Poll.Equals(poll)
            }.Invoke();
        }

        public void ReadDataFrom(Poll[] pollsWithReferences)
        {
            // Clears the collection first, then adds one fully read PostingPoll per server poll,
            // in server order.
            Reset();
            foreach (var poll in pollsWithReferences)
            {
                var postingPoll = New();
                postingPoll.ReadDataFrom(poll);
                Add(postingPoll);
            }
        }

        public void ReadShallowDataFrom(Poll[] shallowPolls)
        {
            Reset();
            foreach (var poll in shallowPolls)
            {
                var postingPoll = New();
                postingPoll.ReadShallowDataFrom(poll);
                Add(postingPoll);
            }
        }

        public IAsyncMethod ApplyNewOrder(IEnumerable<PostingPoll> polls)
        {
            return IAsyncMethod.Create(async (ct) =>
            {
                var data = new List<Poll>();
                polls.ToList().ForEach(p => p.WriteInto(data));
                // caseId().Value throws when the case has no id yet. The local order changes only
                // after the server call returns, so a failed call leaves the old order.
                await api.Cases.ApplyNewOrder(tenantProvider.Current.Id, caseId().Value, data.ToArray(), ct);
                this.ApplyNewOrder(polls, false);
            }).Log("Synchronize poll ordering.");
        }

        public IAsyncMethod FetchFull()
        {
            return IAsyncMethod.Create(async (ct) =>
            {
                // Loads every poll in full. Fetch below loads shallow data and then details only
                // for the first polls.
                var data = await api.Cases.GetPolls(tenantProvider.Current.Id, caseId().Value, ct);
                ReadDataFrom(data.ToArray());
            }).ShowLoader(isBusy);
        }

        public IAsyncMethod Fetch()
        {
            return IAsyncMethod.Create(async (ct) =>
            {
                // The shallow list replaces the collection. Then the first poll is fetched in full
                // and awaited, and the second poll's full fetch is started too.
                var data = await api.Cases.GetPollsShallow(tenantProvider.Current.Id, caseId().Value, ct);
                ReadShallowDataFrom(data.ToArray());

                var selected = this.FirstOrDefault();

                if (selected is not null)
                {
                    await selected.Fetch().InvokeAsync(ct);

                    var selected2 = this.Skip(1).FirstOrDefault();

                    if (selected2 is not null) selected2.Fetch().InvokeAsync(ct);
                }
            }).ShowLoader(isBusy);
        }

        /// <summary>
        /// True while FetchFull or Fetch runs, through ShowLoader.
        /// </summary>
        public IObservable<bool> IsBusy => isBusy;
    }
}
