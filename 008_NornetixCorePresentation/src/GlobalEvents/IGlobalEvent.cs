/*
 * A global event that can check a message type or message instance and raise messages, optionally
 * naming a target type.
 */
namespace Nornetix.Core.Presentation.GlobalEvents
{
    public interface IGlobalEvent
    {
        bool CheckArg<TMessage>();
        bool CheckArg(object message);
        void Raise<TMessage>(TMessage message);
        void Raise<TMessage, TTarget>(TMessage message);
    }
}
