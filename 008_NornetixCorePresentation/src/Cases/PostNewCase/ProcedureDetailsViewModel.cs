/*
 * Drives the modal form for one procedure of a case being posted. Initialize binds a
 * PostingCaseProcedure, copies its data into the fields and picks the Write or Import subtab. Save
 * and AddOneMore both go through TrySave, which validates only the field set of the current
 * subtab, copies the field values back into the procedure and saves it. After a successful save
 * the modal closes, and AddOneMore then presents a fresh form for a new procedure of the same
 * case. Deletion goes through a confirmation prompt. Initialize must run before any save or
 * delete, because those use the procedure with the null-forgiving operator.
 */
using Nornetix.Core.Infrastructure.Analytics;
namespace Nornetix.Core.Presentation.Cases.PostNewCase;

using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using CrossCutting;
using CrossCutting.Extensions;
using Data.Searching;
using BusinessLogic.Search;
using Common;
using Common.Methods;
using Fields;
using Validation;
using Infrastructure.Helpers;
using Infrastructure.Localization;
using ObjectFactory = CrossCutting.ObjectFactory;
using static Common.Methods.AsyncMethodExtensions;
using CrossCutting.Logging;

public class ProcedureDetailsViewModel : ReactiveViewModel, IScreen,
    IHasInitializer<PostingCaseProcedure>, IModalViewModel
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    private readonly Nornetix.Core.Presentation.INavigationService navigationService;

    private PostingCaseProcedure? procedure;

    public ProcedureDetailsViewModel(INavigationService navigationService, ISearchService searchService,
        IPostingCase postingCase, IAlertPresenter alertPresenter)
    {
        this.navigationService = navigationService;

        // The technique picker searches the "Topic.TechniqueGuide" index through the search
        // service and wraps each hit in a TechniqueGuideReferenceViewModel, with Undefined as the
        // empty value. Its required rule only matters on the Import subtab, since only
        // ImportFields contains it.
        TechniqueId = new LifeSearchFieldViewModel<TechniqueGuideReferenceViewModel>(_ => TechniqueGuideReferenceViewModel.Undefined)
        {
            Title = "Search for technique...",
            Adapter = new ElasticSearchAdapter<TechniqueGuideReferenceViewModel>(
                TechniqueGuideReferenceViewModel.Undefined,
                searchService,
                new[] {"Topic.TechniqueGuide"},
                hit => new(hit)),
            ValidationRules =
            {
                new FieldIsRequiredRule()
            }
        };

        // DateOfProcedure sits in both collections, so it is validated whichever subtab is active,
        // though it carries no rule of its own here.
        WriteFields = new FieldsCollection(
            Description,
            DateOfProcedure);

        ImportFields = new FieldsCollection(
            TechniqueId,
            DateOfProcedure);

        // Close runs before Present so this modal is dismissed before the next one opens. The new
        // procedure comes from postingCase.Procedures.New() and reaches the new form as its
        // initializer parameter.
        AddOneMore = new AsyncOperation(async ct =>
        {
            if (await TrySave(ct))
            {
                Close();
                navigationService.Present<ProcedureDetailsViewModel>(postingCase.Procedures.New());
            }
        });

        Save = new AsyncOperation(async ct =>
        {
            logger.Debug("Run save");
            if (await TrySave(ct))
            {
                logger.Debug("Saved");
                this.Close();
            }
            else
            {
                logger.Debug("Failed to save");
            }
        });
        // Only shows the prompt; nothing is deleted until the positive answer runs Delete.
        TriggerDelete = new AsyncOperation(async ct =>
        {
            this.DeletePrompt.Show(alertPresenter);
        });
        // Only the positive choice has an action; the negative choice sets just a title.
        DeletePrompt = new Prompt
        {
            Message = Localizer.Localize("DeleteProcedurePromptTitle"),
            Positive =
            {
                Title = Localizer.Localize("Yes, delete it"),
                Action = () => this.Delete.Run(true)
            },
            Negative =
            {
                Title = Localizer.Localize("No")
            }
        };
        // The delete is wrapped so that unauthorized responses are handled and failures do not
        // propagate out of the operation.
        Delete = new AsyncOperation(async ct =>
        {
            await IAsyncMethod
                .Create(async () =>
                {
                    await this.procedure!.Delete().InvokeAsync();

                    // The form is closed only if it is still active, since it may have been
                    // dismissed while the delete was awaited.
                    if (this.IsActive)
                    {
                        this.Close();
                    }
                })
                .HandleUnauthorized(true)
                .FailSafe()
                .InvokeAsync(ct);
        });
        SaveButton = new TextButtonViewModel
        {
            Operation = Save,
            Title = Localizer.Localize("Save").ToUpper()
        };
        DeleteButton = new TextButtonViewModel
        {
            Operation = TriggerDelete,
            Title = Localizer.Localize("Delete").ToUpper()
        };
    }

    public enum Subtab
    {
        Write,
        Import
    }

    public Nornetix.Core.Presentation.Settings.IModalHandle? ModalHandle { get; set; }

    public void Close()
    {
        ModalHandle?.Close();
    }

    public FieldViewModel<string> Description { get; } = new(string.Empty)
    {
        Title = Localizer.Localize("ProcedureDescription"),
        ValidationRules = {new FieldIsRequiredRule()}
    };

    public FieldViewModel<DateTime?> DateOfProcedure { get; } = new()
    {
        Title = Localizer.Localize("DateOfProcedure")
    };

    public FieldsCollection ImportFields { get; }

    public IAsyncOperation TriggerDelete { get; }
    public Prompt DeletePrompt { get; }

    public IAsyncOperation Save { get; }

    public TextButtonViewModel SaveButton { get; }

    public ITextButtonViewModel DeleteButton { get; }

    public IAsyncOperation AddOneMore { get; }
    public LifeSearchFieldViewModel<TechniqueGuideReferenceViewModel> TechniqueId { get; }

    public FieldsCollection WriteFields { get; }

    public IAsyncOperation Delete { get; }

    public Subtab CurrentPage { get; set; }

    /// <summary>
    /// A true result means validation passed for the active subtab and the save call returned. An
    /// invalid Write page skips its branch, fails the Import check and returns false, so nothing is
    /// saved.
    /// </summary>
    private async Task<bool> TrySave(CancellationToken ct)
    {
        if (CurrentPage == Subtab.Write)
        {
            WriteFields.Validate();

            if (WriteFields.AreValid)
            {
                procedure!.ReadDataFrom(this);
                await procedure.Save().FailSafe().WithLogging().InvokeAsync(ct);

                return true;
            }
        }

        if (CurrentPage == Subtab.Import)
        {
            ImportFields.Validate();

            if (ImportFields.AreValid)
            {
                procedure!.ReadDataFrom(this);
                await procedure.Save().FailSafe().WithLogging().InvokeAsync(ct);

                return true;
            }
        }

        return false;
    }


    public void Initialize(PostingCaseProcedure parameters)
    {
        procedure = parameters;
        procedure.WriteDataInto(this);

        // A technique that is already set means the procedure came from the library, so the form
        // opens on the Import subtab.
        CurrentPage = TechniqueId.CurrentValue.HasValue ? Subtab.Import : Subtab.Write;

        // The button label depends on whether the procedure has already been stored: editing an
        // existing one versus adding a new one.
        if (parameters.IsSaved)
        {
            SaveButton.Title = Localizer.Localize("Save Procedure").ToUpper();
        }
        else
        {
            SaveButton.Title = Localizer.Localize("ADD PROCEDURE");
        }
    }


    /// <summary>
    /// Untyped entry point; any argument that is not a PostingCaseProcedure throws
    /// InvalidCastException at the cast.
    /// </summary>
    public void Initialize(object parameters)
    {
        Initialize((PostingCaseProcedure) parameters);
    }
}
