// Stand-in of Microsoft.Toolkit.Mvvm for this project, written from its callers: the shared
// messenger, handing on to CommunityToolkit.Mvvm's WeakReferenceMessenger.Default (which is sealed),
// so both names reach the same recipients.
using CommunityToolkit.Mvvm.Messaging;

namespace Microsoft.Toolkit.Mvvm.Messaging;

public sealed class WeakReferenceMessenger : IMessenger
{
    private readonly CommunityToolkit.Mvvm.Messaging.IMessenger messenger =
        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default;

    private WeakReferenceMessenger()
    {
    }

    public static WeakReferenceMessenger Default { get; } = new();

    public void RegisterAll(object recipient) => messenger.RegisterAll(recipient);

    public void UnregisterAll(object recipient) => messenger.UnregisterAll(recipient);

    public TMessage Send<TMessage>(TMessage message)
        where TMessage : class => messenger.Send(message);
}
