/*
 * Extends GroupInfo with point-of-care learning progress. It holds evidence-vote and
 * evidence-comment counts, remaining case votes and activities, earned and maximum CME totals,
 * intro video, program state, survey and certificate flags, and a bunch array.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class PoclInfo : GroupInfo
    {
        public int EvidenceVotedCount { get; set; }

        public int CommentWithEvidenceCount { get; set; }

        public int CaseVoteWithEvidenceLeft { get; set; }

        public int ActivitiesLeft { get; set; }

        /// <summary>
        /// The totals are decimal, the same type as CmePoints on PoclActivityItem.
        /// </summary>
        public decimal TotalPclCme { get; set; }

        public decimal MaximumPclCme { get; set; }
        
        public VideoContent IntroVideo { get; set; }

        public CmePoclProgramState State { get; set; }

        public bool IsFull { get; set; }

        public bool WaitigSurvey { get; set; }

        public int? SurveyId { get; set; }

        public bool WaitigCertificate { get; set; } 
        
        public bool HaveCertificate { get; set; }

        public string CertificateDownloadUrl { get; set; }

        public string[] Bunches { get; set; }
    }
}
