/*
 * Maps a topic contract onto the Topic model, building its notes and note files inline, and
 * converts topic notes and their files in both directions. The note converters call the file
 * converters for the attachment lists, which are named TopicNoteFiles on the contract and
 * NoteAttachments on the model. The two contract-to-model paths treat mobile positions
 * differently: AsTopic fills them from the plain start and end positions, while AsTopicNote sets
 * them to null.
 */
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.Topics.Models;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.DataContracts.Topics;

namespace Nornetix.Core.BusinessLogic.Mapping;

public static class TopicsConverter
{
    /// <summary>
    /// A null contract gives null. Id, Title and ContentUrl go to the constructor and are assigned
    /// again in the initializer with the same values. A null PrimaryImages becomes an empty array,
    /// and the other content lists are assigned as given. TopicNotes and each note's TopicNoteFiles
    /// are read without a null check, so a null list throws ArgumentNullException.
    /// </summary>
    public static Topic? AsTopic(this TopicContract? contract)
    {
        if (contract == null) return null;

        // Unlike AsTopicNote, each note built here takes its mobile positions from StartPosition
        // and EndPosition and copies IsPreferendSection, and each file gets its TopicNoteId. The
        // notes list is typed as ITopicNote.
        return new Topic(contract.Id, contract.Title, contract.ContentUrl)
        {
            Id = contract.Id,
            Title = contract.Title,
            ContentUrl = contract.ContentUrl,
            Format = contract.Format,
            IsMarketingTopic = contract.IsMarketingTopic,
            Speciality = contract.Speciality,
            QuestionsCount = contract.QuestionsCount,
            CasesCount = contract.CasesCount,
            VideosCount = contract.VideosCount,
            PodcastsCount = contract.PodcastsCount,
            EvidencesCount = contract.EvidencesCount,
            TechniquesCount = contract.TechniquesCount,
            PrimaryImages = contract.PrimaryImages ?? new LinkedImage[0],
            PrimaryPodcast = contract.PrimaryPodcast,
            Articles = contract.Articles,
            Questions = contract.Questions,
            TopicNotes = contract.TopicNotes.Select(noteContract => new TopicNote
            {
                NoteId = noteContract.TopicNoteId,
                TopicId = noteContract.TopicId,
                UserId = noteContract.UserId,
                Style = noteContract.Style,
                Text = noteContract.Text,
                RangySelection = noteContract.RangySelection,
                StartPosition = noteContract.StartPosition,
                EndPosition = noteContract.EndPosition,
                MobileStartPosition = noteContract.StartPosition,
                MobileEndPosition = noteContract.EndPosition,
                IsPublic = noteContract.IsPublic,
                Number = noteContract.Number,
                IsNote = noteContract.IsNote,
                IsHighlight = noteContract.IsHighlight,
                HighlightNumber = noteContract.HighlightNumber,
                IsPreferendSection = noteContract.IsPreferendSection,
                HighlightText = noteContract.HighlightText,
                SpecialtyId = noteContract.SpecialtyId,
                ReinforceCounter = noteContract.ReinforceCounter,
                ActionDate = noteContract.ActionDate,
                NoteAttachments = noteContract.TopicNoteFiles.Select(noteFileContract => new TopicNoteFile(noteFileContract.TopicNoteFileId)
                {
                    TopicNoteId = noteFileContract.TopicNoteId,
                    UserId = noteFileContract.UserId,
                    UploadFileTypeId = noteFileContract.UploadFileTypeId,
                    BacketPath = noteFileContract.BacketPath,
                    ImageThumbnailFileBacketPath = noteFileContract.ImageThumbnailFileBacketPath,
                    Name = noteFileContract.Name,
                    IsPublic = noteFileContract.IsPublic,
                    ActionDate = noteFileContract.ActionDate
                }).ToList<INoteAttachment>()
            }).ToList<ITopicNote>(),
            Cases = contract.Cases,
            Videos = contract.Videos,
            Podcasts = contract.Podcasts,
            Cards = contract.Cards,
            BulletsBreakdownUrl = contract.BulletsBreakdownUrl,
            ContentSettingsUrl = contract.ContentSettingsUrl,
            ContentStatsUrl = contract.ContentStatsUrl
        };
    }
    
