/*
 * Configures and runs the submission of form data through a fluent builder. Callers set the fields
 * and either a submittable or a saveable factory. They can also set a completion subject, a busy
 * subject, an action to run before submitting and two flags. Submit validates, runs that action,
 * then invokes the submission with loader, logging and unauthorized handling. After that it marks
 * the fields saved, optionally resets them and signals completion. It returns true on success or
 * when an unchanged form is skipped, and false when not configured, invalid or failing.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class Form
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    private IFieldsCollection? fields;
    private ISubject<bool>? isCompleted;
    private Func<ISubmittable>? submittable;
    private bool skipSubmissionIfNothingIsChanged;
    /// <summary>
    /// Defaults to true; only DoNotResetFieldsAfterSuccessSubmission turns it off.
    /// </summary>
    private bool resetFieldsAfterSuccessSubmission = true;
    private Func<ISaveable>? saveable;
    private ISubject<bool>? isBusy;
    private Action? loadData;
    
    /// <summary>
    /// The submittable takes precedence when both factories are set, and each access calls the
    /// factory again.
    /// </summary>
    private IAsyncMethod? SubmitForm => 
        submittable is null 
            ? saveable?.Invoke().Save()
            : submittable.Invoke().Submit();
    
    /// <summary>
    /// Same precedence as SubmitForm; it is read for the null check and for log text, so the
    /// factory runs several times per Submit.
    /// </summary>
    private object? Data => 
        submittable is null 
            ? saveable?.Invoke()
            : submittable.Invoke();
    
    public Form LoadData(Action action)
    {
        loadData = action;
        return this;
    }

    public Form With(IFieldsCollection fields)
    {
        this.fields = fields;
        return this;
    }
    
    public Form With(ValidatableCollection fields)
    {
        this.fields = new FieldsCollectionFromValidatableCollection(fields);
        return this;
    }

    public Form WithCompletion(ISubject<bool> isCompleted)
    {
        this.isCompleted = isCompleted;
        return this;
    }

    public Form With(Func<ISubmittable> data)
    {
        submittable = data;
        return this;
    }
    
    public Form With(Func<ISaveable> data)
    {
        saveable = data;
        return this;
    }
    
    public Form WithLoader(ISubject<bool>? isBusy)
    {
        this.isBusy = isBusy;
        return this;
    }
    
    public Form DoNotSubmitIfNothingIsChanged()
    {
        skipSubmissionIfNothingIsChanged = true;
        return this;
    }
    
    public Form DoNotResetFieldsAfterSuccessSubmission()
    {
        resetFieldsAfterSuccessSubmission = false;
        return this;
    }
    
    public async Task<bool> Submit(CancellationToken cancellationToken)
    {
        // With no data factory or no fields, nothing is validated or sent.
        if (Data is null || fields is null)
            return false;

        if (skipSubmissionIfNothingIsChanged && !fields.Changed)
        {
            logger.Debug($"Form {Data} is not submitted because data in {fields} are not changed.");
            // A skip counts as success but neither marks the fields saved nor emits completion.
            return true;
        }
        
        fields.Validate();

        if (fields.AreValid)
        {
            try
            {
                // Runs inside the try, so an exception here is logged and yields false, just like
                // a failed submission.
                loadData?.Invoke();
                
                // Non-null here because Data being non-null means one of the factories is set.
                await SubmitForm!
                    .TryToShowLoader(isBusy)
                    .Log($"Submit {Data} as part of {fields} submission.")
                    .HandleUnauthorized(true)
                    .InvokeAsync(cancellationToken);
                // Reached only when the awaited submission finishes without throwing.
                fields.MarkSaved();

                if (resetFieldsAfterSuccessSubmission)
                {
                    fields.ResetAll();
                    fields.ResetValidation();
                }

                isCompleted?.OnNext(true);
                return true;
            }
            catch (Exception e)
            {
                // All exceptions, including a cancellation raised by the token, are logged and
                // turn into a false result.
                logger.Error("Form submission failed.", e);
            }
        }
        else
        {
            logger.Debug("Form validation failed.");
        }

        return false;
    }
}
