// Stand-in of Microsoft.Toolkit.Mvvm for this project, written from its callers: a recipient of
// messages of one type. It is a CommunityToolkit.Mvvm recipient too, so that messenger finds it.
namespace Microsoft.Toolkit.Mvvm.Messaging;

public interface IRecipient<in TMessage> : CommunityToolkit.Mvvm.Messaging.IRecipient<TMessage>
    where TMessage : class
{
    new void Receive(TMessage message);

    void CommunityToolkit.Mvvm.Messaging.IRecipient<TMessage>.Receive(TMessage message) => Receive(message);
}
