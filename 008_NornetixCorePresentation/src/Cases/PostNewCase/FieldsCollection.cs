/*
 * Groups form field view models for bulk validation, reset and change tracking. Validation is
 * handed to a ValidatableCollection built from the same fields. Changed is true when any field
 * reports a current change, or after Invalidate forced it. MarkSaved clears both. Enumeration
 * returns a snapshot of the fields.
 */
using System.Collections;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

// Manages the states of all its fields.
public class FieldsCollection : IFieldsCollection
{
    /// <summary>
    /// Kept as passed in; a lazy sequence given to the second constructor is enumerated again by
    /// every loop over it.
    /// </summary>
    private readonly IEnumerable<FieldViewModel> fields;
    private readonly ValidatableCollection validatableCollection;
    
    /// <summary>
    /// Set by Invalidate so that Changed reports true even when no field differs; only MarkSaved
    /// clears it.
    /// </summary>
    private bool considerChanged;
    
    public FieldsCollection(params FieldViewModel[] fields)
    {
        this.fields = fields;
        validatableCollection = new ValidatableCollection(fields);
    }

    public FieldsCollection(IEnumerable<FieldViewModel> fields)
    {
        this.fields = fields;
        validatableCollection = new ValidatableCollection(fields);
    }

    public void Validate()
    {
        validatableCollection.Validate();
    }

    public bool AreValid => validatableCollection.AreValid;

    // Revert all fields to their default values
    public void ResetAll()
    {
        foreach (var field in fields)
        {
            field.ResetToDefault();
        }
    }
    
    // Reset the validation state of all fields
    public void ResetValidation()
    {
        foreach (var field in fields)
        {
            field.ResetValidation();
        }
    }
    
    /// <summary>
    /// For example, after Invalidate with no field edited this is true, and after MarkSaved it
    /// stays false until some field reports a change.
    /// </summary>
    public bool Changed => considerChanged || fields.Any(x => x.CurrentChanged);

    public void MarkSaved()
    {
        foreach (var field in fields)
        {
            field.MarkSaved();
        }

        // Cleared after the fields are marked saved, so a forced change does not survive a save.
        considerChanged = false;
    }

    #region IEnumerable
    
    public IEnumerator<FieldViewModel> GetEnumerator()
    {
        // Copy fields to return the field enumerator (that may be changed).
        return fields.ToList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    
    #endregion
    
    public override string ToString()
    {
        // Joins the field titles with "; " inside brackets; an empty collection gives a fixed
        // message.
        return fields.Any()
            ? "Fields: [" + fields.Select(x => x.Title).JoinStringsWithoutSkipping("; ") + "]"
            : "Empty fields collection.";
    }
    
    public void Invalidate()
    {
        // Used to force a later Form submission through when the form is set to skip unchanged
        // data.
        considerChanged = true;
    }
}
