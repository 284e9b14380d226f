/*
 * Backs a screen that pages through the topics related to a starting topic. Initialize supplies
 * the starting topic and its navigation targets before OnStart triggers Load. Load fetches a topic
 * map, builds a TopicsBundle from the related topics and positions it on a topic restored through
 * SetPayload, or else on the starting topic. Title starts as the starting topic's title and then
 * follows the bundle's current topic. The target question, note, bullet and tab are passed on only
 * for the starting topic; other positions get just their link.
 */
using System;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;
using Microsoft.Maui.Networking;

namespace Nornetix.Core.Presentation.Topics;

public class TopicsBundleViewModel : ViewModel, IHasTypedPayload, IHasInitializer<TopicsBundleViewModel.Params>
{
    private ObjectLink _current;
    private string _title;

    public IAsyncOperation Load { get; }
    public TopicsBundle Bundle { get; private set; }

    public string Title
    {
        get => _title;
        private set => SetAndRaiseIfChanged(ref _title, value);
    }

    public ObjectLink Topic { get; private set; }
    public int? TopicTargetQuestion { get; private set; }
    public int NoteId { get; private set; }
    public string TopicBulletId { get; private set; }
    public TopicTab? Tab { get; private set; }

    public TopicsBundleViewModel(ITopicsService service)
    {
        Load = new AsyncOperation(async _ =>
        {
            // Bundle serves as the loaded flag, so repeated starts neither rebuild it nor add
            // another Index handler.
            if (Bundle != null) return;
    
            var map = await GetTopicMap();

            var topics = map.GetRelatedTopics(Topic);
            // The restored topic takes priority over the starting one. If the chosen topic is not
            // among the related topics, the Current setter ignores it and the bundle stays at
            // position 0.
            Bundle = new TopicsBundle(topics) { Current = _current ?? Topic };
            OnPropertyChanged(nameof(Bundle));

            Title = Bundle.Current.Title;
            Bundle.Index.Changed += (sender, args) => Title = Bundle.Current.Title;
        });

        // Only full internet access uses the online map; any other access state, including
        // constrained internet, reads the offline full map.
        async Task<TopicMap> GetTopicMap() =>
    Connectivity.NetworkAccess == NetworkAccess.Internet
        ? await service.GetTopicMap()
        : await service.GetOfflineTopicFullMap();
    }

    public void Initialize(object parameters) => Initialize((Params) parameters);

    public void Initialize(Params parameters)
    {
        Topic = parameters.Topic;
        Title = parameters.Topic.Title;
        TopicTargetQuestion = parameters.TopicTargetQuestion;
        TopicBulletId = parameters.TopicBulletId;
        NoteId = parameters.NoteId;
        Tab = parameters.Tab;
    }

    protected override void OnStart()
    {
        if (Bundle != null) return;
        Load.ExecuteIfNotRunning();
    }

    /// <summary>
    /// Before the bundle is built, the saved value is null.
    /// </summary>
    public IPayload GetPayload() => new Payload<ObjectLink>(Bundle?.Current);

    public void SetPayload(IPayload payload)
    {
        // Expects a Payload<ObjectLink>. The value is used only when Load builds the bundle, so it
        // must be set before that.
        var p = (Payload<ObjectLink>) payload;
        _current = p.Value;
    }

    public TopicViewModel.Params GetTopicParameters(int index)
    {
        var link = Bundle[index];
        return new TopicViewModel.Params { Link = link };
    }

    public TopicViewModel.Params GetIntialTopicParameters()
    {
        return new TopicViewModel.Params
        {
            Link = Topic,
            TargetQuestionIdentifier = TopicTargetQuestion,
            NoteId = NoteId,
            BulletId = TopicBulletId,
            Tab = Tab
        };
    }

    /// <summary>
    /// NoteId keeps its default of -1 here, and the bullet and tab stay null.
    /// </summary>
    public static Params GetParameters(ObjectLink topic, int? targetQuestion)
    {
        return new Params
        {
            Topic = topic,
            TopicTargetQuestion = targetQuestion
        };
    }

    public class Params
    {
        public ObjectLink Topic { get; set; }

        public int? TopicTargetQuestion { get; set; }
        public string TopicBulletId { get; set; }
        public TopicTab? Tab { get; set; }
        public int NoteId { get; set; } = -1;
    }
}
