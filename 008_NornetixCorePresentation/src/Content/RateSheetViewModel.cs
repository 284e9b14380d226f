namespace Nornetix.Core.Presentation.Content;

using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Core.Data.Common;
using Core.Data.Content;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;

/// <summary>
/// Modal view model for rating one content item. Initialize sets the target and the starting value.
/// Confirm is enabled only while Value is above zero and submits through IContentRates. When the
/// reply arrives it either closes the modal or hands the error to ExceptionHandler, in both cases
/// once the view is active again.
/// </summary>
public class RateSheetViewModel : ViewModel, IHasInitializer<RateSheetViewModel.Params>, IHasInitializer, IModalViewModel
{
    private readonly IContentRates rater;
    
    private string id;
    private ItemType type;
    private RatingVote vote;
    private float value;

    private readonly AsyncRelayCommand confirmCommand;

    public RateSheetViewModel(IContentRates rater)
    {
        this.rater = rater;
        confirmCommand = new AsyncRelayCommand(() =>
        {
            // The score is sent as an int, so a fractional Value is truncated; for example, 3.9
            // becomes 3.
            var rate = rater.Rate(new IContentRates.RateRequest
            {
                Id = id,
                Type = type,
                Score = (int) Value,
            });

            // The UI reactions to the reply live in this subscription; the task returned below
            // only tells the command when the request has ended.
            rate.Sync
                .ObserveOn(Schedulers.UI)
                .Subscribe(
                    _ => WhenBecomeActive(() => ModalHandle.Close()),
                    e => WhenBecomeActive(() => ExceptionHandler.Handle(e, true)));

            // Catch turns any error into an empty sequence, so error reporting is left to the
            // subscription above.
            return rate.Sync
                .Catch(System.Reactive.Linq.Observable.Empty<RatingValue>())
                .ToTask();
        }, () => Value > 0);
    }

    public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

    public string Title { get; private set; }

    public float Value
    {
        get => value;
        set
        {
            // The command's can-execute is refreshed only on a real change; for example, moving
            // from 0 to 1 enables Confirm.
            if (SetAndRaiseIfChanged(ref this.value, value))
            {
                confirmCommand.NotifyCanExecuteChanged();
            }
        }
    }

    public IAsyncRelayCommand Confirm => confirmCommand;

    public void Initialize(Params parameters)
    {
        id = parameters.Id;
        type = parameters.Type;
        Title = parameters.Title;
        // With no existing vote the value starts at 0, which keeps Confirm disabled until the user
        // picks a score.
        Value = parameters.Vote?.Score ?? 0;
    }

    /// <summary>
    /// The cast throws for any non-null argument that is not Params.
    /// </summary>
    public void Initialize(object parameters) => Initialize((Params) parameters);

    public class Params
    {
        public string Title { get; init; }
        public string Id { get; init; }
        public ItemType Type { get; init; }
        public RatingVote Vote { get; init; }
    }
}
