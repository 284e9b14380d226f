/*
 * Maps question-bank data contracts onto business-logic question models, and converts question
 * notes and their files in both directions. AsQuestion builds a full question: it hands the body,
 * media, references and answer statistics to the AsModel overloads, which pass null through, and
 * it builds the notes inline. AsLinkedQuestion wraps AsQuestion and the error converter. The
 * AsContract overloads work the other way, turning a QuestionScope into lower-case text.
 */
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.DataContracts.QBank;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.BusinessLogic.Mapping;

public static class QuestionConverter
{
    /// <summary>
    /// None and All are checked first, so they come out as the single words "none" and "all". Any
    /// other value is split by GetUniqueFlags, each part is turned into its lower-cased name, and
    /// the parts are joined with '|'. A value made of two flags therefore gives "first|second", in
    /// the order GetUniqueFlags yields them. This overload never returns null.
    /// </summary>
    public static string? AsContract(this QuestionScope scope)
    {
        if (scope == QuestionScope.None)
        {
            return "none";
        }

        if (scope == QuestionScope.All)
        {
            return "all";
        }
        
        var uinqueScopes = scope.GetUniqueFlags().Cast<QuestionScope>();
        return string.Join("|", uinqueScopes.Select(x => x.ToString().ToLower()));
    }

    /// <summary>
    /// Null stays null, so callers can pass an optional scope straight through; a value goes to the
    /// non-nullable overload.
    /// </summary>
    public static string? AsContract(this QuestionScope? scope)
    {
        if (scope.HasValue)
        {
            return scope.Value.AsContract();
        }

        return null;
    }

    /// <summary>
    /// A null contract gives null. Illustrations, Videos and References use ?., so a missing list
    /// becomes a null array. Body and AnswersDistribution go through AsModel overloads that pass
    /// null through.
    /// </summary>
    public static Question? AsQuestion(this QuestionContract? contract)
    {
        if (contract == null) return null;

        // QuestionNotes and each note's NoteAttachments are read without a null check, so a null
        // list throws ArgumentNullException. The notes are built here rather than through
        // AsQuestionNote; unlike that method, this path copies IsPreferendSection and sets each
        // file's TestQuestionNoteId.
        return new Question
        {
            QuestionReference = contract.QuestionReference,
            Identifier = contract.Identifier,
            Topic = contract.Topic,
            Speciality = contract.Speciality,
            Body = contract.Body.AsModel(),
            Answer = contract.Answer,
            Discussion = contract.Discussion,
            ResponseImages = contract.Illustrations?.Select(x => x.AsModel()).ToArray(),
            ResponseVideos = contract.Videos?.Select(x => x.AsModel()).ToArray(),
            References = contract.References?.Select(x => x.AsModel()).ToArray(),
            ReferencesCount = contract.ReferencesCount,
            AnswersDistribution = contract.AnswersDistribution.AsModel(),
            IsTagged = contract.IsTagged,
            Progress = contract.Progress,
            AutoUpdateProgress = contract.AutoUpdateProgress,
            AutoUpdateProgressConfig = contract.AutoUpdateProgressConfig,
            QuestionNotes = contract.QuestionNotes.Select(noteContract => new QuestionNote
            {
                NoteId = noteContract.TestQuestionNoteId,
                TestQuestionId = noteContract.TestQuestionId,
                UserId = noteContract.UserId,
                Style = noteContract.Style,
                Text = noteContract.Text,
                RangySelection = noteContract.RangySelection,
                StartPosition = noteContract.StartPosition,
                EndPosition = noteContract.EndPosition,
                IsPublic = noteContract.IsPublic,
                Number = noteContract.Number,
                IsNote = noteContract.IsNote,
                IsHighlight = noteContract.IsHighlight,
                HighlightNumber = noteContract.HighlightNumber,
                IsPreferendSection = noteContract.IsPreferendSection,
                HighlightText = noteContract.HighlightText,
                SpecialtyId = noteContract.SpecialtyId,
                MobileStartPosition = noteContract.MobileStartPosition,
                MobileEndPosition = noteContract.MobileEndPosition,
                ReinforceCounter = noteContract.ReinforceCounter,
                ActionDate = noteContract.ActionDate,
                NoteAttachments = noteContract.NoteAttachments.Select(noteFileContract => new QuestionNoteFile(noteFileContract.TestQuestionNoteFileId)
                {
                    TestQuestionNoteId = noteFileContract.TestQuestionNoteId,
                    UserId = noteFileContract.UserId,
                    UploadFileTypeId = noteFileContract.UploadFileTypeId,
                    BacketPath = noteFileContract.BacketPath,
                    ImageThumbnailFileBacketPath = noteFileContract.ImageThumbnailFileBacketPath,
                    Name = noteFileContract.Name,
                    IsPublic = noteFileContract.IsPublic,
                    ActionDate = noteFileContract.ActionDate
                }).ToList<INoteAttachment>()
            }).ToList()
        };
    }

