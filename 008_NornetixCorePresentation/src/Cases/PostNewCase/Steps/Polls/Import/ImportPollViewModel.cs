/*
 * Modal for importing a poll. It holds two child view models, one that imports by ID and one that
 * imports from a case series. Both share the same posting case and this view model's subscription
 * scope. Setting the modal handle passes it down to both children, so either one can close the
 * shared modal.
 */
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Steps.Polls.Import;

public class ImportPollViewModel : ReactiveViewModel, IHasInitializer<string>, IModalViewModel
{
    private Nornetix.Core.Presentation.Settings.IModalHandle? modalHandle;
    
    public ImportPollViewModel(IPostingCase postingCase, IApiService api, IMainThread mainThread)
    {
        ById = new ImportPollByIdViewModel(postingCase, Subscriptions, mainThread);
        FromCaseSeries = new ImportPollsFromCaseSeriesViewModel(postingCase, api, Subscriptions);
    }

    public ImportPollByIdViewModel ById { get; }
    public ImportPollsFromCaseSeriesViewModel FromCaseSeries { get; }

    public void Close()
    {
        ModalHandle?.Close();
    }
    
    public Nornetix.Core.Presentation.Settings.IModalHandle? ModalHandle
    {
        get => modalHandle;
        // The handle is copied to both children. If it were not, a child's Close call would do
        // nothing because its handle would still be null.
        set
        {
            modalHandle = value;
            ById.ModalHandle = value;
            FromCaseSeries.ModalHandle = value;
        }
    }

    public void Initialize(string parameters)
    {
        
    }

    public void Initialize(object parameters)
    {
        
    }
}
