/*
 * Attachment that streams itself on Uploading, Uploaded and Changed. It copies its data, URI or
 * metadata into an UploadedItemViewModel or into a ReplaySubject of Uri.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface IAttachment
{
    bool IsImage { get; }
    IObservable<IAttachment> Uploading { get; }
    IObservable<IAttachment> Uploaded { get; }
    IObservable<IAttachment> Changed { get; }
    void WriteDataInto(UploadedItemViewModel item);
    void WriteUriInto(ReplaySubject<Uri> item);
    void WriteMetadataInto(UploadedItemViewModel item);
}
