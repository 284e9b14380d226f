/*
 * Collects uploaded items under one operation type that serves as the group's key. Comparing
 * groups compares only those keys, so sorting groups follows the operation type's own ordering.
 */
using System;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class UploadedItemGroupViewModel : IComparable<UploadedItemGroupViewModel>
{
    private readonly EditableCollection<UploadedItemViewModel> items = new();

    public UploadedItemGroupViewModel(Nornetix.Core.Data.Cases.PostNewCase.OperationTypeInfo id)
    {
        Id = id;
    }

    public string Title { get; set; }
    public IEditableCollection<UploadedItemViewModel> Items => items;
    public Nornetix.Core.Data.Cases.PostNewCase.OperationTypeInfo Id { get; set; }

    public int CompareTo(UploadedItemGroupViewModel other)
    {
        // Title and Items play no part in the ordering.
        return Id.CompareTo(other.Id);
    }
}
