/*
 * Lets Json.NET read an EvidenceItem whose concrete type is named inside the JSON. The whole
 * object is loaded into a JObject, and its ItemType value selects PostItem or EFootprintItem. Any
 * other value throws InvalidOperationException, and CanWrite turns writing off.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic.Evidence;

namespace Nornetix.Core.HttpServices.Services.Evidence
{
    public class EvidenceItemConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // The exact type match means this converter never claims PostItem or EFootprintItem
            // themselves. So the ToObject calls in ReadJson do not route back into it.
            return objectType == typeof(EvidenceItem);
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
            var jObject = (JObject)serializer.Deserialize(reader);

            switch (jObject["ItemType"].ToObject<EvidenceListItemEnum>())
            {
                case EvidenceListItemEnum.Evidence:
                    return jObject.ToObject<PostItem>();
                case EvidenceListItemEnum.EFootPrint:
                    return jObject.ToObject<EFootprintItem>();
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
