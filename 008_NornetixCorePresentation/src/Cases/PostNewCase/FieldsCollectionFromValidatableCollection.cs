/*
 * Adapts a ValidatableCollection to IFieldsCollection so that Form can use it. Validation and
 * validity are passed through to it. Reset and save are no-ops, Changed is always true, and
 * enumeration yields no fields.
 */
using System.Collections;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class FieldsCollectionFromValidatableCollection : IFieldsCollection
{
    private readonly ValidatableCollection validatableCollection;
    
    public FieldsCollectionFromValidatableCollection(ValidatableCollection fields)
    {
        validatableCollection = fields;
    }

    public void Validate()
    {
        validatableCollection.Validate();
    }

    public bool AreValid => validatableCollection.AreValid;

    public void ResetAll() { }
    
    public void ResetValidation() { }
    
    /// <summary>
    /// Always true, so Form's option to skip unchanged data never skips a form backed by this
    /// adapter.
    /// </summary>
    public bool Changed => true;

    public void MarkSaved() { }

    #region IEnumerator
    
    public IEnumerator<FieldViewModel> GetEnumerator()
    {
        // Yields nothing; the wrapped collection's items are not exposed as field view models.
        yield break;
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    
    #endregion
    
    public override string ToString()
    {
        return validatableCollection.ToString();
    }
}
