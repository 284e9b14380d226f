/*
 * Exposes one poll option to the view as subjects that start at neutral values and are written
 * over whenever the option's evidence or video summary changes. Evidence and video attachments are
 * created on the option and saved in the background. The methods are void and drop the returned
 * task, so they return before the save finishes.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// One option of a saved poll: its text, votes and evidence scores, with voting and attaching
/// evidence or videos for or against it.
/// </summary>
public class OptionDetailsViewModel
{
    private readonly PostingOption option;
    /// <summary>
    /// This is resolved from the global ObjectFactory when the instance is built, so a navigation
    /// service must already be registered before any option is created.
    /// </summary>
    private readonly INavigationService navigationService = ObjectFactory.Instance.Get<INavigationService>();

    public OptionDetailsViewModel(PostingOption option, CompositeDisposable subscriptions)
    {
        this.option = option;
        // Both subscriptions go into the caller's CompositeDisposable, so they last until the
        // owner disposes it, not as long as this object.
        option.Evidences.Summary.Changed.Subscribe(x => x.WriteDataInto(this)).InScopeOf(subscriptions);
        option.Videos.Summary.Changed.Subscribe(x => x.WriteDataInto(this)).InScopeOf(subscriptions);

        // The async lambdas await nothing: SelectVideo pushes the picker screen synchronously, and
        // the action finishes at once.
        NavigateToSelectVideoFor = new AsyncAction(async ct => SelectVideo(isFor: true));
        NavigateToSelectVideoAgainst = new AsyncAction(async ct => SelectVideo(isFor: false));
    }

    public int Index { get; set; }
    public BehaviorSubject<string> Description { get; } = new(string.Empty);
    public BehaviorSubject<Percentage> Completeness { get; } = new(new Percentage(0f));
    public BehaviorSubject<int> CurrentScore { get; } = new(0);
    public BehaviorSubject<int> TotalScore { get; } = new(0);
    public BehaviorSubject<bool> IsCurrentUserChoise { get; } = new(false);
    public BehaviorSubject<bool> IsVoted { get; } = new(false);
    public BehaviorSubject<bool> HasSummary { get; } = new(false);
    public BehaviorSubject<ScoreFor> ScoreFor { get; } = new(new ScoreFor(0));
    public BehaviorSubject<ScoreAgainst> ScoreAgainst { get; } = new(new ScoreAgainst(0));
    public AsyncAction NavigateToSelectVideoFor { get; }
    public AsyncAction NavigateToSelectVideoAgainst { get; }
    public bool IsVotingEnabled { get; set; } = true;

    /// <summary>
    /// Picks this option as the user's choice; a poll already voted on keeps its vote, and a
    /// preview takes none.
    /// </summary>
    public void Vote()
    {
        // Only the local subject changes; nothing is sent to the server from here.
        if (IsVotingEnabled && !IsVoted.Value)
        {
            IsCurrentUserChoise.OnNext(true);
        }
    }

    /// <summary>
    /// This uses reference equality, so an equal but separate PostingOption does not match.
    /// </summary>
    public bool IsIdentityOf(PostingOption posting) => ReferenceEquals(option, posting);

    /// <summary>
    /// The article's PubmedId becomes a new evidence item on this option, and the save is started
    /// but not awaited.
    /// </summary>
    public void AttachEvidenceFor(SearchResultItem article) =>
        option.Evidences.NewFor(article.PubmedId).Save().HandleUnauthorized(true).FailSafe().InvokeAsync();

    public void AttachEvidenceAgainst(SearchResultItem article) =>
        option.Evidences.NewAgainst(article.PubmedId).Save().HandleUnauthorized(true).FailSafe().InvokeAsync();

    private void SelectVideo(bool isFor)
    {
        // Both callbacks attach on the side fixed when the screen is pushed, so a multi-pick
        // attaches every reference for, or every reference against, together.
        navigationService.Push<AddVideoViewModel>(new AddVideoViewModel.Parameters
        {
            Callback = reference => AttachVideo(reference, isFor),
            SelectManyCallback = references =>
            {
                foreach (var reference in references)
                {
                    AttachVideo(reference, isFor);
                }
            }
        });
    }

    private void AttachVideo(VideoReference reference, bool isFor)
    {
        // Sources are tried in order: library, then YouTube, then Vimeo, so a reference with
        // several filled uses the first. A reference with none, such as a custom upload, yields
        // null and nothing is saved. The library id is parsed from its string, so a non-numeric id
        // throws FormatException here.
        var video = reference.QuataviaVideo != null ? option.Videos.NewFromQuatavia(int.Parse(reference.QuataviaVideo.Id), isFor)
            : reference.YoutubeVideo != null ? option.Videos.NewFromYoutube(reference.YoutubeVideo, isFor)
            : reference.VimeoVideo != null ? option.Videos.NewFromVimeo(reference.VimeoVideo, isFor)
            : null;
        video?.Save().HandleUnauthorized(true).FailSafe().InvokeAsync();
    }
}
