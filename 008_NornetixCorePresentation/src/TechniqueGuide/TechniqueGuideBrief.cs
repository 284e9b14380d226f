/*
 * Keeps a technique guide brief's title, subspecialty, authors and patient care in step with live
 * item data. Init copies the brief's fields and creates an empty PatientCare. Start then
 * subscribes to the item with that id, and each update is applied to PatientCare on the UI
 * scheduler. Stop drops the subscription.
 */
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;

using System.Reactive.Disposables;
using System.Reactive.Linq;

using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.PassPeak;
using static Nornetix.Core.BusinessLogic.App;
using System;

namespace Nornetix.Core.Presentation.TechniqueGuide;

public class TechniqueGuideBriefModel : ActiveObject
{
    private readonly IPassPeakService _service;
    private readonly ITopicsService _topicService;
    private readonly ITechniqueGuideService _tgService;
    public string ItemId { get; private set; }
    public PatientCare PatientCare { get; private set; }
    public ObservableCollectionEx<UserBrief> Authors { get; } = new ObservableCollectionEx<UserBrief>();
    private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
    private string _title;
    private Speciality _subspecialty;
    public Speciality ItemSubspecialty
    {
        get => _subspecialty;
        private set => this.SetAndRaiseIfChanged(ref _subspecialty, value);
    }
    public string ItemTitle
    {
        get => _title;
        private set => this.SetAndRaiseIfChanged(ref _title, value);
    }

    public TechniqueGuideBriefModel(IPassPeakService service, ITopicsService topicService, ITechniqueGuideService tgService)
    {
        _service = service;
        _topicService = topicService;
        _tgService = tgService;
    }
    /// <summary>
    /// A second call with the same id returns at once, so the title, authors and PatientCare
    /// already held stay as they are. A null author list adds nothing.
    /// </summary>
    internal TechniqueGuideBriefModel Init(TechniqueGuideBrief brief)
    {
        if (ItemId == brief.Id)
            return this;
        ItemId = brief.Id;
        ItemTitle = brief.Title;
        ItemSubspecialty = new Speciality(brief.Speciality.Id, brief.Speciality.Name);
        Authors.AddRange(brief.Authors ?? new List<UserBrief>());
        // Update writes into this instance, so it has to exist before Start subscribes.
        PatientCare = new PatientCare();
        return this;
    }

    public override void Start()
    {
        base.Start();
        SetItem();
    }

    public override void Stop()
    {
        // The subscriptions are cleared before base.Stop.
        _subscriptions.Clear();
        base.Stop();
    }

    private void SetItem()
    {
        // Clearing first means a repeated Start replaces the earlier subscription rather than
        // adding a second one. With no id set, for example before Init, nothing is subscribed.
        _subscriptions.Clear();
        if (!string.IsNullOrEmpty(ItemId))
        {
            var subscription = _service.GetAndWatchItem(ItemId)
                .ObserveOn(Schedulers.UI)
                .Subscribe(Update, HandleError);
            _subscriptions.Add(subscription);
        }
    }
    void HandleError(Exception exception)
    {
    }
    void Update(Nornetix.Core.Data.PassPeak.Item item)
    {
        PatientCare.Update(item.PatientCare);
    }
}

public static class TechniqueGuideBriefExtension
{
    /// <summary>
    /// A null model yields a null link rather than an exception.
    /// </summary>
    public static ObjectLink GetLink(this TechniqueGuideBriefModel brief)
    {
        if (brief == null)
            return null;
        return new ObjectLink(brief.ItemId, brief.ItemTitle);
    }
}
