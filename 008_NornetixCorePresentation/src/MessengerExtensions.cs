/*
 * Registers a MessageReceiver with an MvvmLight messenger, routing messages of type T, optionally
 * matched by token, to its ReceiveMessage method.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Nornetix.Core.Presentation
{
    public static class MessengerExtensions
    {
        public static void Register<T>(this IMessenger messenger, MessageReceiver<T> receiver, object token = null)
        {
            messenger.Register<T>(receiver, token, receiver.ReceiveMessage, false);
        }
    }
}