    /// <summary>
    /// A null contract gives null. AnswerOptions, Images and Videos are read without a check, so a
    /// null list throws ArgumentNullException. A null element inside a list maps to a null entry
    /// through that element's AsModel.
    /// </summary>
    public static QuestionBody? AsModel(this QuestionBodyContract? contract)
    {
        if (contract == null) return null;

        return new QuestionBody
        {
            QuestionText = contract.QuestionText,
            AnswerOptions = contract.AnswerOptions.Select(x => x.AsModel()).ToArray(),
            Images = contract.Images.Select(x => x.AsModel()).ToArray(),
            Videos = contract.Videos.Select(x => x.AsModel()).ToArray(),
            ErrorStatus = contract.ErrorStatus
        };
    }

    /// <summary>
    /// Copies only the Reference text; AsQuestion still calls it for References.
    /// </summary>
    [Obsolete]
    public static ReferenceItem? AsModel(this ReferenceItemContract? contract)
    {
        if (contract == null) return null;

        return new ReferenceItem
        {
            Reference = contract.Reference
        };
    }

    public static AnswersDistribution? AsModel(this AnswersDistributionContract? contract)
    {
        if (contract == null) return null;

        return new AnswersDistribution()
        {
            TotalAnswers = contract.TotalAnswers,
            AnswersPerOption = contract.AnswersPerOption
        };
    }
    
    public static QuestionImage? AsModel(this QuestionImageContract? contract)
    {
        if (contract == null) return null;

        return new QuestionImage
        {
            Name = contract.Name,
            Link = contract.Link
        };
    }

    public static AnswerOption? AsModel(this AnswerOptionContract? contract)
    {
        if (contract == null) return null;

        return new AnswerOption
        {
            OptionNumber = contract.OptionNumber,
            OptionText = contract.OptionText
        };
    }

    /// <summary>
    /// The contract's Video field lands in VideoContent, and Name is copied as is.
    /// </summary>
    public static QuestionVideo? AsModel(this QuestionVideoContract? contract)
    {
        if (contract == null) return null;

        return new QuestionVideo()
        {
            Name = contract.Name,
            VideoContent = contract.Video
        };
    }

    /// <summary>
    /// Question and Error go through converters that pass null through, so a linked item can carry
    /// a question, an error, both or neither. The level ids and the InScope flag are copied
    /// unchanged.
    /// </summary>
    public static LinkedQuestion? AsLinkedQuestion(this LinkedQuestionContract? contract)
    {
        if (contract == null) return null;

        return new LinkedQuestion
        {
            Identifier = contract.Identifier,
            ComplexityLevelId = contract.ComplexityLevelId,
            ImportanceLevelId = contract.ImportanceLevelId,
            InScope = contract.InScope,
            Question = contract.Question.AsQuestion(),
            Error = contract.Error.AsError()
        };
    }
    
    /// <summary>
    /// NoteAttachmentId becomes TestQuestionNoteFileId; no parent note id is written.
    /// </summary>
    public static QuestionNoteFileContract AsQuestionNoteFileContract(this QuestionNoteFile file)
    {
        return new QuestionNoteFileContract()
        {
            TestQuestionNoteFileId = file.NoteAttachmentId,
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
    /// Expects every attachment to be a QuestionNoteFile: any other type makes the as-cast yield
    /// null, and the field reads in AsQuestionNoteFileContract then throw NullReferenceException.
    /// ReinforceCounter is copied only by the reverse converter, AsQuestionNote.
    /// </summary>
    public static QuestionNoteContract AsQuestionNoteContract(this QuestionNote note)
    {
        return new QuestionNoteContract()
        {
            TestQuestionNoteId = note.NoteId,
            TestQuestionId = note.TestQuestionId,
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
            IsPreferendSection = note.IsPreferendSection,
            HighlightNumber = note.HighlightNumber,
            HighlightText = note.HighlightText,
            SpecialtyId = note.SpecialtyId,
            MobileStartPosition = note.MobileStartPosition,
            MobileEndPosition = note.MobileEndPosition,
            ActionDate = note.ActionDate,
            NoteAttachments = note.NoteAttachments.Select(attachment => (attachment as QuestionNoteFile)!.AsQuestionNoteFileContract()).ToList()
        };
    }

    /// <summary>
    /// The file id goes into the constructor. TestQuestionNoteId is left at its default, whereas
    /// the inline mapping in AsQuestion sets it.
    /// </summary>
    public static QuestionNoteFile AsQuestionNoteFile(this QuestionNoteFileContract contract)
    {
        return new QuestionNoteFile(contract.TestQuestionNoteFileId)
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

    /// <summary>
    /// IsPreferendSection is left at the model's default here, while AsQuestion copies it. The
    /// attachments are typed as INoteAttachment to match the model's list.
    /// </summary>
    public static QuestionNote AsQuestionNote(this QuestionNoteContract contract)
    {
        return new QuestionNote()
        {
            NoteId = contract.TestQuestionNoteId,
            TestQuestionId = contract.TestQuestionId,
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
            MobileStartPosition = contract.MobileStartPosition,
            MobileEndPosition = contract.MobileEndPosition,
            ReinforceCounter = contract.ReinforceCounter,
            ActionDate = contract.ActionDate,
            NoteAttachments = contract.NoteAttachments.Select(attachment => attachment.AsQuestionNoteFile()).ToList<INoteAttachment>()
        };
    }
}
