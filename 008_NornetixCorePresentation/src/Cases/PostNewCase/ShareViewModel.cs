/*
 * Drives the share step of a case being posted: the user picks a sub-tab, fills the matching
 * field, and Share turns that field into a request on the posting case's related users, groups or
 * e-mails. The list of records follows the case rather than the form. It is filled once at
 * construction and then grows through the collections' Added streams. Complete marks the step done
 * and then signals OnNext, which lets the step host move on. Next and the main button run that
 * same operation. IsBusy is raised only while a share request runs.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;
using Screen = Nornetix.Core.Infrastructure.Analytics.Screen;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// Share step of the case-posting flow: shares the case with a person, a group or e-mail
/// addresses, picked by sub-tab, and lists whom it was shared with.
/// </summary>
public class ShareViewModel : ReactiveViewModel, IStepViewModel, IStepItemViewModel, ILoadable, ITrackable
{
    private readonly IPostingCase postingCase;
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private readonly Subject<Unit> onNext = new();
    private readonly BehaviorSubject<bool> isCompleted = new(false);
    private readonly BehaviorSubject<bool> isBusy = new(false);

    public ShareViewModel(IPostingCase postingCase, ISearchService searchService)
    {
        // Every later use goes through this field and never the parameter, so whatever
        // SelfOrResolve returns is the case this step works on.
        this.postingCase = postingCase.SelfOrResolve<IPostingCase>();

        // The adapter searches only the User type and wraps each hit as a UserToShareViewModel.
        // Undefined is both the field's starting value and the adapter's empty value.
        UserReference = new LifeSearchFieldViewModel<UserToShareViewModel>(_ => UserToShareViewModel.Undefined)
        {
            Title = Localizer.Localize("Person"),
            Adapter = new ElasticSearchAdapter<UserToShareViewModel>(
                UserToShareViewModel.Undefined,
                searchService,
                new[] { "User" },
                hit => new UserToShareViewModel(hit))
        };
        // The group choices come from the posting case itself, so they reflect that case and not a
        // global list.
        GroupReference = new SelectFieldViewModel<SharingGroup>
        {
            Title = Localizer.Localize("Group"),
            DataSource = new SharingGroupsDataSource(this.postingCase)
        };

        // Only users and e-mails already on the case are listed at start. Groups appear here only
        // as they are added through the subscription below.
        foreach (var user in this.postingCase.RelatedUsers)
        {
            SharingRecords.Add(new SharingRecordViewModel(user));
        }

        foreach (var email in this.postingCase.RelatedEmails)
        {
            SharingRecords.Add(new SharingRecordViewModel(email));
        }

        // These subscriptions are tied to Subscriptions, so the list keeps growing with the case
        // only while that scope lives.
        this.postingCase.RelatedUsers.Added.Subscribe(x => SharingRecords.Add(new SharingRecordViewModel(x))).InScopeOf(Subscriptions);
        this.postingCase.RelatedGroups.Added.Subscribe(x => SharingRecords.Add(new SharingRecordViewModel(x))).InScopeOf(Subscriptions);
        this.postingCase.RelatedEmails.Added.Subscribe(x => SharingRecords.Add(new SharingRecordViewModel(x))).InScopeOf(Subscriptions);

        Share = new AsyncOperation(ProcessShare);
        // Completing sends nothing to the server. IsCompleted is set to true before OnNext fires,
        // so OnNext listeners already see the step as completed.
        Complete = new AsyncOperation(async ct =>
        {
            isCompleted.OnNext(true);
            onNext.OnNext(Unit.Default);
        });
        // Next and the main button are the same operation as Complete, so any of them ends the
        // step.
        Next = Complete;
        MainAction = new TextButtonViewModel()
        {
            Title = Localizer.Localize("Complete"),
            Operation = Complete,
        };
    }

    public enum SubTab
    {
        Person,
        Group,
        Email
    }

    public SubTab SelectedSubtab { get; set; }

    public LifeSearchFieldViewModel<UserToShareViewModel> UserReference { get; }

    public SelectFieldViewModel<SharingGroup> GroupReference { get; }

    public EditTextFieldViewModel EmailsReference { get; } = new("")
    {
        Title = Localizer.Localize("Email"),
        Tip = Localizer.Localize("Separate e-mail addresses with a semicolon.")
    };

    public EditTextFieldViewModel Comment { get; } = new("")
    {
        Title = Localizer.Localize("Comment")
    };

    /// <summary>
    /// Each sub-tab is titled by the field it holds.
    /// </summary>
    public FieldViewModel ShareWithPerson => UserReference;
    public FieldViewModel ShareWithGroup => GroupReference;
    public FieldViewModel ShareByEmail => EmailsReference;

    public string ShareByEmailNote => Localizer.Localize("The case is shared by a link sent to each address.");

    public EditableCollection<SharingRecordViewModel> SharingRecords { get; } = new();

    public IAsyncOperation Share { get; }
    public IAsyncOperation Complete { get; }
    public IAsyncOperation Next { get; }
    public TextButtonViewModel MainAction { get; }
    public IObservable<Unit> OnNext => onNext;

    public IStepDescription Description { get; } = new PostNewCaseStepDescription(Localizer.Localize("Share"));
    public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);
    public ISubject<bool> IsCompleted => isCompleted;
    public IObservable<bool> IsBusy => isBusy;

    /// <summary>
    /// Sends one request for the selected sub-tab's field; a failure is logged and the fields keep
    /// their values.
    /// </summary>
    private async Task ProcessShare(CancellationToken ct)
    {
        ISubmittable request;
        switch (SelectedSubtab)
        {
            case SubTab.Person:
                var user = postingCase.RelatedUsers.NewUserShareRequest();
                // Each request reads its data from this view model, so the fields must still hold
                // the user's input when Share runs.
                user.ReadDataFrom(this);
                request = user;
                break;
            case SubTab.Group:
                var group = postingCase.RelatedGroups.New();
                group.ReadDataFrom(this);
                request = group;
                break;
            // Any value that is not Person or Group, Email included, builds an e-mail request.
            default:
                var email = postingCase.RelatedEmails.New();
                email.ReadDataFrom(this);
                request = email;
                break;
        }

        logger.Debug(request.ToString());
        // ShowLoader ties isBusy to the submit, and FailSafe keeps a failed submit from escaping
        // ProcessShare.
        await request.Submit().HandleUnauthorized(true).ShowLoader(isBusy).FailSafe().InvokeAsync(ct);
    }

    public Screen GetScreenInfo()
    {
        return new Screen(AnalyticsResources.EditCaseShare);
    }
}
