/*
 * A form field that holds one IImage, starting empty, and can send it through an image editor.
 * Edit converts the current image to a SkiaSharp bitmap on a background thread and opens the
 * editor with it. It then subscribes to the editor's Result, so each bitmap the editor emits
 * replaces the field value; that subscription lives in the shared CompositeDisposable. IsBusy is
 * true while Edit's conversion runs or while a MakeConversionWithLoading call is in flight.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.CrossCutting.Extensions;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class ImagePickerViewModel : FieldViewModel<IImage>, ILoadable
{
    private readonly CompositeDisposable subscriptions;
    private readonly INavigationService navigationService;
    private BehaviorSubject<bool> busy = new(false);

    public ImagePickerViewModel(CompositeDisposable subscriptions, INavigationService navigationService) : base(IImage.Empty)
    {
        this.subscriptions = subscriptions;
        this.navigationService = navigationService;
    }

    public async void Edit()
    {
        // With no image there is nothing to edit, so the call does nothing and busy is not raised.
        if (CurrentValue is not null && CurrentValue != IImage.Empty)
        {
            busy.OnNext(true);
            try
            {
                navigationService
                    .Push<ImageEditorViewModel>(new ImageEditorViewModel.Parameters
                    {
                        HasParameters = true,
                        Image = await Task.Run(() => CurrentValue.ToSKBitmap()),
                    }
                    .As(out var parameters));

                // Result is read after the push, through the parameters object captured by As.
                parameters.Result
                    .Subscribe(bitmap => Set(new ImageFromSkiaSharp(bitmap)))
                    .InScopeOf(subscriptions);
            }
            finally
            {
                // Busy goes back to false as soon as the editor is pushed, not when editing ends.
                // The finally block also clears it if the conversion throws.
                busy.OnNext(false);
            }
        }
    }

    /// <summary>
    /// Runs action on the thread pool with busy raised. Busy is lowered even when action throws,
    /// and the exception then reaches the awaiting caller.
    /// </summary>
    public async Task<T> MakeConversionWithLoading<T>(Func<T> action)
    {
        busy.OnNext(true);
        try
        {
            return await Task.Run(() => action());
        }
        finally
        {
            busy.OnNext(false);
        }
    }

    public IObservable<bool> IsBusy => busy;
}
