/*
 * Holds the last step of posting a new case: an author field, a privacy-level field, and
 * operations to submit the case, save it to edit later, or preview it. Submit and
 * save-and-edit-later share a pattern. Each validates both fields and copies this view model's
 * values into the case metadata. It then runs the remote call while isBusy drives a loader. On
 * success it marks the step completed and raises its own event. Completion is also fed from the
 * dependent step's IsCompleted stream.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PostViewModel : ReactiveViewModel, IStepViewModel, IStepItemViewModel, ILoadable, ITrackable
{
    private readonly IPostingCase postingCase;

    private readonly FieldsCollection fields;

    private readonly Subject<Unit> onSubmit = new();

    private readonly Subject<Unit> onSaveAndEditLater = new();

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    /// <summary>
    /// Starts false and is set true after a successful submit or save; the constructor also routes
    /// the dependent step's IsCompleted into it.
    /// </summary>
    private readonly BehaviorSubject<bool> isCompleted = new(false);

    private readonly BehaviorSubject<bool> isBusy = new(false);

    public IStepDescription Description { get; } = new PostNewCaseStepDescription(Localizer.Localize("Post"));

    public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);

    /// <summary>
    /// The default selection is read from the data source, which must be a PostAuthors; the
    /// constructor assigns a new one each time the logged-in user's data emits.
    /// </summary>
    public SelectFieldViewModel<PostAuthor> Author { get; } = new(
        dataSource => dataSource.CastTo<PostAuthors>().DefaultValue)
    {
        Title = Localizer.Localize("Post As"),
        ValidationRules =
        {
            new FieldIsRequiredRule()
        }
    };

    /// <summary>
    /// Privacy defaults to Web whatever the data source holds; the enum data source supplies the
    /// choices.
    /// </summary>
    public SelectFieldViewModel<PrivacyLevel> PrivacySetting { get; } = new(
        _ => PrivacyLevel.Web)
    {
        Title = Localizer.Localize("Privacy Level"),
        DataSource = new EnumDataSource<PrivacyLevel>(),
        ValidationRules =
        {
            new FieldIsRequiredRule()
        }
    };

    public PostViewModel(
        IPostingCase postingCase,
        ILoggedInUser loggedInUser,
        INavigationService navigationService,
        IStepViewModel dependentStep)
    {
        this.postingCase = postingCase;
        this.Submit = new AsyncOperation(this.ProcessSubmit);
        SaveAndEditLater = new AsyncOperation(this.ProcessSaveAndEditLater);
        // Preview only pushes the case details screen for LinkToDetails; it ignores the token and
        // saves nothing first.
        this.Preview = new AsyncOperation(
            async ct => { navigationService.Push<CaseViewModel>(postingCase.LinkToDetails); });

        dependentStep.IsCompleted.AssignTo(this.isCompleted)
            .InScopeOf(Subscriptions);
        // Step navigation and the Post button both run Submit, so they behave the same.
        this.Next = this.Submit;

        loggedInUser.UserData.Subscribe(
                user => { this.Author.DataSource = new PostAuthors(user); })
            .InScopeOf(Subscriptions);
        this.MainAction = new TextButtonViewModel
        {
            Title = Localizer.Localize("Post"),
            Operation = this.Submit
        };
        // Grouping the two fields lets Validate and AreValid check them together.
        this.fields = new FieldsCollection(
            this.Author,
            this.PrivacySetting);
    }

    private async Task ProcessSaveAndEditLater(CancellationToken ct)
    {
        // If validation fails, nothing is saved, no event fires and the step stays incomplete.
        this.fields.Validate();
        
        if (!this.fields.AreValid)
        {
            this.logger.Debug("Validation failed.");
            return;
        }

        // Values are copied before saving, so the saved metadata matches the current selections.
        this.postingCase.Metadata.ReadDataFrom(this);


        
        // Exceptions are logged and swallowed; after a failure the step is not marked complete and
        // OnSaveAndEditLater does not fire.
        try
        {
            await this.postingCase.Metadata.Save().HandleUnauthorized()
                .WithLogging()
                .ShowLoader(this.isBusy)
                .InvokeAsync(ct);
            // Completion is set before the event, so subscribers to OnSaveAndEditLater already see
            // IsCompleted as true.
            this.isCompleted.OnNext(true);

            this.onSaveAndEditLater.OnNext(Unit.Default);
        }
        catch (Exception ex)
        {
            this.logger.Error(ex);
        }
    }

    /// <summary>
    /// Follows the same steps as ProcessSaveAndEditLater, but it calls postingCase.Submit instead
    /// of Metadata.Save and signals OnSubmit.
    /// </summary>
    private async Task ProcessSubmit(CancellationToken ct)
    {
        this.fields.Validate();
        
        if (!this.fields.AreValid)
        {
            this.logger.Debug("Validation failed.");
            return;
        }

        this.postingCase.Metadata.ReadDataFrom(this);


        
        try
        {
            await this.postingCase.Submit().HandleUnauthorized()
                .WithLogging()
                .ShowLoader(this.isBusy)
                .InvokeAsync(ct);
            this.isCompleted.OnNext(true);

            this.onSubmit.OnNext(Unit.Default);
        }
        catch (Exception ex)
        {
            this.logger.Error(ex);
        }
    }

    public ISubject<bool> IsCompleted => this.isCompleted;

    public IAsyncOperation Next { get; }

    public TextButtonViewModel MainAction { get; }
    
    public IAsyncOperation Submit { get; }

    public IObservable<Unit> OnSubmit => this.onSubmit;

    public IAsyncOperation SaveAndEditLater { get; }

    public IAsyncOperation Preview { get; }

    public IObservable<Unit> OnSaveAndEditLater => this.onSaveAndEditLater;

    public IObservable<bool> IsBusy => isBusy;

    /// <summary>
    /// Screen identity reported for analytics when a screen tracker sees this view model as the
    /// current screen.
    /// </summary>
    public Screen GetScreenInfo()
        => new(Infrastructure.Resources.Analytics.EditCaseSubmit);

    /// <summary>
    /// Offers two choices, anonymous first and then the logged-in user, and makes the user the
    /// default so Author preselects them.
    /// </summary>
    public class PostAuthors : IDataSource<PostAuthor>
    {
        public PostAuthor Undefined { get; } = PostAuthor.Undefined;

        public PostAuthors(User user)
        {
            // Keying by user Id lets an author from a later PostAuthors for the same user compare
            // equal to the earlier selection.
            var authenticatedUser = new PostAuthor
            {
                Key = user.Id,
                LocalizedValue = user.FullName
            };

            this.Items =
            [
                PostAuthor.Anonymous,
                authenticatedUser
            ];

            this.DefaultValue = authenticatedUser;
        }

        public PostAuthor[] Items { get; }

        public PostAuthor DefaultValue { get; }

        public void Dispose() { }
    }

    public class PostAuthor : ILocalizable
    {
        public static readonly PostAuthor Undefined = new();

        public static readonly PostAuthor Anonymous = new()
        {
            Key = "anonymous",
            LocalizedValue = Localizer.Localize("Anonymous")
        };

        public string Key { get; init; }

        public string LocalizedValue { get; init; }

        /// <summary>
        /// Equality uses only Key, so the display name is ignored; two authors with the same Key
        /// but different names are equal.
        /// </summary>
        protected bool EqualsTo(PostAuthor other) => Key == other.Key;

        public override bool Equals(object obj)
            => this.EqualsGeneric(obj, (a, b) => a.EqualsTo(b));

        /// <summary>
        /// A null Key, as on Undefined, hashes to 0 to stay consistent with Key-based equality.
        /// </summary>
        public override int GetHashCode()
            => this.Key?.GetHashCode() ?? 0;

        public string ToLocalizedString() => this.LocalizedValue;
    }
}
