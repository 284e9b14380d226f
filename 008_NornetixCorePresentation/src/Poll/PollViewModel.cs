/*
 * Presents the polls attached to a parent item as pages, collects the user's local choice for each
 * poll, submits them, and merges the results back. Init sets the parent; the Load operation runs
 * LoadPolls once, which fetches the polls and sizes a choice array parallel to them. Pages 0 to
 * Polls.Length-1 are polls, and when HasSummaryPage is set one more page at index Polls.Length is
 * the summary. A poll counts as answered when the server reports UserReplied or a local choice is
 * stored. Vote sends the local choices for polls not yet replied, and SavePollsAnswers updates the
 * polls in place, clears local choices and raises Loaded again.
 */
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Poll
{
	public class PollViewModel : ViewModel, ITrackable
	{
        private readonly IPollService _service;
        private int _parentId;
        private ItemType _parentType;
        private PollsView _poll;
        /// <summary>
        /// Same length as Polls; a null entry means no local choice. Rebuilt after each load and
        /// after each save.
        /// </summary>
        private int?[] _pollChoise;
        private bool _isBeingVoted;

        /// <summary>
        /// Raised after the first load and after each successful save.
        /// </summary>
        public event Action Loaded;

        public event Action UserReplied;

        public IAsyncOperation Load { get; }

        public bool IsLoaded { get; private set; }

        public bool AllPollsReplied
        {
            get
            {
                // With voting closed this returns true once a poll is loaded; with nothing loaded
                // it returns false. Example: three polls, poll 0 replied on the server, poll 1
                // chosen locally, poll 2 untouched gives false.
                if(_poll == null || _poll.CanVote)
                {
                    if(_poll?.Polls == null)
                    {
                        return false;
                    }
                    for (int i = 0; i < _poll.Polls.Length; i++)
                    {
                        if (!_poll.Polls[i].UserReplied)
                        {
                            var userChose = GetUserChose(i);
                            if (!userChose.HasValue)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
        }

        public int PollsCount 
        {
            get
            {
                if (_poll?.Polls != null)
                {
                    // Example: three polls with a summary page give 4 pages.
                    return _poll.Polls.Length + (HasSummaryPage ? 1 : 0);
                }
                return 0;
            }
        }

        public int NotRepliedCount
        {
            get
            {
                // Nothing is pending when voting is closed, even if polls were never answered.
                if(_poll?.Polls == null || !_poll.CanVote)
                {
                    return 0;
                }

                var result = 0;
                for (int i = 0; i < _poll.Polls.Length; i++)
                {
                    if (!_poll.Polls[i].UserReplied)
                    {
                        var userChose = GetUserChose(i);
                        if (!userChose.HasValue)
                        {
                            result++;
                        }
                    }
                }
                return result;
            }
        }

        public PollItem this[int index]
        {
            get
            {
                // Example with three polls and a summary: index 3 returns a new empty PollItem
                // standing for the summary page, and index 4 returns null.
                if (index < 0 || index >= PollsCount)
                {
                    return null;
                }
                if(index >= _poll.Polls.Length)
                {
                    return new PollItem();
                }
                return _poll.Polls[index];
            }
        }

        public PollsView Summary
        {
            get
            {
                return _poll;
            }
        }

        public bool HasSummaryPage { get; private set; }

        public bool IsBeingVoted 
        {
            get { return _isBeingVoted; }
            private set
            {
                SetAndRaiseIfChanged(ref _isBeingVoted, value);
            }
        }

        public PollViewModel(IPollService service)
		{
            this._service = service;
            this.Load = new AsyncOperation(async ct =>
            {
                // Once loaded, later runs of Load return without fetching again.
                if (this.IsLoaded)
                {
                    return;
                }

                await this.LoadPolls(ct);
            });
        }

        public void Init(int parentId, ItemType parentType)
        {
            this._parentId = parentId;
            this._parentType = parentType;
        }

        private async Task LoadPolls(CancellationToken ct)
        {
            // Cleared before the request so that after a failure the properties report an empty
            // state, such as PollsCount 0.
            this._poll = null;
            this._pollChoise = null;
            PollsView result;
            try
            {
                result = await this._service.GetPoll(this._parentId, this._parentType, ct);
            }
            catch(Exception e)
            {
                ExceptionHandler.Handle(e, false);
                return;
            }

            this._poll = result;
            this._pollChoise = new int?[this._poll.Polls.Length];
            // The summary page exists when every poll is answered or voting is closed.
            this.HasSummaryPage = this.AllPollsReplied || !this._poll.CanVote;

            this.IsLoaded = true;
            // IsLoaded is an auto-property, so its change is raised here by hand.
            this.OnPropertyChanged(nameof(IsLoaded));

            this.Loaded?.Invoke();
        }

        /// <summary>
        /// Scans from page+1, so the default -1 starts at poll 0. Returns the first poll with
        /// neither a server reply nor a local choice, else the summary index if there is one, else
        /// -1. Example: three polls, page 0, poll 1 chosen locally, poll 2 untouched gives 2.
        /// </summary>
        public int GetNextNotReplied(int page = -1)
        {
            if(this._poll?.Polls == null)
            {
                return -1;
            }
            if (this._poll.CanVote)
            {
                for (int i = page + 1; i < this._poll.Polls.Length; i++)
                {
                    if (!this._poll.Polls[i].UserReplied)
                    {
                        var userChose = GetUserChose(i);
                        if (!userChose.HasValue)
                        {
                            return i;
                        }
                    }
                }
            }
            if(!this.HasSummaryPage)
            {
                return -1;
            }

            return this._poll.Polls.Length;
        }

        public void SetUserChoise(int page, int optionId)
        {
            // Out-of-range pages, including the summary page, are ignored without raising
            // UserReplied.
            if (page < 0 || page >= this._poll.Polls.Length)
            {
                return;
            }
            this._pollChoise[page] = optionId;
            // Raised for each stored choice, even when the same option is chosen again.
            this.UserReplied?.Invoke();
        }

        public int? GetUserChose(int page)
        {
            if (page < 0 || page >= this._poll.Polls.Length)
            {
                return null;
            }
            return this._pollChoise[page];
        }

        public void Vote()
        {
            // Prevents a second submission while a save is running.
            if(this.IsBeingVoted)
            {
                return;
            }

            if (!this.AllPollsReplied)
            {
                throw new InvalidOperationException("Not all polls were replied");
            }
            var shouldBeSaved = new List<PollAnswer>();
            for(int i = 0; i < this._poll.Polls.Length; i++)
            {
                var poll = this._poll.Polls[i];
                // Polls already replied on the server are skipped; if every poll was, no request
                // is sent and Loaded is not raised.
                if (!poll.UserReplied)
                {
                    shouldBeSaved.Add(new PollAnswer {
                        PollId = poll.Id,
                        OptionId = this.GetUserChose(i).Value
                    });
                }
            }
            if(shouldBeSaved.Count > 0)
            {
                this.SavePollsAnswers(shouldBeSaved);
            }
        }

        /// <summary>
        /// Runs without being awaited by Vote; its errors are handled here rather than passed back
        /// to the caller.
        /// </summary>
        private async void SavePollsAnswers(IList<PollAnswer> answer)
        {
            this.IsBeingVoted = true;
            PollsView pollsResults;
            try
            {
                pollsResults = await _service.SavePollsAnswers(answer);
            }
            catch(Exception e)
            {
                ExceptionHandler.Handle(e, true);
                return;
            }
            finally
            {
                // The flag clears on both success and failure; after a failure the method returns
                // with local choices left intact.
                this.IsBeingVoted = false;
            }

            foreach(var voteResult in pollsResults.Polls)
            {
                // Each returned poll is matched to a local poll by Id; an Id with no local match
                // makes First throw.
                var originalPoll = this._poll.Polls.First(x => x.Id == voteResult.Id);
                originalPoll.UserReplied = voteResult.UserReplied;
                originalPoll.Results = voteResult.Results;
            }
            this._poll.ChartView = pollsResults.ChartView;
            // Local choices are cleared because the answered polls now carry the server's
            // UserReplied flag.
            this._pollChoise = new int?[this._poll.Polls.Length];
            this.HasSummaryPage = this.AllPollsReplied || !this._poll.CanVote;

            // Raised again so the view can rebuild its pages with the results and the summary.
            this.Loaded?.Invoke();
        }

        public Screen GetScreenInfo() => new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.PostPolls };
    }
}
