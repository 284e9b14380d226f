using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Serialization.Extensions
{
    public static class SerializerExtensions
    {
        public static string SerializePayload(this Serializer serializer, IPayload payload)
        {
            return serializer.Serialize(payload);
        }

        public static IPayload DeserializePayload(this Serializer serializer, string text)
        {
            return serializer.Deserialize<IPayload>(text);
        }
    }
}
