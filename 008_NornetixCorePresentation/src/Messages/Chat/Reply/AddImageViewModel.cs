/*
 * Screen view model that lets the user pick one image and hands it back to whoever opened the
 * screen. Initialize stores the caller's callback and seeds the picker with a starting image.
 * Pressing Attach checks the picker's required-field rule, passes the picked image to the callback
 * and then navigates back. If the picker is invalid, Attach does nothing and the screen stays
 * open.
 */
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class AddImageViewModel : ReactiveViewModel, IHasInitializer<AddImageViewModel.Parameters>, ITitleProvider, ITrackable, IScreen
{
    /// <summary>
    /// Starts as a no-op so that pressing Attach before Initialize does nothing.
    /// </summary>
    private Action<IImage> callback = _ => { };

    public AddImageViewModel(INavigationService navigationService)
    {
        Image = new ImagePickerViewModel(Subscriptions, navigationService)
        {
            ValidationRules = { new FieldIsRequiredRule() }
        };

        Attach = new TextButtonViewModel("Attach", () =>
        {
            if (!Image.CurrentIsInvalid)
            {
                callback(Image.CurrentValue);
                navigationService.Back();
            }
        });
    }

    public ImagePickerViewModel Image { get; }

    public ITextButtonViewModel Attach { get; }

    public void Initialize(Parameters parameters)
    {
        callback = parameters.Callback;
        Image.Init(parameters.InitialValue);
    }

    /// <summary>
    /// Untyped entry point that casts to Parameters, so any other argument type throws
    /// InvalidCastException.
    /// </summary>
    public void Initialize(object parameters)
    {
        Initialize((Parameters)parameters);
    }

    public string Title => "Image Attachment";
    
    public Screen GetScreenInfo()
    {
        return new Screen(Nornetix.Core.Infrastructure.Resources.Analytics.AddImage);
    }

    public class Parameters : IPassByReference
    {
        public Action<IImage> Callback { get; set; }

        /// <summary>
        /// When the caller leaves this unset, the picker starts empty and the required rule fails
        /// until an image is chosen.
        /// </summary>
        public IImage InitialValue { get; set; } = IImage.Empty;
    }
}
