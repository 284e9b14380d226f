/*
 * Converts an IPayload to a string and back, using whatever serializer Serializer.Current returns
 * at the time of the call.
 */
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Serialization;
using Nornetix.Core.Serialization.Extensions;

namespace Nornetix.UI.Droid.Extensions
{
    public static class SerializerExtensions
    {
        public static string Serialize(this IPayload payloadObject)
        {
            return Serializer.Current.SerializePayload(payloadObject);
        }

        public static IPayload Deserialize(this string payloadObject)
        {
            return Serializer.Current.DeserializePayload(payloadObject);
        }
    }
}
