/*
 * Lets Json.NET read a PoclActivityItem as one of four concrete activity classes. The whole object
 * is loaded into a JObject, and its ActivityType value selects EvidenceVotedActivityItem,
 * CommentWithEvidenceActivityItem, CaseVoteWithEvidenceActivityItem or CaseVotedActivityItem. Any
 * other ActivityType throws InvalidOperationException, and writing is turned off.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic.Groups;

namespace Nornetix.Core.HttpServices.Services.Groups
{
    public class PoclItemConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Only the exact base type is claimed, so the ToObject calls for the concrete classes
            // never come back to this converter.
            return objectType == typeof (PoclActivityItem);
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading the whole object first means ActivityType can be read wherever it appears in
            // the JSON before the concrete class is built.
            var jObject = (JObject) serializer.Deserialize(reader);

            switch (jObject["ActivityType"].ToObject<CmePoclActivityEnum>())
            {
                case CmePoclActivityEnum.EvidenceVoted:
                    return jObject.ToObject<EvidenceVotedActivityItem>();
                case CmePoclActivityEnum.CommentWithEvidence:
                    return jObject.ToObject<CommentWithEvidenceActivityItem>();
                case CmePoclActivityEnum.CaseVoteWithEvidence:
                    return jObject.ToObject<CaseVoteWithEvidenceActivityItem>();
                case CmePoclActivityEnum.CaseVoted:
                    return jObject.ToObject<CaseVotedActivityItem>();
                default:
                    throw new InvalidOperationException();
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new InvalidOperationException();
        }
    }
}
