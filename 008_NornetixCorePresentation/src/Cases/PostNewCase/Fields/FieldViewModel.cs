using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// A base class for a view model of a field.
/// </summary>
public abstract class FieldViewModel : IValidatable
{
    /// <summary>
    /// A validation subject.
    /// </summary>
    protected BehaviorSubject<bool> isInvalid = new(false);

    /// <summary>
    /// An "enabled" subject.
    /// </summary>
    private readonly BehaviorSubject<bool> enabled = new(true);

    /// <summary>
    /// A "changed" subject.
    /// </summary>
    private readonly BehaviorSubject<bool> changed = new(false);

    /// <summary>
    /// A "visible" subject.
    /// </summary>
    private readonly BehaviorSubject<bool> visible = new(true);

    /// <summary>
    /// Gets a title of the field.
    /// </summary>
    public string Title { get; init; }

    /// <summary>
    /// Gets a tip (hint) of the field.
    /// </summary>
    public string Tip { get; init; }

    /// <summary>
    /// Gets an observable indicator showing whether the field contains invalid data.
    /// </summary>
    public IObservable<bool> IsInvalid => isInvalid;

    /// <summary>
    /// Gets a value indicating whether the field contains invalid data.
    /// </summary>
    public bool CurrentIsInvalid => isInvalid.Value;

    /// <summary>
    /// Gets an observable indicator showing whether the field is enabled.
    /// </summary>
    public IObservable<bool> Enabled => enabled;

    /// <summary>
    /// Gets an observable indicator showing whether the field is visible.
    /// </summary>
    public IObservable<bool> Visible => visible;

    private Trigger validationMode = Trigger.OnChange | Trigger.OnFinishEditing;

