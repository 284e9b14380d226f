/*
 * Groups the fields that describe an image in a case: date, image type, operation type,
 * description and comments. Validation and resetting are delegated to one FieldsCollection over
 * those fields. Each field gets its starting value from the function passed to it: the current
 * local time, Photo, the first operation in the source, or an empty string. The constructor builds
 * the operation source from the posting case, and that source is disposed with the caller's
 * subscriptions. Enumerating the form yields the same fields, which MarkSaved and Changed rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class ImageMetadataFormViewModel : IFieldsCollection
{
    private readonly FieldsCollection fields;

    public FieldViewModel<DateTime?> ImageDate { get; set; } = new(() => DateTime.Now)
    {
        Title = Localizer.Localize("Image Date"),
    };

    public SelectFieldViewModel<ImageType> ImageType { get; set; } = new(_ => global::Nornetix.Core.Data.Cases.PostNewCase.ImageType.Photo)
    {
        Title = Localizer.Localize("Image Type"),
        DataSource = new EnumDataSource<ImageType>(),
        ValidationRules =
        {
            new FieldIsRequiredRule()
        }
    };

    /// <summary>
    /// If the operations source has no items, First() throws when the field calls this function.
    /// </summary>
    public SelectFieldViewModel<Models.Others.OperationType> OperationType { get; set; } = new(source => source.Items.First())
    {
        Title = Localizer.Localize("Operation Type"),
        ValidationRules =
        {
            new FieldIsRequiredRule()
        }
    };

    public EditTextFieldViewModel ContentDescription { get; set; } = new EditTextFieldViewModel(string.Empty)
    {
        Title = Localizer.Localize("Description")
    };

    public EditTextFieldViewModel Comments { get; set; } = new EditTextFieldViewModel(string.Empty)
    {
        Title = Localizer.Localize("AddNewCaseComments")
    };

    public ImageMetadataFormViewModel(IPostingCase postingCase, CompositeDisposable subscriptions)
    {
        // The source is scoped to the caller's subscriptions rather than to this form, so it lives
        // as long as they do.
        OperationType.DataSource =
            new OperationsDataSource(postingCase.SelfOrResolve()).InScopeOf(subscriptions);
        // This argument order is the order in which enumeration, MarkSaved and Changed visit the
        // fields.
        fields = new FieldsCollection(ImageDate, ImageType, OperationType, ContentDescription, Comments);
    }

    public void Validate()
    {
        fields.Validate();
    }

    public bool AreValid => fields.AreValid;

    public void ResetAll()
    {
        fields.ResetAll();
    }

    public void ResetValidation()
    {
        fields.ResetValidation();
    }

    public void MarkSaved()
    {
        foreach (var field in this) field.MarkSaved();
    }

    /// <summary>
    /// True when any single field reports a changed current value.
    /// </summary>
    public bool Changed => this.Any(x => x.CurrentChanged);

    public IEnumerator<FieldViewModel> GetEnumerator()
    {
        return fields.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
