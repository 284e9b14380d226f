/*
 * Extends GroupInfo with a CME program's intro video, test list, program state, credit values,
 * survey and certificate flags, certificate download URL and an array of bunch strings.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class CmeInfo : GroupInfo
    {
        public VideoContent IntroVideo { get; set; }

        public List<TestItem> Tests { get; set; }

        public CmePoclProgramState State { get; set; }

        /// <summary>
        /// TestCount is set on its own; nothing in this class keeps it equal to the number of
        /// entries in Tests.
        /// </summary>
        public int TestCount { get; set; }

        public string PostTestCode { get; set; }

        public double? Credits { get; set; }

        public double? SaeCredits { get; set; }

        public bool IsFull { get; set; }

        public bool HaveSurvey { get; set; }

        public bool WaitingSurvey { get; set; }

        public int? SurveyId { get; set; }

        public bool WaitingPostTest { get; set; }

        public bool WaitingCertificate { get; set; }

        public bool HaveCertificate { get; set; }

        public string CertificateDownloadUrl { get; set; }

        public string[] Bunches { get; set; }
    }
}
