// Stand-in of Microsoft.Toolkit.Mvvm for this project, written from its callers: the messenger
// calls the project makes, each handed on to a CommunityToolkit.Mvvm messenger.
namespace Microsoft.Toolkit.Mvvm.Messaging;

public interface IMessenger
{
    /// <summary>
    /// Registers the recipient for every message type of its IRecipient interfaces.
    /// </summary>
    void RegisterAll(object recipient);

    void UnregisterAll(object recipient);

    TMessage Send<TMessage>(TMessage message)
        where TMessage : class;
}
