/*
 * Extends the basic group summary with CME data: category, optional credit values, a next-step
 * title and certificate and active flags. It can also test for point-of-care learning and build a
 * fixed sample instance.
 */
using Nornetix.Core.BusinessLogic.Common;
using Newtonsoft.Json;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class CmeGroupShortInfo : GroupShortInfo
    {
        public CmeCategory CmeCategory { get; set; }

        public double? Credits { get; set; }

        public double? SaeCredits { get; set; }

        public string NextStepTitle { get; set; }

        public bool HaveCertificate { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// True when either the base Category or CmeCategory marks point-of-care learning; either
        /// one alone is enough.
        /// </summary>
        public bool IsPointOfCareLearning() 
            => Category == CategoryType.CmePointOfCareLearning || CmeCategory == Groups.CmeCategory.PointofCareLearning;

        /// <summary>
        /// Deserializes an embedded JSON literal with Newtonsoft on each call, so every call
        /// returns a new, separate instance.
        /// </summary>
        public static CmeGroupShortInfo Shoulder360Example()
            => JsonConvert.DeserializeObject<CmeGroupShortInfo>("{\r\n  \"CmeCategory\": 1,\r\n  \"Credits\": 16.0,\r\n  \"SaeCredits\": 0.0,\r\n  \"NextStepTitle\": \"Take Survey\",\r\n  \"HaveCertificate\": false,\r\n  \"FeedbackIsRequired\": true,\r\n  \"Id\": 101797,\r\n  \"GroupStatus\": 1,\r\n  \"GroupName\": \"Shoulder360: The Comprehensive Shoulder Course, April 13-15, 2023\",\r\n  \"SubspecialtyName\": \"Shoulder & Elbow\",\r\n  \"CategoryTypeId\": 110,\r\n  \"GroupLogoUrl\": \"https://uploads.example/groups/101797_thumb.png\"\r\n}");
    }
}