    /// <summary>
    /// NoteAttachmentId becomes TopicNoteFileId; no parent note id is written.
    /// </summary>
    public static TopicNoteFileContract AsTopicNoteFileContract(this TopicNoteFile file)
    {
        return new TopicNoteFileContract
        {
            TopicNoteFileId = file.NoteAttachmentId,
            UserId = file.UserId,
            UploadFileTypeId = file.UploadFileTypeId,
            BacketPath = file.BacketPath,
            ImageThumbnailFileBacketPath = file.ImageThumbnailFileBacketPath,
            Name = file.Name,
            IsPublic = file.IsPublic,
            ActionDate = file.ActionDate
        };
    }

    /// <summary>
    /// Expects every attachment to be a TopicNoteFile: any other type makes the as-cast yield null,
    /// and the field reads in AsTopicNoteFileContract then throw NullReferenceException. Mobile
    /// positions, ReinforceCounter and IsPreferendSection are not written to the contract.
    /// </summary>
    public static TopicNoteContract AsTopicNoteContract(this TopicNote note)
    {
        return new TopicNoteContract
        {
            TopicNoteId = note.NoteId,
            TopicId = note.TopicId,
            UserId = note.UserId,
            Style = note.Style,
            Text = note.Text,
            RangySelection = note.RangySelection,
            StartPosition = note.StartPosition,
            EndPosition = note.EndPosition,
            IsPublic = note.IsPublic,
            Number = note.Number,
            IsNote = note.IsNote,
            IsHighlight = note.IsHighlight,
            HighlightNumber = note.HighlightNumber,
            HighlightText = note.HighlightText,
            SpecialtyId = note.SpecialtyId,
            ActionDate = note.ActionDate,
            TopicNoteFiles = note.NoteAttachments.Select(attachment => (attachment as TopicNoteFile)!.AsTopicNoteFileContract()).ToList()
        };
    }

    /// <summary>
    /// Mobile positions are set to null explicitly, so a note read this way never has them, unlike
    /// notes built by AsTopic. IsPreferendSection is left at the model's default.
    /// </summary>
    public static TopicNote AsTopicNote(this TopicNoteContract contract)
    {
        return new TopicNote
        {
            NoteId = contract.TopicNoteId,
            TopicId = contract.TopicId,
            UserId = contract.UserId,
            Style = contract.Style,
            Text = contract.Text,
            RangySelection = contract.RangySelection,
            StartPosition = contract.StartPosition,
            EndPosition = contract.EndPosition,
            IsPublic = contract.IsPublic,
            Number = contract.Number,
            IsNote = contract.IsNote,
            IsHighlight = contract.IsHighlight,
            HighlightNumber = contract.HighlightNumber,
            HighlightText = contract.HighlightText,
            SpecialtyId = contract.SpecialtyId,
            ReinforceCounter = contract.ReinforceCounter,
            MobileStartPosition = null,
            MobileEndPosition = null,
            ActionDate = contract.ActionDate,
            NoteAttachments = contract.TopicNoteFiles.Select(attachment => attachment.AsTopicNoteFile()).ToList<INoteAttachment>()
        };
    }
    
    /// <summary>
    /// The file id goes into the constructor. TopicNoteId is left at its default, unlike the inline
    /// file mapping in AsTopic.
    /// </summary>
    public static TopicNoteFile AsTopicNoteFile(this TopicNoteFileContract contract)
    {
        return new TopicNoteFile(contract.TopicNoteFileId)
        {
            UserId = contract.UserId,
            UploadFileTypeId = contract.UploadFileTypeId,
            BacketPath = contract.BacketPath,
            ImageThumbnailFileBacketPath = contract.ImageThumbnailFileBacketPath,
            Name = contract.Name,
            IsPublic = contract.IsPublic,
            ActionDate = contract.ActionDate
        };
    }
}
