/*
 * Holds the metadata form for one video: its date, its type, its operation type and a description.
 * The operation-type choices come from the posting case. Validation, reset, saved-state marking
 * and change detection all go through one FieldsCollection built in the constructor.
 */
using System.Collections;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class VideoMetadataFormViewModel : IFieldsCollection
{
    private readonly FieldsCollection fields;

    /// <summary>
    /// The default is a function, so each reset takes the current time instead of the time the form
    /// was created.
    /// </summary>
    public FieldViewModel<DateTime?> VideoDate { get; set; } = new(() => DateTime.Now)
    {
        Title = "Video Date".Localize()
    };

    public SelectFieldViewModel<VideoType> VideoType { get; set; } = new(_ => Nornetix.Core.Data.Cases.PostNewCase.VideoType.PatientVideo)
    {
        Title = "Video Type".Localize(),
        DataSource = new EnumDataSource<VideoType>(),
        ValidationRules = { new FieldIsRequiredRule() }
    };

    /// <summary>
    /// The default is the first item of the data source. First() throws if the source has no items
    /// at the time of a reset.
    /// </summary>
    public SelectFieldViewModel<OperationType> OperationType { get; set; } = new(source => source.Items.First())
    {
        Title = "Operation Type".Localize(),
        ValidationRules = { new FieldIsRequiredRule() }
    };


    public EditTextFieldViewModel ContentDescription { get; set; } = new(string.Empty)
    {
        Title = "Description".Localize()
    };

    public VideoMetadataFormViewModel(IPostingCase postingCase, CompositeDisposable subscriptions)
    {
        // The data source is set here, after the field initializers, and is tied to the caller's
        // subscriptions for its lifetime.
        OperationType.DataSource = new OperationsDataSource(postingCase.SelfOrResolve())
            .InScopeOf(subscriptions);


        // Fields not passed in here are not validated or reset, and are not enumerated.
        fields = new FieldsCollection(
            VideoDate,
            VideoType,
            OperationType,
            ContentDescription
        );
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
        foreach (var field in this)
        {
            field.MarkSaved();
        }
    }

    /// <summary>
    /// True as soon as any field's current value differs from its saved state, and false again
    /// after MarkSaved.
    /// </summary>
    public bool Changed => this.Any(x => x.CurrentChanged);

    public IEnumerator<FieldViewModel> GetEnumerator() => fields.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
