/*
 * Modal view model that exposes a media collection; Close forwards to the modal handle and does
 * nothing while none is set.
 */
namespace Nornetix.Core.Presentation.Common;

public class MediaCollectionModalViewModel : ViewModel, IModalViewModel
{
    public MediaCollection? Media { get; set; }

    public Nornetix.Core.Presentation.Settings.IModalHandle? ModalHandle { get; set; }

    public void Close()
    {
        ModalHandle?.Close();
    }
}
