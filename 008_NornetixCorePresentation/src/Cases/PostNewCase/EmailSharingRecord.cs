/*
 * Wraps one email address the case has already been shared with, so it can sit in the email
 * sharing collection and appear as a sharing record row whose name is that address.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EmailSharingRecord : INotifySave<EmailSharingRecord>
{
    private readonly CaseEmailToHaveBeenSharedWith email;

    public EmailSharingRecord(CaseEmailToHaveBeenSharedWith email)
    {
        this.email = email;
    }

    public void WriteDataInto(SharingRecordViewModel sharingRecordViewModel)
    {
        sharingRecordViewModel.UserOrGroupName = email.Email;
    }

    private readonly Subject<EmailSharingRecord> saved = new();

    public IObservable<EmailSharingRecord> Saved => saved;
}
