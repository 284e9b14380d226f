/*
 * Describes a case being composed for posting. It exposes the case's patient info, procedures,
 * images, videos, polls, metadata, related users, groups and emails, series and topic. It also
 * declares operations to begin creation, load an existing case by id, submit, delete, and copy the
 * data into a PostNewCaseViewModel.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;
using System.IO;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public interface IPostingCase
    {
        /// <summary>
        /// Local folders under the user's Documents directory, one each for images, videos and
        /// evidence videos. Each path is computed once, when the interface type is initialized.
        /// </summary>
        public static readonly IFolderPath CaseImageFolderPath = new FolderPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PostingCase", "UploadImages"));

        public static readonly IFolderPath CaseVideoFolderPath = new FolderPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PostingCase", "UploadVideos"));

        public static readonly IFolderPath CaseEvidenceVideoFolderPath = new FolderPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PostingCase", "UploadEvidenceVideos"));

        public ObjectLink LinkToDetails { get; }

        void BeginCaseCreation();

        PostingCasePatientInfo PatientInfo { get; }
        PostingProcedureCollection Procedures { get; }

        PostingImageCollection Images { get; }

        PostingVideoCollection Videos { get; }

        PostingPollCollection Polls { get; }

        PostingCaseMetadata Metadata { get; }

        PostingCaseRelatedUserCollection RelatedUsers { get; }

        PostingCaseRelatedGroupCollection RelatedGroups { get; }

        PostingCaseRelatedEmailCollection RelatedEmails { get; }

        PostingCaseSeries CaseSeries { get; }

        TopicReference Topic { get; }

        IAsyncMethod Delete();

        IAsyncMethod Submit();

        IAsyncMethod Fetch(int caseId);

        void WriteDataInto(PostNewCaseViewModel vm);
    }
}
