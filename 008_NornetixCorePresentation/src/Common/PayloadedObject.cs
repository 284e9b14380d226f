/*
 * Base class that bridges the untyped IHasPayload members to typed abstract get and set methods,
 * casting on the way in; a payload of the wrong type makes the cast throw.
 */
using System;

namespace Nornetix.Core.Presentation.Common
{
    public abstract class PayloadedObject<T> : IHasPayload
    {
        internal abstract T GetPayloadObject();
        internal abstract void SetPayloadObject(T payload);

        public object? GetPayload()
        {
            return GetPayloadObject();
        }

        public void SetPayload(object? payload)
        {
            SetPayloadObject((T)payload);
        }

        public Type? PayloadType => typeof(T);
    }
}
