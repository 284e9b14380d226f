/*
 * Editor for one poll's question, answer options and active flag, bound to a PostingPoll. The
 * constructor wires its reactive links in order: activation status both ways, default options,
 * validation over question and options, then the poll's data is written into the fields and the
 * buttons are built. Enabled switches the whole editor between editing and read-only, where only
 * Deactivate is visible. ProcessSave validates, copies field values back into the poll and saves
 * it, recording the outcome in Saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EditablePollViewModel : IValidatable
{
    private readonly PostingPoll postingPoll;
    private readonly ValidatableCollection fields;
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public BehaviorSubject<bool> Enabled { get; } = new(true);
    public EditTextFieldViewModel Question { get; } = new("")
    {
        Tip = Localizer.Localize("Type question here..."),
        ValidationRules = { new FieldIsRequiredRule() }
    };
    
    public FieldViewModel<bool> IsActive { get; } = new(() => true)
    {
        Title = Localizer.Localize("Poll active"),
    };
    public EditableCollection<EditableOptionViewModel> Options { get; } = new();
    public BehaviorSubject<string> Id { get; } = new(string.Empty);

    public EditablePollViewModel(PostingPoll postingPoll, CompositeDisposable subscriptions)
    {
        this.postingPoll = postingPoll;
        this.Save = new AsyncOperation(ProcessSave);
        // Changed is created before any option exists; it tracks question and option values as the
        // dirty flag that HasChangedPoll reads.
        this.Changed = new PollChanged(this).InScopeOf(subscriptions);

        // Server status drives the toggle, both now and on each later change.
        postingPoll.ActivationStatus.Changed
            .SubscribeAndInitialize(() => IsActive.Set(postingPoll.ActivationStatus.TrueIfActive()))
            .InScopeOf(subscriptions);

        // User toggles go back to the server; DistinctUntilChanged skips repeats of the same
        // value, and the call is started without being awaited.
        this.IsActive.Value
            .DistinctUntilChanged()
            .Subscribe(isActive => postingPoll.ActivationStatus.Set(isActive)
                .HandleUnauthorized(false)
                .FailSafe()
                .InvokeAsync())
            .InScopeOf(subscriptions);

        // Options 1 and 2 are required, while option 3 and any added later carry no rule, so a
        // poll needs at least two filled answers.
        Options.AddRange(
            new EditableOptionViewModel(1)
            {
                ValidationRules = { new FieldIsRequiredRule() }
            },
            new EditableOptionViewModel(2)
            {
                ValidationRules = { new FieldIsRequiredRule() }
            },
            new EditableOptionViewModel(3));

        this.fields = new ValidatableCollection(new CompositeEnumerable<FieldViewModel>()
            .Add(Question)
            .Add(Options));

        // Uniqueness is checked across the options on top of each field's own rules.
        this.fields.AddRule(new ItemsShouldBeUniqueRule<EditableOptionViewModel>(Options).InScopeOf(subscriptions));

        // Fills the fields from the poll without forcing, unlike Reset, which passes true.
        postingPoll.WriteDataInto(this, false);

        this.DeactivateButton = new TextButtonViewModel
        {
            Title = Localizer.Localize("Deactivate").ToUpper(),
            Operation = new AsyncOperation(async ct =>
            {
                await postingPoll.Delete().HandleUnauthorized(true).FailSafe().InvokeAsync(ct);
            })
        };
        this.SaveButton = new TextButtonViewModel
        {
            Title = Localizer.Localize("SAVE POLL"),
            Operation = this.Save
        };
        this.AddOptionButton = new TextButtonViewModel
        {
            Title = Localizer.Localize("+ Add option"),
            Operation = new AsyncOperation(async ct =>
            {
                AddOption();
            })
        };

        // Applies to the options present at each emission; an option added afterwards keeps its
        // own enabled state until Enabled emits again.
        Enabled.Subscribe(isEnabled =>
        {
            Question.CurrentEnabled = isEnabled;
            Options.ForEach(x => x.CurrentEnabled = isEnabled);
            DeactivateButton.IsVisible.OnNext(!isEnabled);
            AddOptionButton.IsVisible.OnNext(isEnabled);
            SaveButton.IsVisible.OnNext(isEnabled);
        }).InScopeOf(subscriptions);

        // Discards the poll's edits back to its initial data, then forces that data into the
        // fields.
        Reset = new AsyncOperation(async ct =>
        {
            this.postingPoll.ResetToInitial();
            this.postingPoll.WriteDataInto(this, true);
        });
    }

    public async Task ProcessSave(CancellationToken ct)
    {
        // Invalid input stops here: nothing is sent and Saved keeps its previous value.
        this.fields.Validate();

        if (this.fields.AreValid)
        {
            postingPoll.ReadDataFrom(this);

            try
            {
                await this.postingPoll.Save().HandleUnauthorized(true).WithLogging().InvokeAsync(ct);
                this.Saved = true;
                // After a successful save the poll's data is written back into the fields without
                // forcing.
                this.postingPoll.WriteDataInto(this, forceSet: false);
                
                this.logger.Debug("Save poll request performed.");
            }
            catch (Exception)
            {
                // Any exception from the save chain is caught here and only clears Saved.
                this.Saved = false;
            }

            return;
        }
        
        this.logger.Debug("Final image validation failed.");
    }
    
    public AsyncOperation Reset { get; }
    public PostingPoll Poll => postingPoll;
    public bool Saved { get; private set; }
    public bool IsCustom { get; set; }
    public PollChanged Changed { get; }
    public AsyncOperation Save { get; }
    public TextButtonViewModel DeactivateButton { get; }
    public TextButtonViewModel AddOptionButton { get; }
    public TextButtonViewModel SaveButton { get; }


    public EditableOptionViewModel AddOption(string data = null)
    {
        // Numbering follows the current count, so with three options the new one is titled Option
        // 4; added options have no validation rules.
        var result = new EditableOptionViewModel(Options.Count() + 1);
        
        // Null or blank data leaves the new option empty.
        if (!data.IsNullOrWhiteSpaceString())
        {
            result.Set(data);
        }

        this.Options.Add(result);
        return result;
    }

    public bool RelatesTo(PostingPoll poll) => poll == postingPoll;
    public bool IsValid => this.fields.AreValid;

    public void Validate()
    {
        this.fields.Validate();
    }

    public override string ToString() => $"Poll: {Question.CurrentValue}";
}
