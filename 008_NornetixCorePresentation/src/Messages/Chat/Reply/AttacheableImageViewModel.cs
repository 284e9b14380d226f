/*
 * Holds one image attached to a reply, with its upload state, and lets the user replace or remove
 * it. Edit opens the image screen seeded with the current image. That screen's callback pushes the
 * chosen image into the Image subject, so observers see the replacement without the item being
 * recreated. Remove asks for confirmation before taking the item out of its owning collection.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class AttacheableImageViewModel : ILoadable, IRemovable, IUploadable
{
    private readonly INavigationService navigationService;
    private readonly EditableCollection<AttacheableImageViewModel> parent;
    private readonly IAlertPresenter alertPresenter;

    public BehaviorSubject<IImage> Image { get; } = new(IImage.Empty);
    
    public ISubject<UploadingState> State { get; } = new BehaviorSubject<UploadingState>(UploadingState.Idle);


    public AttacheableImageViewModel(CompositeDisposable subscriptions, INavigationService navigationService, 
        IImage initialImage, EditableCollection<AttacheableImageViewModel> parent, IAlertPresenter alertPresenter)
    {
        this.navigationService = navigationService;
        this.parent = parent;
        this.alertPresenter = alertPresenter;
        // Image starts as IImage.Empty at field initialisation, and this replaces it, so later
        // subscribers see initialImage as the current value.
        Image.OnNext(initialImage);
    }

    /// <summary>
    /// Starts false, and nothing in this class pushes another value to it.
    /// </summary>
    public IObservable<bool> IsBusy { get; } = new BehaviorSubject<bool>(false);

    public void Edit()
    {
        // The current image becomes the screen's initial value, and Attach there calls back with
        // the new one.
        navigationService.Push<AddImageViewModel>(new AddImageViewModel.Parameters
        {
            InitialValue = this.Image.Value,
            Callback = x => this.Image.OnNext(x),
        });
    }

    public void Remove()
    {
        new Prompt
        {
            Message = "Are you sure you want to delete attachment?",
            Positive = new Button
            {
                Title = "Yes",
                Action = () => parent.Remove(this),
            }
        }.Show(alertPresenter);
    }
}
