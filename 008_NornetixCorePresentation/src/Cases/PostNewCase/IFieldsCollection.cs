/*
 * Enumerable set of field view models with collection-wide validation, resets, saved marking and a
 * Changed flag.
 */
using System.Collections.Generic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface IFieldsCollection : IEnumerable<FieldViewModel>
{
    void Validate();
    bool AreValid { get; }
    void ResetAll();
    void ResetValidation();
    void MarkSaved();
    bool Changed { get; }
}