    /// <summary>
    /// Gets or sets a validation mode for the field.
    /// </summary>
    public Trigger ValidationMode
    {
        get => validationMode;
        init
        {
            validationMode = value;

            if (value.HasFlag(Trigger.OnInit))
            {
                Validate();
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the field is enabled.
    /// </summary>
    public bool CurrentEnabled
    {
        get => enabled.Value;
        set => enabled.OnNext(value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether the field is visible.
    /// </summary>
    public bool CurrentVisible
    {
        get => visible.Value;
        set => visible.OnNext(value);
    }

    /// <summary>
    /// Gets an observable indicator showing whether the field has been changed since the last save.
    /// </summary>
    public IObservable<bool> Changed => changed;

    /// <summary>
    /// Gets a value indicating whether the field has been changed since the last save.
    /// </summary>
    public bool CurrentChanged
    {
        get => changed.Value;
        protected set
        {
            // Only real transitions are published, so subscribers to Changed don't get a repeated
            // true on every edit.
            if (changed.Value != value)
            {
                changed.OnNext(value);
            }
        }
    }

    /// <summary>
    /// Reflects the last validation result, not the current value; it stays stale until Validate
    /// runs again.
    /// </summary>
    bool IValidatable.IsValid => !CurrentIsInvalid;

    void IValidatable.Validate()
    {
        Validate();
    }

    /// <summary>
    /// Resets validation messages for the field.
    /// </summary>
    public void ResetValidation()
    {
        // Clears the invalid state without running the rules; the next validation may set it
        // again.
        isInvalid.OnNext(false);
    }

    /// <summary>
    /// Sets the "is invalid" state to true regardless of the content.
    /// </summary>
    public void ForceToBeInvalid()
    {
        // Stays invalid until ResetValidation or the next Validate overwrites it.
        isInvalid.OnNext(true);
    }

    /// <summary>
    /// Marks the field as "saved" while clearing the "changed" indicator.
    /// </summary>
    public void MarkSaved() => CurrentChanged = false;

    internal abstract void Validate();

    /// <summary>
    /// Checks whether a validation rule is present.
    /// </summary>
    /// <typeparam name="TValidationRule">A type of a validation rule.</typeparam>
    /// <returns>True if the rule is present, false otherwise.</returns>
    public abstract bool Is<TValidationRule>() where TValidationRule : IValidationRule;

    /// <summary>
    /// Resets the field to its default value.
    /// </summary>
    public abstract void ResetToDefault();
}

/// <inheritdoc cref="FieldViewModel" />
public class FieldViewModel<T> : FieldViewModel
{
    private readonly BehaviorSubject<T> value;
    private bool dataSetByUser;
    protected Func<T> DefaultValue;
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    /// <inheritdoc />
    public FieldViewModel(Func<T> defaultValue)
    {
        DefaultValue = defaultValue;
        // The factory runs here and again on every reset, so it can hand out a fresh value each
        // time.
        value = new BehaviorSubject<T>(defaultValue() ?? default!);

        if (ValidationMode.HasFlag(Trigger.OnInit))
        {
            Validate();

            logger.Debug($"{Title}: Validated on init.");
        }
    }

    /// <inheritdoc />
    public FieldViewModel(T defaultValue = default!) : this(() => defaultValue)
    {
    }

    /// <summary>
    /// Gets a list of validation rules.
    /// </summary>
    public ValidationRuleSet<T> ValidationRules { get; } = new();

    /// <summary>
    /// Resets the field to its default value.
    /// </summary>
    public override void ResetToDefault()
    {
        // Reset bypasses Set: CurrentChanged and the user-data flag keep their values, and no
        // validation runs.
        value.OnNext(DefaultValue());
        logger.Debug($"{Title}: Value reset to {DefaultValue()}.");
    }

    /// <summary>
    /// Gets an observable value of the field.
    /// </summary>
    public IObservable<T> Value => value;

    /// <summary>
    /// Gets a current value of the field.
    /// </summary>
    public T CurrentValue => value.Value;

    /// <summary>
    /// Triggers initial initialization of the field.
    /// </summary>
    /// <param name="initialValue">An initial value.</param>
    public void Init(T initialValue)
    {
        // After any Set, Init is ignored, so a value the user entered is never overwritten. Init
        // itself neither marks the field changed nor validates.
        if (dataSetByUser)
        {
            logger.Debug($"{Title}: Initialization skipped because field contains fresh data.");
            return;
        }

        value.OnNext(initialValue);
        logger.Debug($"{Title}: Value initialized with {initialValue}.");
    }

    /// <summary>
    /// Sets a new value for the field.
    /// </summary>
    /// <param name="newValue"><see cref="T"/>.</param>
    public void Set(T newValue)
    {
        Set(newValue, false);
    }

    /// <summary>
    /// Sets a new value for the field ignoring the current value if new and old are the same.
    /// </summary>
    /// <param name="newValue"><see cref="T"/>.</param>
    public void ForceSet(T newValue)
    {
        Set(newValue, true);
    }

    private void Set(T newValue, bool force)
    {
        if (newValue is null)
        {
            // The field can't withstand nulls.
            return;
        }

        // Raised even when the value is equal and nothing is emitted, so any non-null Set blocks
        // later Init calls.
        dataSetByUser = true;

        // Equality uses T.Equals. ForceSet re-emits, marks changed and revalidates even when the
        // value is equal.
        if (force || !newValue.Equals(value.Value))
        {
            // Changed is raised before the value is published, so value subscribers already see
            // CurrentChanged as true.
            CurrentChanged = true;
            value.OnNext(newValue);

            logger.Debug($"{Title}: Value set to {newValue}.");

            if (ValidationMode.HasFlag(Trigger.OnChange))
            {
                Validate();

                logger.Debug($"{Title}: Validated on change.");
            }
        }
    }

    /// <summary>
    /// Triggers validation manually.
    /// </summary>
    public void ValidateManually()
    {
        // Runs only when OnFinishEditing is in ValidationMode; otherwise the call does nothing.
        if (ValidationMode.HasFlag(Trigger.OnFinishEditing))
        {
            Validate();

            logger.Debug($"{Title}: Validated manually.");
        }
    }

    internal override void Validate()
    {
        // Validate value.
        var isValid = ValidationRules.IsValid(value.Value);
        logger.Debug($"{Title}: IsValid: {isValid}.");
        // Published on every validation, even when unchanged, because BehaviorSubject doesn't
        // filter repeated values.
        isInvalid.OnNext(!isValid);
    }

    /// <inheritdoc />
    public override bool Is<TValidationRule>() => ValidationRules.Has<TValidationRule>();
}
