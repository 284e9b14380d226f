/*
 * Confirmation modal for starting a learning session focused on one topic. Initialize takes the
 * topic id and title from an ObjectLink. The generated Trigger command runs SessionStart with that
 * topic and closes the modal once the view is active again, while the Cancel command just closes
 * it. GetScreenInfo names the screen for analytics.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Http;
using Microsoft.Toolkit.Mvvm.Input;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public partial class TriggerTopicModal : ViewModel, IModalViewModel, IHasInitializer<ObjectLink>, IScreen
{
    private readonly IApiService api;
    private readonly INavigationService navigation;

    private string tenant;
    private int topicId;
    private bool busy;

    public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

    public TriggerTopicModal(IApiService api, INavigationService navigation)
    {
        tenant = Tenant.Current.Id;

        this.api = api;
        this.navigation = navigation;
    }

    public string Title => "Confirm topic selection";

    public string Message { get; private set; }
    public bool Busy
    {
        get => busy;
        private set => SetAndRaiseIfChanged(ref busy, value);
    }

    public void Initialize(ObjectLink parameters)
    {
        // A non-numeric id leaves topicId at 0, and 0 is still sent as the topic.
        int.TryParse(parameters.Id, out topicId);

        Message = "Are you sure you want to trigger " + parameters.Title + " topic in your Symera AI algorithm?";
    }

    public void Initialize(object parameters)
    {
        Initialize((ObjectLink)parameters);
    }

    /// <summary>
    /// [ICommand] makes the MVVM Toolkit source generator emit CancelCommand and TriggerCommand
    /// properties for these methods.
    /// </summary>
    [ICommand]
    private void Cancel()
    {
        ModalHandle?.Close();
    }

    [ICommand]
    private async Task Trigger()
    {
        Busy = true;

        var start = new SessionStart(api, navigation);
        bool success = await start.Run(Lifecyle, new SessionStart.Params
        {
            Tenant = tenant,
            SessionParameters = new SessionParameters { TopicId = topicId }
        });

        // On failure the modal stays open, and SessionStart has already scheduled the error or
        // configuration modal.
        if (success)
        {
            // Pop modal after this view became active, because we need go to the new start view.
            var onModalClosed = () => ModalHandle?.Close();

            WhenBecomeActive(onModalClosed);
        }

        // Reached on every path because SessionStart.Run catches session creation errors and
        // returns false instead of throwing.
        Busy = false;
    }

    public Screen GetScreenInfo()
    {
        return new Screen(Infrastructure.Resources.Analytics.SymeraTriggerTopic);
    }
}
