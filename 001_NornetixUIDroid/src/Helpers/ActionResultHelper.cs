/*
 * Wraps a value in a typed Payload and reads it back, returning default(T) when the payload is not
 * a Payload<T>, including null.
 */
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Helpers
{
    public static class ActionResultHelper<T>
    {
        public static IPayload PreparePayload(T value)
        {
            return new Payload<T>(value);
        }

        public static T ExtractPayloadValue(IPayload payload)
        {
            return payload is Payload<T> typedPayload ? typedPayload.Value : default;
        }
    }
}
