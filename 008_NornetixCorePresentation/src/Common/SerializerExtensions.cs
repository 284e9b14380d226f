/*
 * Adds shortcuts that run payloads through Serializer. The two Payload methods use a given
 * serializer and a typed IPayload. GetPayloadString and FromPayload use Serializer.Current with
 * untyped deserialization, so those two are meant to be used as a pair.
 */
using Nornetix.Core.Presentation;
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

        public static string GetPayloadString(this IHasPayload model)
        {
            return Serializer.Current.Serialize(model.GetPayload());
        }

        /// <summary>
        /// A new model of type T with the payload that GetPayloadString wrote.
        /// </summary>
        public static T FromPayload<T>(this Presentation.IViewModelFactory factory, string payload) where T : Presentation.ViewModel, IHasPayload
        {
            // The model is created by the factory first, and the payload is then applied over it.
            var model = factory.Create<T>();
            model.SetPayload(Serializer.Current.Deserialize(payload));
            return model;
        }
    }
}
